/*
 * Wraps CS_B2B_PKG.DAME_ARTICULO_IDIOMAS, which returns rows rather than a single value.
 * Funcion.Crear maps those rows to IDAME_ARTICULO_IDIOMAS items through the delegate named by the
 * Nombre attribute.
 */
using System.Collections.Generic;
using System.Data;
using Dalrazo.B2B.BaseController;
using Dalrazo.TiposDocumentos;

namespace Dalrazo.Bd
{
    /// <summary>
    /// Paquete CS_B2B_PKG.
    /// </summary>
    public static class Cs_b2b_pkg
    {
        /// <summary>
        /// Only DESCRIP is exposed from each row the function returns.
        /// </summary>
        public interface IDAME_ARTICULO_IDIOMAS
        {
            string DESCRIP { get; }
        }

        [Nombre("CS_B2B_PKG.DAME_ARTICULO_IDIOMAS")]
        public delegate IEnumerable<IDAME_ARTICULO_IDIOMAS> _DAME_ARTICULO_IDIOMAS(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_tipo, string p_gaart_cod, string p_obstip, string p_idiomas_cod);

        /// <summary>
        /// Descripción del artículo en el idioma.
        /// </summary>
        public static IEnumerable<IDAME_ARTICULO_IDIOMAS> DAME_ARTICULO_IDIOMAS(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_tipo, string p_gaart_cod, string p_obstip, string p_idiomas_cod)
        {
            // The delegate is created again on each call and bound to the caller's transaction
            // connection. The sequence it produces is returned as is.
            return Funcion.Crear<_DAME_ARTICULO_IDIOMAS>(p_transaccion.Connection)(p_transaccion, p_empgrupo_cod, p_tipo, p_gaart_cod, p_obstip, p_idiomas_cod);
        }
    }
}
