/*
 * Exposes two translation functions of SPTRADDATOS_PKG as static methods. They differ only in key
 * count: DAME_TRADUC_CAMPO takes ten keys and DAME_TRADUC_CAMPO_B2B takes eleven. Each one binds
 * the delegate named in its Nombre attribute and runs it on the caller's transaction connection.
 */
using System.Data;
using Dalrazo.B2B.BaseController;
using Dalrazo.TiposDocumentos;

namespace Dalrazo.Bd
{
    /// <summary>
    /// Paquete SPTRADDATOS_PKG: traducción de un campo de la fila de una tabla dada por sus claves.
    /// </summary>
    public static class Sptraddatos_pkg
    {
        /// <summary>
        /// The keys identify the row whose field is translated. idiomas.dameDatosIdioma passes flag
        /// "N", the language code as k1 and "" for the other nine keys.
        /// </summary>
        [Nombre("SPTRADDATOS_PKG.DAME_TRADUC_CAMPO")]
        public delegate string _DAME_TRADUC_CAMPO(IDbTransaction p_transaccion, string p_tabla, string p_campo, string p_idioma, string p_flag, string p_k1, string p_k2, string p_k3, string p_k4, string p_k5, string p_k6, string p_k7, string p_k8, string p_k9, string p_k10);

        [Nombre("SPTRADDATOS_PKG.DAME_TRADUC_CAMPO_B2B")]
        public delegate string _DAME_TRADUC_CAMPO_B2B(IDbTransaction p_transaccion, string p_tabla, string p_campo, string p_idioma, string p_flag, string p_k1, string p_k2, string p_k3, string p_k4, string p_k5, string p_k6, string p_k7, string p_k8, string p_k9, string p_k10, string p_k11);

        /// <summary>
        /// Null cuando no hay traducción.
        /// </summary>
        public static string DAME_TRADUC_CAMPO(IDbTransaction p_transaccion, string p_tabla, string p_campo, string p_idioma, string p_flag, string p_k1, string p_k2, string p_k3, string p_k4, string p_k5, string p_k6, string p_k7, string p_k8, string p_k9, string p_k10)
        {
            // Callers detect a missing translation by the null result. For example, idiomas uses
            // ?? to fall back to the IDIOMAS description.
            return Funcion.Crear<_DAME_TRADUC_CAMPO>(p_transaccion.Connection)(p_transaccion, p_tabla, p_campo, p_idioma, p_flag, p_k1, p_k2, p_k3, p_k4, p_k5, p_k6, p_k7, p_k8, p_k9, p_k10);
        }

        /// <summary>
        /// The same call as DAME_TRADUC_CAMPO with an eleventh key, bound to the _B2B function.
        /// </summary>
        public static string DAME_TRADUC_CAMPO_B2B(IDbTransaction p_transaccion, string p_tabla, string p_campo, string p_idioma, string p_flag, string p_k1, string p_k2, string p_k3, string p_k4, string p_k5, string p_k6, string p_k7, string p_k8, string p_k9, string p_k10, string p_k11)
        {
            return Funcion.Crear<_DAME_TRADUC_CAMPO_B2B>(p_transaccion.Connection)(p_transaccion, p_tabla, p_campo, p_idioma, p_flag, p_k1, p_k2, p_k3, p_k4, p_k5, p_k6, p_k7, p_k8, p_k9, p_k10, p_k11);
        }
    }
}
