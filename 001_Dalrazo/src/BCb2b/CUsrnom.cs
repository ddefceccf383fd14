/*
 * Loads one ERP user row, read with SELECT *, into its PROP_ properties when constructed with a
 * code. The query always runs against the configured default database.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace BCb2b
{
    /// <summary>
    /// Usuario del ERP (USRNOM).
    /// </summary>
    public class CUsrnom
    {
        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaUsrnom(IDbTransaction p_transaccion, string p_sql, string p_cod);

        public CUsrnom()
        {
        }

        public CUsrnom(string usrnom_cod)
        {
            // A column is copied only when "PROP_" plus its upper-cased name matches a property,
            // so other USRNOM columns are ignored. An unknown code leaves every property as "".
            // Count() only forces the copy, and its result is discarded.
            BdB2b.Ejecutar("", (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaUsrnom>(p_conexion)(p_transaccion,
                "SELECT * FROM USRNOM WHERE COD = @p_cod",
                usrnom_cod).Select(p => BdB2b.Rellenar(this, p.DataRecord, "PROP_")).Count());
        }

        public string PROP_COD { get; set; } = "";
        public string PROP_PASSWORD { get; set; } = "";
        public string PROP_ADMIN_SN { get; set; } = "";
        public string PROP_NOMBRE { get; set; } = "";
        public string PROP_IDIOMAS_COD { get; set; } = "";
        public string PROP_CIER_ADM { get; set; } = "";
        public string PROP_EMPGRUPO_COD { get; set; } = "";
        public string PROP_EMP_COD { get; set; } = "";
        public string PROP_RECURSO_SN { get; set; } = "";
        public string PROP_TIPO_UR { get; set; } = "";
        public string PROP_E_MAIL { get; set; } = "";
    }
}
