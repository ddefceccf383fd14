/*
 * Builds the language list. It passes the B2B_IDIOMAS app setting to CParametros.dame_param and
 * splits the result on commas. Each entry is looked up through one shared BCb2b.idiomas instance,
 * and that instance's properties are copied into a new Idioma.
 */
using System;
using System.Collections.Generic;

namespace Dalrazo.B2B.BaseController.Models
{
    public class IdiomaRepository
    {
        public List<Idioma> ObtenerIdiomas()
        {
            BCb2b.idiomas lIdiomas = new BCb2b.idiomas();
            BCb2b.CParametros lParametros = new BCb2b.CParametros();
            // Entries are not trimmed, so a result of "a, b" gives " b" as the second name. An
            // empty result still yields one empty entry and so one lookup.
            string[] lNombresIdiomas = lParametros.dame_param(System.Configuration.ConfigurationManager.AppSettings["B2B_IDIOMAS"]).Split(',');

            List<Idioma> lLitaIdiomas = new List<Idioma>();

            foreach (var lIdioma in lNombresIdiomas)
            {
                // The same entry is passed as both of the first two arguments, and the table and
                // column names come from app settings.
                lIdiomas.dameDatosIdioma(lIdioma, lIdioma, System.Configuration.ConfigurationManager.AppSettings["NOMTABLA_TRADUC_IDIOMAS"],
                                         System.Configuration.ConfigurationManager.AppSettings["NOMCOLUMNA_TRADUC_IDIOMAS"], "");

                Idioma lItem = new Idioma();

                // The shared lIdiomas instance is read straight after its own lookup, so each
                // Idioma receives that entry's values before the next iteration overwrites them.
                lItem.Codigo = lIdiomas.prop_idioma;
                lItem.Culture = lIdiomas.prop_culture;
                lItem.Descripcion = lIdiomas.prop_descrip;

                lLitaIdiomas.Add(lItem);
            }

            return lLitaIdiomas;
        }
    }
}
