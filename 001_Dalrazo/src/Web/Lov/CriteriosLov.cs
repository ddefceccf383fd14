/*
 * Turns the posted LOV form into search criteria and provides the fluent helpers that describe LOV
 * columns and the row id. Each helper returns a new part that points to the previous one, which
 * builds a chain that is later walked backwards to rebuild the definition.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using System.Web.Mvc;

namespace Dalrazo.Web.Lov
{
    public class CriteriosLovBinder : IModelBinder
    {
        #region IModelBinder Members

        /// <summary>
        /// The page and highlighted-row fields default to 1 when they are missing or not numeric.
        /// An empty "opcion" field asks for a page of rows; any other value asks for the LOV
        /// itself.
        /// </summary>
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var v_form = controllerContext.HttpContext.Request.Form;
            var v_busqueda = v_form["campo-busqueda"];
            int v_pagina;
            if (!int.TryParse(v_form["pagina-actual"], out v_pagina)) { v_pagina = 1; }
            int v_fila;
            if (!int.TryParse(v_form["fila-resaltada"], out v_fila)) { v_fila = 1; }
            var v_opcion = string.IsNullOrEmpty(v_form["opcion"]) ? Opcion.ObtenerPagina : Opcion.ObtenerLov;
            return new CriteriosLov(v_opcion, v_busqueda, v_pagina, v_fila);
        }

        #endregion
    }

    public class CriteriosLov
    {
        public CriteriosLov(Opcion p_opcion, String p_busqueda, Int32 p_pagina, Int32 p_fila)
        {
            Opcion = p_opcion;
            // A null search is stored as "", which the filtering treats the same as no search.
            Busqueda = p_busqueda ?? "";
            Pagina = p_pagina;
            Fila = p_fila;
        }

        public String Busqueda { get; private set; }
        public Int32 Pagina { get; private set; }
        public Int32 Fila { get; private set; }
        public Opcion Opcion { get; private set; }
    }

    #region UtilidadesColumnaLov

    public static class UtilidadesColumnaLov
    {
        /// <summary>
        /// Adds a title part after the given part. If several titles are chained, the first one
        /// added is kept, because the column is rebuilt from the newest part backwards and each
        /// title overwrites the previous one.
        /// </summary>
        public static IParteDefinicionColumna<T> Titulo<T>(this IParteDefinicionColumna<T> p_anterior, String p_texto)
        {
            return new DefinicionColumnaTitulo<T>(p_anterior, p_texto);
        }
    }

    public class DefinicionColumna<T>
    {
        public IParteDefinicionColumna<T> Selector(Func<T, Object> p_func)
        {
            // Starts a column's chain; the selector part has no predecessor.
            return new DefinicionColumnaSelector<T>(null, p_func);
        }
    }

    #endregion

    #region UtilidadesLov

    public static class UtilidadesLov
    {
        /// <summary>
        /// The lambda receives a fresh DefinicionColumna and returns the column's part chain, for
        /// example c =&gt; c.Selector(m =&gt; m.Nombre).Titulo("Nombre").
        /// </summary>
        public static IParteDefinicionLov<T> Columna<T>(this IParteDefinicionLov<T> p_lov, Func<DefinicionColumna<T>, IParteDefinicionColumna<T>> x)
        {
            DefinicionColumna<T> v_definicion_columna = new DefinicionColumna<T>();
            var v_definicion = x(v_definicion_columna);
            return new ColumnaLov<T>(p_lov, v_definicion);
        }

        /// <summary>
        /// Closes the definition with the row-id selector; the returned IdFilaLov is what builds
        /// the view.
        /// </summary>
        public static IdFilaLov<T> Id<T>(this IParteDefinicionLov<T> p_lov, Func<T, Object> p_selector)
        {
            return new IdFilaLov<T>(p_lov, p_selector);
        }
    }

    #endregion
}
