/*
 * Reads customers (GGCLIPR) of one group and sale type. The constructor fills this instance from
 * one row, and listado_Clientes_Filtro returns matches as new ggclipr objects.
 * comprueba_si_existe_cliente checks whether a customer is visible, and DameCliDeRSocial finds a
 * customer that shares an agent's company. Each call opens its own connection through
 * BdB2b.Ejecutar and applies the agent restriction from the shared BdB2b.ClienteVisible fragment.
 * Oracle numbers from callers pass through Agente before binding.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace BCb2b
{
    /// <summary>
    /// Cliente / proveedor (GGCLIPR).
    /// </summary>
    public class ggclipr
    {
        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaGgclipr(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, string p_tip_vc, int? p_cod);

        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaClientesFiltro(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, string p_tip_vc, string p_busqueda, string p_filtro, int? p_gvagente_cod);

        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaClienteVisible(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, string p_tip_vc, int? p_cod, string p_filtro, int? p_gvagente_cod);

        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaCliDeRSocial(IDbTransaction p_transaccion, string p_sql, string p_tip_vc, string p_empgrupo_cod, int? p_cod);

        public ggclipr()
        {
        }

        /// <summary>
        /// Properties use the lower-case prop_ prefix, which has to match the prefix passed to
        /// Rellenar. Entero turns an empty cod into null, so the COD equality matches nothing and
        /// every property stays "".
        /// </summary>
        public ggclipr(string cod, string empgrupo_cod, string tip_vc, string bd)
        {
            BdB2b.Ejecutar(bd, (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaGgclipr>(p_conexion)(p_transaccion,
                "SELECT * FROM GGCLIPR WHERE EMPGRUPO_COD = @p_empgrupo_cod AND TIP_VC = @p_tip_vc AND COD = @p_cod",
                empgrupo_cod, tip_vc, BdB2b.Entero(cod)).Select(p => BdB2b.Rellenar(this, p.DataRecord, "prop_")).Count());
        }

        /// <summary>
        /// Clientes del grupo y tipo cuyo código o nombre contiene la búsqueda, visibles según el
        /// filtro de agentes. Los dos últimos argumentos no intervienen en la consulta.
        /// </summary>
        public ArrayList listado_Clientes_Filtro(string empgrupo_cod, string busqueda, string filtro, string tip_vc, OracleNumber gvagente_cod, string p_opcion1, string p_opcion2)
        {
            // COD is cast to text, so the search "12" matches codes such as 12, 120 or 312. NOMBRE
            // is upper-cased to compare with the upper-case pattern from BdB2b.Busqueda. Under
            // filter "A", only the agent's own customers or those linked in GVCLIAGE remain.
            var v_clientes = BdB2b.Ejecutar("", (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaClientesFiltro>(p_conexion)(p_transaccion,
                "SELECT C.* FROM GGCLIPR C WHERE C.EMPGRUPO_COD = @p_empgrupo_cod AND C.TIP_VC = @p_tip_vc " +
                "AND (CAST(C.COD AS VARCHAR(20)) LIKE @p_busqueda OR UPPER(C.NOMBRE) LIKE @p_busqueda) AND " + BdB2b.ClienteVisible +
                "ORDER BY C.COD",
                empgrupo_cod, tip_vc, BdB2b.Busqueda(busqueda), filtro, Agente(gvagente_cod)).Select(p => BdB2b.Rellenar(new ggclipr(), p.DataRecord, "prop_")).ToArray());
            // ToArray has already run inside Ejecutar, so every row was read before the connection
            // was disposed.
            return new ArrayList(v_clientes);
        }

        /// <summary>
        /// El cliente existe y, con el filtro de agentes "A", es del agente.
        /// </summary>
        public bool comprueba_si_existe_cliente(string empgrupo_cod, string p_opcion2, string p_opcion3, string p_opcion4, string filtro_agentes, string tip_vc, OracleNumber gvagente_cod, OracleNumber cod, string p_opcion9, string p_opcion10, string p_opcion11)
        {
            // Any() gives true as soon as one row comes back. cod also goes through Agente, so a
            // null OracleNumber binds null and matches no customer.
            return BdB2b.Ejecutar("", (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaClienteVisible>(p_conexion)(p_transaccion,
                "SELECT C.COD FROM GGCLIPR C WHERE C.EMPGRUPO_COD = @p_empgrupo_cod AND C.TIP_VC = @p_tip_vc AND C.COD = @p_cod AND " + BdB2b.ClienteVisible,
                empgrupo_cod, tip_vc, Agente(cod), filtro_agentes, Agente(gvagente_cod)).Any());
        }

        /// <summary>
        /// Cliente del tipo tip_vc de la razón social del agente cod: la del registro del agente en
        /// GGCLIPR (GVAGENTE.EMPGRUPO_OPC, TIP_VC_OPC, GGCLIPR_PROV), por su RSOCIAL_COD. "" si no hay.
        /// </summary>
        public string DameCliDeRSocial(string empgrupo_cod, string cod, string tip_vc, string bd)
        {
            // MIN always yields exactly one row, even with no match, so Single() does not fail. In
            // that case Texto turns the null COD into "". When the company has several customers
            // of that type, the lowest code wins: codes 40 and 17 give "17".
            return BdB2b.Ejecutar(bd, (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaCliDeRSocial>(p_conexion)(p_transaccion,
                "SELECT MIN(C.COD) AS COD FROM GVAGENTE A " +
                "JOIN GGCLIPR P ON P.EMPGRUPO_COD = A.EMPGRUPO_OPC AND P.TIP_VC = A.TIP_VC_OPC AND P.COD = A.GGCLIPR_PROV " +
                "JOIN GGCLIPR C ON C.TIP_VC = @p_tip_vc AND C.EMPGRUPO_COD = A.EMPGRUPO_COD AND C.RSOCIAL_COD = P.RSOCIAL_COD " +
                "WHERE A.EMPGRUPO_COD = @p_empgrupo_cod AND A.COD = @p_cod",
                tip_vc, empgrupo_cod, BdB2b.Entero(cod)).Select(p => BdB2b.Texto(p.DataRecord.GetValue(0))).Single());
        }

        /// <summary>
        /// A null OracleNumber gives null. Otherwise the decimal value is cast to int, which drops
        /// the fraction (12.9 becomes 12) and throws OverflowException outside the int range.
        /// </summary>
        private static int? Agente(OracleNumber p_numero)
        {
            return p_numero.IsNull ? (int?)null : (int)p_numero.Value;
        }

        /// <summary>
        /// Every column is kept as text. Rellenar writes each GGCLIPR column into the prop_
        /// property with the same upper-case name and skips columns that have no property.
        /// </summary>
        public string prop_EMPGRUPO_COD { get; set; } = "";
        public string prop_TIP_VC { get; set; } = "";
        public string prop_COD { get; set; } = "";
        public string prop_NOMBRE { get; set; } = "";
        public string prop_RSOCIAL_COD { get; set; } = "";
        public string prop_RSOCIAL_OPC { get; set; } = "";
        public string prop_RSOCDIR_FAC { get; set; } = "";
        public string prop_RSOCIAL_CONDI { get; set; } = "";
        public string prop_RSOCCONDI_DEF { get; set; } = "";
        public string prop_RSOCVACNOM_COD { get; set; } = "";
        public string prop_RSOCDOMIC_COD { get; set; } = "";
        public string prop_RSOCDIR_ENV { get; set; } = "";
        public string prop_RSOCDIR_PAG { get; set; } = "";
        public string prop_WEB { get; set; } = "";
        public string prop_RIESGOCON { get; set; } = "";
        public string prop_PORTES_PD { get; set; } = "";
        public string prop_ALBVAL_SN { get; set; } = "";
        public string prop_DETALIVA_SN { get; set; } = "";
        public string prop_TIPFACTALB { get; set; } = "";
        public string prop_GVFACNIVEL_COD { get; set; } = "";
        public string prop_AUTDOC_OPC { get; set; } = "";
        public string prop_N_COPFACTU { get; set; } = "";
        public string prop_N_COPFACCLI { get; set; } = "";
        public string prop_CALIDAD_SN { get; set; } = "";
        public string prop_F_ALTA { get; set; } = "";
        public string prop_F_BAJA { get; set; } = "";
        public string prop_NCODPROVE { get; set; } = "";
        public string prop_CALIFICACION { get; set; } = "";
        public string prop_F_ULT_OPE { get; set; } = "";
        public string prop_GGMENVIO_COD { get; set; } = "";
        public string prop_GGVEHICULO_COD { get; set; } = "";
        public string prop_EMPGRUPO_OPC { get; set; } = "";
        public string prop_MONEDAS_COD { get; set; } = "";
        public string prop_GGESTADO_COD { get; set; } = "";
        public string prop_CENTRAL_TIP_VC { get; set; } = "";
        public string prop_CENTRAL_COD { get; set; } = "";
        public string prop_EMP_MASTER { get; set; } = "";
        public string prop_GATARIFTIP_DEF { get; set; } = "";
        public string prop_IDIOMAS_COD { get; set; } = "";
        public string prop_GVAGENTE_COD { get; set; } = "";
        public string prop_USRNOM_MOD_RGO { get; set; } = "";
        public string prop_GGCLIPR_FAC { get; set; } = "";
        public string prop_GAUNITIP_PR { get; set; } = "";
        public string prop_FACTUTIPO_COD { get; set; } = "";
        public string prop_CFIVALIBRO_COD { get; set; } = "";
        public string prop_GGALBTIP_COD { get; set; } = "";
        public string prop_TR_VIAOPC { get; set; } = "";
        public string prop_GGFACAGRUP_COD { get; set; } = "";
        public string prop_RSOCDIR_COR { get; set; } = "";
    }
}
