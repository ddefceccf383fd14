/*
 * Loads the row of one customer classification into this object's PROP_ properties when the object
 * is constructed. BdB2b.Ejecutar opens the connection for that query.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace BCb2b
{
    /// <summary>
    /// Clasificación de un cliente (GGCLICLASI) para un tipo de clasificación.
    /// </summary>
    public class CGGCLICLASI
    {
        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaGgcliclasi(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, string p_tip_vc, int? p_ggclipr_cod, string p_clasif);

        public CGGCLICLASI(string empgrupo_cod, string tip_vc, string ggclipr_cod, string clasif, string bd)
        {
            // Count() forces the lazy Select so that Rellenar runs. Each matching row overwrites
            // the one before, and with no match the properties stay empty. Entero turns an empty
            // ggclipr_cod into null and throws on a non-numeric one.
            BdB2b.Ejecutar(bd, (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaGgcliclasi>(p_conexion)(p_transaccion,
                "SELECT GGCLASIF_COD, VALOR FROM GGCLICLASI WHERE EMPGRUPO_COD = @p_empgrupo_cod AND TIP_VC = @p_tip_vc " +
                "AND GGCLIPR_COD = @p_ggclipr_cod AND GGCLATIP_COD = @p_clasif",
                empgrupo_cod, tip_vc, BdB2b.Entero(ggclipr_cod), clasif).Select(p => BdB2b.Rellenar(this, p.DataRecord, "PROP_")).Count());
        }

        /// <summary>
        /// Starts as "" so that a load that finds no row leaves text instead of null.
        /// </summary>
        public string PROP_GGCLASIF_COD { get; set; } = "";
        public string PROP_VALOR { get; set; } = "";
    }
}
