/*
 * Holds one page of a LOV: the columns, the rows of that page wrapped in Fila<T>, the paging
 * figures and the selector that builds each row's id. The generic members are exposed again
 * through the non-generic ILov, IFila and IColumna interfaces. Those interface members cast back
 * to the generic types, so they only work with rows and columns of the same T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Dalrazo.Web.Lov
{
    public class Lov<T> : ILov, IEnumerable<IFila>, IEnumerable<Fila<T>>
    {

        #region Miembros de ILov

        IColumna[] ILov.Columnas
        {
            get
            {
                return Columnas;
            }
        }

        #endregion

        /// <summary>
        /// Starts a definition chain with a first column that has no predecessor; UtilidadesLov
        /// adds further columns and the id.
        /// </summary>
        public static IParteDefinicionLov<T> Columna(Func<DefinicionColumna<T>, IParteDefinicionColumna<T>> x)
        {
            DefinicionColumna<T> v_definicion_columna = new DefinicionColumna<T>();
            var v_definicion = x(v_definicion_columna);
            return new ColumnaLov<T>(null, v_definicion);
        }

        private Fila<T>[] filas;
        public Columna<T>[] Columnas { get; private set; }
        public Int32 PaginaActual { get; private set; }
        public Int32 PaginasTotales { get; private set; }
        public Int32 FilaResaltada { get; private set; }
        public Func<T, Object> SelectorId { get; private set; }
        public String Busqueda { get; private set; }

        public String Vista
        {
            get;
            private set;
        }

        public Lov(String p_busqueda, Columna<T>[] p_columnas, T[] p_modelos, Int32 p_filasPorPagina, Int32 p_paginaActual, Int32 p_filaResaltada, Func<T, Object> p_selectorId, String p_vista)
        {
            Busqueda = p_busqueda;
            Columnas = p_columnas;
            PaginaActual = p_paginaActual;
            // Rounded up in decimal: 45 models at 20 per page gives 2.25, so 3 pages, while no
            // models gives 0.
            PaginasTotales = (Int32)Math.Ceiling((Decimal)p_modelos.Length / (Decimal)p_filasPorPagina);
            FilaResaltada = p_filaResaltada;
            // Pages start at 1: page 2 at 20 per page skips 20 models and takes up to 20, and a
            // page past the end yields no rows.
            filas = p_modelos.Skip((p_paginaActual - 1) * p_filasPorPagina)
                                   .Take(p_filasPorPagina)
                                   .Select(modelo => new Fila<T>(modelo))
                                   .ToArray();
            SelectorId = p_selectorId;
            Vista = p_vista;
        }

        #region IEnumerable<Fila<T>> Members

        public IEnumerator<Fila<T>> GetEnumerator()
        {
            // Enumerates only the rows of the current page, not every model that was passed in.
            return ((IEnumerable)filas).Cast<Fila<T>>().GetEnumerator();
        }

        #endregion

        #region IEnumerable<Fila> Members

        IEnumerator<IFila> IEnumerable<IFila>.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ILov Members

        String ILov.ObtenerIdFila(IFila p_fila)
        {
            // The row must be a Fila<T> of this same T, or the cast fails.
            return ObtenerIdFila((Fila<T>)p_fila);
        }

        public String ObtenerIdFila(Fila<T> p_fila)
        {
            // The id is the JSON form of the selected value: 42 becomes 42, and "A1" becomes the
            // quoted string "A1".
            return JsonConvert.SerializeObject(SelectorId(p_fila.Modelo));
        }

        #endregion
    }

    public class Columna<T> : IColumna
    {
        #region Miembros de Columna
        public String Titulo { get; private set; }
        public Func<T, Object> Selector { get; private set; }
        #endregion

        public Columna(String p_titulo, Func<T, Object> p_selector)
        {
            Titulo = p_titulo;
            Selector = p_selector;
        }
    }

    public class Fila<T> : IFila
    {
        private T modelo;

        public Fila(T p_modelo)
        {
            modelo = p_modelo;
        }

        #region Fila

        public T Modelo
        {
            get
            {
                return modelo;
            }
        }

        /// <summary>
        /// Applies the column's selector to this row's model.
        /// </summary>
        public Object ObtenerValor(Columna<T> p_columna)
        {
            return p_columna.Selector(modelo);
        }

        #endregion

        #region IFila Members

        object IFila.Modelo
        {
            get { return Modelo; }
        }

        object IFila.ObtenerValor(IColumna p_columna)
        {
            // The column must be a Columna<T> of this same T, or the cast fails.
            return ObtenerValor((Columna<T>)p_columna);
        }

        #endregion
    }
}
