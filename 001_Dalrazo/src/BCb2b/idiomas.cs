using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.BaseController;
using Dalrazo.Bd;

namespace BCb2b
{
    /// <summary>
    /// Idioma (IDIOMAS), con la cultura .NET y su nombre traducido.
    /// </summary>
    public class idiomas
    {
        public delegate IEnumerable<Funcion.IProxyDataRecord> ConsultaIdioma(IDbTransaction p_transaccion, string p_sql, string p_cod);

        /// <summary>
        /// Carga el idioma; su nombre se traduce al idioma idioma_traduccion por la tabla y columna
        /// indicadas, o queda el de IDIOMAS si no hay traducción.
        /// </summary>
        public void dameDatosIdioma(string idioma, string idioma_traduccion, string tabla, string columna, string bd)
        {
            prop_idioma = "";
            prop_culture = "";
            prop_descrip = "";
            BdB2b.Ejecutar(bd, (p_conexion, p_transaccion) =>
            {
                foreach (var v_registro in Funcion.CrearSql<ConsultaIdioma>(p_conexion)(p_transaccion,
                    "SELECT COD, CULTURE, DESCRIP FROM IDIOMAS WHERE COD = @p_cod", idioma).Select(p => p.DataRecord))
                {
                    prop_idioma = BdB2b.Texto(v_registro["COD"]);
                    prop_culture = BdB2b.Texto(v_registro["CULTURE"]);
                    prop_descrip = BdB2b.Texto(v_registro["DESCRIP"]);
                }
                prop_descrip = Sptraddatos_pkg.DAME_TRADUC_CAMPO(p_transaccion, tabla, columna, idioma_traduccion, "N", idioma, "", "", "", "", "", "", "", "", "") ?? prop_descrip;
                return prop_descrip;
            });
        }

        public string prop_idioma { get; set; } = "";
        public string prop_culture { get; set; } = "";
        public string prop_descrip { get; set; } = "";
    }
}
