using BCb2b;
using Dalrazo.B2B.BaseController.Models;
using System;
using System.Data;
using System.Web.Mvc;

namespace Dalrazo.B2B.BaseController.Repository
{
    public class GVAGENTERepository : IGVAGENTERepository
    {
        private IDbConnection gConexion = null;
        public GVAGENTERepository(IDbConnection v_conexion)
        {
            gConexion = v_conexion;
        }

        /// <summary>
        /// Función que retorna la información del agente (GVAGENTE)
        /// </summary>
        /// <param name="empgrupoCod">Código del empgrupo</param>
        /// <param name="codAgente">Código del agente</param>
        /// <returns>Información de la GVAGENTE</returns>
        public GVAGENTE getAgente(ActionExecutedContext requestContext, string empgrupoCod)
        {
            int v_codAgente;
            // As with the client lookup, a missing or non-numeric "agente" value yields null and
            // an empty GVAGENTE rather than an exception.
            int? codAgente = int.TryParse(requestContext.HttpContext.Request.QueryString["agente"], out v_codAgente) ? v_codAgente : (int?)null;
            return getAgente(empgrupoCod, codAgente);
        }

        public GVAGENTE getAgente(string empgrupoCod, int? codAgente)
        {
            GVAGENTE retorno = new GVAGENTE();
            // Never returns null; a null code gives a GVAGENTE with default values.
            if (codAgente != null)
            {
                retorno = Convertir(new gvagente(codAgente.ToString(), empgrupoCod, 0));
            }
            return retorno;
        }

        /// <summary>
        /// Función que Convierte la clase GVAGENTE del model B2B en GVAGENTE de la dataBase
        /// </summary>
        /// <param name="agente">Información de la GVAGENTE</param>
        /// <returns>Información de la GVAGENTE de la DataBasep</returns>
        private static GVAGENTE Convertir(gvagente agente)
        {
            GVAGENTE objeto = new GVAGENTE();
            objeto.EMPGRUPO_COD = agente.prop_EMPGRUPO_COD;
            // Unlike the client conversion, there is no empty-string guard. COD, GGCLIPR_PROV,
            // AGENTE_JEFE, PJ_REPJEFE and I_LIQFIJA must all hold parseable text, or the call
            // throws and getAgente passes the exception on.
            objeto.COD = Int32.Parse(agente.prop_COD);
            objeto.NOMBRE = agente.prop_NOMBRE;
            objeto.EMPGRUPO_OPC = agente.prop_EMPGRUPO_OPC;
            objeto.TIP_VC_OPC = agente.prop_TIP_VC_OPC;
            objeto.GGCLIPR_PROV = Int32.Parse(agente.prop_GGCLIPR_PROV);
            objeto.LIQCON_FC = agente.prop_LIQCON_FC;
            objeto.AGENTE_JEFE = Int32.Parse(agente.prop_AGENTE_JEFE);
            // Double.Parse uses the current thread culture, so the decimal separator it expects
            // depends on that culture.
            objeto.PJ_REPJEFE = Double.Parse(agente.prop_PJ_REPJEFE);
            objeto.COMENTARIOS = agente.prop_COMENTARIOS;
            objeto.TIP_VCAP = agente.prop_TIP_VCAP;
            objeto.GGESTADO_COD = agente.prop_GGESTADO_COD;
            objeto.USRNOM_COD = agente.prop_USRNOM_COD;
            objeto.GGCLATIP_COD = agente.prop_GGCLATIP_COD;
            objeto.GGCLASIF_COD = agente.prop_GGCLASIF_COD;
            objeto.I_LIQFIJA = Double.Parse(agente.prop_I_LIQFIJA);
            return objeto;
        }
    }
}
