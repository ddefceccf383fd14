using System;
using System.Configuration;
using System.Data;
using Dalrazo.B2B.BaseController;
using Dalrazo.TiposDocumentos;

namespace BCb2b
{
    /// <summary>
    /// Acceso a la base de datos de los objetos de negocio, que se crean sin conexión: cada consulta
    /// abre la suya con los ajustes usuario / pass y la base de datos bbdd, o la indicada en p_bd.
    /// </summary>
    internal static class BdB2b
    {
        /// <summary>
        /// Clientes visibles según el filtro de agentes: con "A", solo los del agente (GGCLIPR.GVAGENTE_COD
        /// o enlazados en GVCLIAGE); con cualquier otro filtro, todos.
        /// </summary>
        internal const string ClienteVisible =
            " (@p_filtro <> 'A' OR C.GVAGENTE_COD = @p_gvagente_cod OR C.COD IN (SELECT A.COD FROM GVCLIAGE A " +
            "  WHERE A.EMPGRUPO_COD = C.EMPGRUPO_COD AND A.TIP_VC = C.TIP_VC AND A.GVAGENTE_COD = @p_gvagente_cod)) ";

        internal static IDbConnection Conectar(string p_bd)
        {
            return ConexionBd.Conectar(ConfigurationManager.AppSettings["usuario"], ConfigurationManager.AppSettings["pass"],
                                       string.IsNullOrEmpty(p_bd) ? ConfigurationManager.AppSettings["bbdd"] : p_bd);
        }

        internal static TResultado Ejecutar<TResultado>(string p_bd, Func<IDbConnection, IDbTransaction, TResultado> p_consulta)
        {
            using (var v_conexion = Conectar(p_bd))
            {
                return UtilidadesBd.Ejecutar(v_conexion, p_transaccion => p_consulta(v_conexion, p_transaccion));
            }
        }

        /// <summary>
        /// Copia cada columna del registro, como texto ("" si es nula), en la propiedad de nombre
        /// prefijo + columna.
        /// </summary>
        internal static T Rellenar<T>(T p_objeto, IDataRecord p_registro, string p_prefijo)
        {
            for (int v_indice = 0; v_indice < p_registro.FieldCount; v_indice++)
            {
                var v_propiedad = typeof(T).GetProperty(p_prefijo + p_registro.GetName(v_indice).ToUpperInvariant());
                if (v_propiedad != null)
                {
                    v_propiedad.SetValue(p_objeto, Texto(p_registro.GetValue(v_indice)));
                }
            }
            return p_objeto;
        }

        internal static string Texto(object p_valor)
        {
            return p_valor == null || p_valor is DBNull ? "" : Convert.ToString(p_valor);
        }

        internal static int? Entero(string p_valor)
        {
            return string.IsNullOrEmpty(p_valor) ? (int?)null : int.Parse(p_valor);
        }

        internal static string Busqueda(string p_busqueda)
        {
            return "%" + (p_busqueda ?? "").ToUpper() + "%";
        }
    }
}
