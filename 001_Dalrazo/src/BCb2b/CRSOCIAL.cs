/*
 * Reads company names (RSOCIAL) in two ways. The constructor fills one instance by code. The list
 * methods return only the names that own at least one customer of the group and sale type visible
 * under the agent filter. Both list methods go through Visibles, which connects to the configured
 * bbdd database. Visibles maps each row into a new CRSOCIAL with BdB2b.Rellenar.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace BCb2b
{
    /// <summary>
    /// Razón social (RSOCIAL).
    /// </summary>
    public class CRSOCIAL
    {
        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaRsocial(IDbTransaction p_transaccion, string p_sql, string p_cod);

        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaRsocialVisible(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, string p_tip_vc, string p_filtro, int? p_gvagente_cod, string p_busqueda, string p_cod);

        /// <summary>
        /// Razones sociales de los clientes del grupo y tipo visibles según el filtro de agentes.
        /// </summary>
        private const string SqlVisibles =
            "SELECT R.COD, R.NOMBRE FROM RSOCIAL R WHERE EXISTS (SELECT C.COD FROM GGCLIPR C " +
            "WHERE C.EMPGRUPO_COD = @p_empgrupo_cod AND C.TIP_VC = @p_tip_vc AND C.RSOCIAL_COD = R.COD AND " + BdB2b.ClienteVisible + ") " +
            "AND (UPPER(R.COD) LIKE @p_busqueda OR UPPER(R.NOMBRE) LIKE @p_busqueda) AND (@p_cod IS NULL OR R.COD = @p_cod) ORDER BY R.COD";

        public CRSOCIAL()
        {
        }

        /// <summary>
        /// Connects to bd, or to the configured database when bd is empty. If no row matches,
        /// PROP_COD and PROP_NOMBRE stay "".
        /// </summary>
        public CRSOCIAL(string cod, string bd)
        {
            BdB2b.Ejecutar(bd, (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaRsocial>(p_conexion)(p_transaccion,
                "SELECT COD, NOMBRE FROM RSOCIAL WHERE COD = @p_cod", cod).Select(p => BdB2b.Rellenar(this, p.DataRecord, "PROP_")).Count());
        }

        /// <summary>
        /// Las de código o nombre que contienen la búsqueda.
        /// </summary>
        public ArrayList listado_rsocial_lov(string empgrupo_cod, string tip_vc, string filtro, string gvagente_cod, string busqueda)
        {
            // Passing null as the code turns off the @p_cod condition, so every visible match is
            // returned. For example, busqueda "ab" becomes the LIKE pattern "%AB%".
            return new ArrayList(Visibles(empgrupo_cod, tip_vc, filtro, gvagente_cod, busqueda, null).ToArray());
        }

        /// <summary>
        /// Nombre de la razón social cod si es visible; "" si no.
        /// </summary>
        public string obtener_rsocial_nombre(string empgrupo_cod, string tip_vc, string filtro_agentes, string cod, string gvagente_cod)
        {
            // An empty search becomes "%%", which matches any non-null code or name, so only cod
            // and the agent filter decide. When nothing matches, FirstOrDefault gives null, which
            // is turned into "".
            return Visibles(empgrupo_cod, tip_vc, filtro_agentes, gvagente_cod, "", cod).Select(p => p.PROP_NOMBRE).FirstOrDefault() ?? "";
        }

        private static List<CRSOCIAL> Visibles(string p_empgrupo_cod, string p_tip_vc, string p_filtro, string p_gvagente_cod, string p_busqueda, string p_cod)
        {
            // ToList runs inside Ejecutar, so the rows are read before the connection is disposed.
            // Entero turns an empty agent code into null, and then no agent comparison under
            // filter "A" can be true.
            return BdB2b.Ejecutar("", (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaRsocialVisible>(p_conexion)(p_transaccion, SqlVisibles,
                p_empgrupo_cod, p_tip_vc, p_filtro, BdB2b.Entero(p_gvagente_cod), BdB2b.Busqueda(p_busqueda), p_cod)
                .Select(p => BdB2b.Rellenar(new CRSOCIAL(), p.DataRecord, "PROP_")).ToList());
        }

        public string PROP_COD { get; set; } = "";
        public string PROP_NOMBRE { get; set; } = "";
    }
}
