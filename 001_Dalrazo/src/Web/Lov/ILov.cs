/*
 * Contracts for a paged, searchable list view: ILov enumerates rows, reports search text, columns,
 * current and total pages and the highlighted row, and gives each row an id. Each row reads cell
 * values by column. Column and list definitions are built as parts, each typed by an enum and
 * linked to the part before it.
 */
using System.Collections.Generic;

#pragma warning disable 1591

namespace Dalrazo.Web.Lov
{
    public interface IColumna
    {
        string Titulo { get; }
    }

    public interface IFila
    {
        object Modelo { get; }
        object ObtenerValor(IColumna p_columna);
    }

    public enum Opcion
    {
        ObtenerLov = 0,
        ObtenerPagina = 1
    }
    
    public interface ILov : IEnumerable<IFila>
    {
        string Busqueda { get; }
        IColumna[] Columnas { get; }
        int PaginaActual { get; }
        int PaginasTotales { get; }
        int FilaResaltada { get; }
        string ObtenerIdFila(IFila p_fila);
    }

    
    public enum TipoParteDefinicionColumna
    {
        Selector = 0,
        Titulo = 1
    }    
    
    public interface IParteDefinicionColumna<T>
    {
        TipoParteDefinicionColumna Tipo { get; }
        /// <summary>
        /// Backward link; the first part of a chain presumably has none.
        /// </summary>
        IParteDefinicionColumna<T> Anterior { get; }
    }
    
    
    public enum TipoParteDefinicionLov
    {
        Titulo = 0,
        Columna = 1,
        SelectorIdFila = 2
    }

    public interface IParteDefinicionLov<T>
    {
        TipoParteDefinicionLov Tipo { get; }
        IParteDefinicionLov<T> Anterior { get; }
    }
}
