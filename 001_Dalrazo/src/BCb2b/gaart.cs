/*
 * Lists a group's articles that are active within a date range, carry a given classification value
 * and contain a search text in their code or description. ListaArticulosFiltro runs one SQL query
 * through BdB2b.Ejecutar on a connection of its own. It then copies each row into a new gaart,
 * matching column names with the "prop_" prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace BCb2b
{
    /// <summary>
    /// Artículo (GAART).
    /// </summary>
    public class gaart
    {
        /// <summary>
        /// The parameter names after p_sql match the @ placeholders of the query built in
        /// ListaArticulosFiltro.
        /// </summary>
        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaArticulos(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, string p_obstip, string p_idiomas_cod, DateTime p_desde, DateTime p_hasta, string p_clasif, string p_clasif_valor, string p_busqueda);

        /// <summary>
        /// Artículos de alta entre desde y hasta, clasificados clasif = clasif_valor, cuyo código o
        /// descripción contiene la búsqueda; la descripción es la observación obstip en el idioma,
        /// o la del artículo. Los argumentos sin nombre no intervienen en la consulta.
        /// </summary>
        public ArrayList ListaArticulosFiltro(string empgrupo_cod, string busqueda, OracleDateTime desde, OracleDateTime hasta, string p_opcion5, string p_opcion6, string p_opcion7, string p_opcion8, string idiomas_cod, string obstip, string clasif, string clasif_valor)
        {
            // An article counts if it starts on or before hasta and ends on or after desde, and a
            // null date leaves that end open. Busqueda turns a null or empty search into "%%",
            // which matches every row. ToArray reads all rows while Ejecutar's connection is still
            // open.
            var v_articulos = BdB2b.Ejecutar("", (p_conexion, p_transaccion) => Funcion.CrearSql<ConsultaArticulos>(p_conexion)(p_transaccion,
                "SELECT T.COD, T.DESCRIP FROM (SELECT A.COD, COALESCE((SELECT MIN(O.TEXTO) FROM GAARTOBS O WHERE O.EMPGRUPO_COD = A.EMPGRUPO_COD " +
                "AND O.GAART_COD = A.COD AND O.OBSTIP_COD = @p_obstip AND O.IDIOMAS_COD = @p_idiomas_cod), A.DESCRIP) AS DESCRIP " +
                "FROM GAART A WHERE A.EMPGRUPO_COD = @p_empgrupo_cod AND (A.F_ALTA IS NULL OR A.F_ALTA <= @p_hasta) AND (A.F_BAJA IS NULL OR A.F_BAJA >= @p_desde) " +
                "AND EXISTS (SELECT K.GAART_COD FROM GAARTCLASI K WHERE K.EMPGRUPO_COD = A.EMPGRUPO_COD AND K.GAART_COD = A.COD " +
                "AND K.GGCLATIP_COD = @p_clasif AND K.GGCLASIF_COD = @p_clasif_valor)) T " +
                "WHERE UPPER(T.COD) LIKE @p_busqueda OR UPPER(T.DESCRIP) LIKE @p_busqueda ORDER BY T.COD",
                empgrupo_cod, obstip, idiomas_cod, desde.Value, hasta.Value, clasif, clasif_valor, BdB2b.Busqueda(busqueda))
                .Select(p => BdB2b.Rellenar(new gaart(), p.DataRecord, "prop_")).ToArray());
            // The list holds gaart objects and is empty when no row matches.
            return new ArrayList(v_articulos);
        }

        /// <summary>
        /// Rellenar writes "" for null columns, so these properties never hold null after loading.
        /// </summary>
        public string prop_COD { get; set; } = "";
        public string prop_DESCRIP { get; set; } = "";
    }
}
