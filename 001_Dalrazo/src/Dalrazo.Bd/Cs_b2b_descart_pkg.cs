/*
 * Exposes the database function CS_B2B_DESCART_PKG.DAME_DESCRIP as a static method. It binds a
 * delegate through Funcion.Crear by the name in the Nombre attribute.
 */
using System.Data;
using Dalrazo.B2B.BaseController;
using Dalrazo.TiposDocumentos;

namespace Dalrazo.Bd
{
    /// <summary>
    /// Paquete CS_B2B_DESCART_PKG.
    /// </summary>
    public static class Cs_b2b_descart_pkg
    {
        [Nombre("CS_B2B_DESCART_PKG.DAME_DESCRIP")]
        public delegate string _DAME_DESCRIP(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, int? p_ggclipr_cod, string p_gaart_cod);

        /// <summary>
        /// Descripción del artículo propia del cliente, o la del artículo.
        /// </summary>
        public static string DAME_DESCRIP(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, int? p_ggclipr_cod, string p_gaart_cod)
        {
            // The delegate is built on the transaction's own connection, so the call runs inside
            // the caller's transaction. A nullable p_ggclipr_cod lets the customer code be passed
            // as null.
            return Funcion.Crear<_DAME_DESCRIP>(p_transaccion.Connection)(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggclipr_cod, p_gaart_cod);
        }
    }
}
