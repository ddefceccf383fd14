/*
 * Loads one agent row of a group from GVAGENTE into its prop_ properties when constructed. The
 * query always runs against the configured default database.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace BCb2b
{
    /// <summary>
    /// Agente (GVAGENTE).
    /// </summary>
    public class gvagente
    {
        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaGvagente(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, int? p_cod);

        public gvagente()
        {
        }

        /// <summary>
        /// El tercer argumento no interviene en la consulta.
        /// </summary>
        public gvagente(string cod, string empgrupo_cod, int p_opcion)
        {
            // Entero turns an empty cod into null, which matches nothing and leaves every property
            // "", and a non-numeric cod throws FormatException. Count() only forces the rows to be
            // read and copied, and its result is discarded.
            BdB2b.Ejecutar("", (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaGvagente>(p_conexion)(p_transaccion,
                "SELECT * FROM GVAGENTE WHERE EMPGRUPO_COD = @p_empgrupo_cod AND COD = @p_cod",
                empgrupo_cod, BdB2b.Entero(cod)).Select(p => BdB2b.Rellenar(this, p.DataRecord, "prop_")).Count());
        }

        public string prop_EMPGRUPO_COD { get; set; } = "";
        public string prop_COD { get; set; } = "";
        public string prop_NOMBRE { get; set; } = "";
        /// <summary>
        /// This column, with prop_TIP_VC_OPC and prop_GGCLIPR_PROV, is what
        /// ggclipr.DameCliDeRSocial joins on to reach the agent's own GGCLIPR record and, through
        /// it, the agent's company.
        /// </summary>
        public string prop_EMPGRUPO_OPC { get; set; } = "";
        public string prop_TIP_VC_OPC { get; set; } = "";
        public string prop_GGCLIPR_PROV { get; set; } = "";
        public string prop_LIQCON_FC { get; set; } = "";
        public string prop_AGENTE_JEFE { get; set; } = "";
        public string prop_PJ_REPJEFE { get; set; } = "";
        public string prop_COMENTARIOS { get; set; } = "";
        public string prop_TIP_VCAP { get; set; } = "";
        public string prop_GGESTADO_COD { get; set; } = "";
        public string prop_USRNOM_COD { get; set; } = "";
        public string prop_GGCLATIP_COD { get; set; } = "";
        public string prop_GGCLASIF_COD { get; set; } = "";
        public string prop_I_LIQFIJA { get; set; } = "";
    }
}
