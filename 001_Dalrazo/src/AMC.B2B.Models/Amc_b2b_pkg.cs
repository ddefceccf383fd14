using System.Data;
using Dalrazo.B2B.BaseController;
using Dalrazo.TiposDocumentos;

namespace AMC.B2B.Models
{
    /// <summary>
    /// Paquete AMC_B2B_PKG.
    /// </summary>
    public static class Amc_b2b_pkg
    {
        [Nombre("AMC_B2B_PKG.DAME_PERFILES")]
        public delegate string _DAME_PERFILES(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_usuario, string p_password);

        /// <summary>
        /// Perfiles, separados por comas, de las credenciales B2B del grupo.
        /// </summary>
        public static string DAME_PERFILES(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_usuario, string p_password)
        {
            return Funcion.Crear<_DAME_PERFILES>(p_transaccion.Connection)(p_transaccion, p_empgrupo_cod, p_usuario, p_password);
        }
    }
}
