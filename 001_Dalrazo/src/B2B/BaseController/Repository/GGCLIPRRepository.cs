/*
 * Turns a client code into a GGCLIPR model for the B2B layer. The request-based getCliente reads
 * the "cliente" query-string value and passes the parsed number to the overload that takes
 * explicit codes. That overload builds a BCb2b ggclipr from the code, group and link type, and
 * Convertir copies each of its properties across. When there is no usable code, the caller gets a
 * new default GGCLIPR instead of null, so callers need no null check.
 */
using BCb2b;
using Dalrazo.B2B.BaseController.Models;
using System;
using System.Data;
using System.Web.Mvc;

namespace Dalrazo.B2B.BaseController.Repository
{
    public class GGCLIPRRepository : IGGCLIPRRepository
    {
        private IDbConnection gConexion = null;
        /// <summary>
        /// The constructor only stores the connection in gConexion; no query or lookup runs here.
        /// </summary>
        public GGCLIPRRepository(IDbConnection v_conexion)
        {
            gConexion = v_conexion;
        }

        /// <summary>
        /// Función que retorna la información del cliente
        /// </summary>
        /// <param name="empgrupoCod">Código del empgrupo</param>
        /// <param name="tipVc">Tipo de vinculación del cliente</param>
        /// <param name="codCliente">Código del cliente</param>
        /// <returns>Información de la GGCLIPR</returns>
        public GGCLIPR getCliente(ActionExecutedContext requestContext, string empgrupoCod, string tipVc)
        {
            int v_codCliente;
            // TryParse gives null both when the parameter is absent and when it is not a whole
            // number. So "?cliente=42" gives 42, while "?cliente=abc" or no parameter gives null,
            // and this path never throws on bad query input.
            int? codCliente = int.TryParse(requestContext.HttpContext.Request.QueryString["cliente"], out v_codCliente) ? v_codCliente : (int?)null;
            return getCliente(empgrupoCod, tipVc, codCliente);
        }

        public GGCLIPR getCliente(string empgrupoCod, string tipVc, int? codCliente)
        {
            GGCLIPR retorno = new GGCLIPR();
            // A null code skips building the ggclipr and returns the empty model created above.
            if (codCliente != null)
            {
                // The nullable code is turned back into its string form, so 42 becomes "42", which
                // Convertir later parses back into COD.
                retorno = Convertir(new ggclipr(codCliente.ToString(), empgrupoCod, tipVc, ""));
            }
            return retorno;
        }

        /// <summary>
        /// Función que Convierte la clase GGCLIPR del model B2B en GGCLIPR de la dataBase
        /// </summary>
        /// <param name="cliente">Información de la GGCLIPR</param>
        /// <returns>Información de la GGCLIPR de la DataBasep</returns>
        private static GGCLIPR Convertir(ggclipr cliente)
            {
            // The source properties are text: string fields are copied as they are, while numeric
            // and date fields are parsed.
            GGCLIPR objeto = new GGCLIPR();
                objeto.EMPGRUPO_COD = cliente.prop_EMPGRUPO_COD;
                objeto.TIP_VC = cliente.prop_TIP_VC;
                // Each numeric or date field is parsed only when its text is not the empty string.
                // An empty value leaves the property at the value a new GGCLIPR already holds.
                // Non-empty text that is not a valid number or date makes Parse throw a
                // FormatException, which passes out through getCliente.
                if (cliente.prop_COD != "")
                    objeto.COD = Int32.Parse(cliente.prop_COD);
                objeto.NOMBRE = cliente.prop_NOMBRE;

                objeto.RSOCIAL_COD = cliente.prop_RSOCIAL_COD;
                objeto.RSOCIAL_OPC = cliente.prop_RSOCIAL_OPC;
                objeto.RSOCDIR_FAC = cliente.prop_RSOCDIR_FAC;
                objeto.RSOCIAL_CONDI = cliente.prop_RSOCIAL_CONDI;
                objeto.RSOCCONDI_DEF = cliente.prop_RSOCCONDI_DEF;
                objeto.RSOCVACNOM_COD = cliente.prop_RSOCVACNOM_COD;
                objeto.RSOCDOMIC_COD = cliente.prop_RSOCDOMIC_COD;
                objeto.RSOCDIR_ENV = cliente.prop_RSOCDIR_ENV;
                objeto.RSOCDIR_PAG = cliente.prop_RSOCDIR_PAG;
                objeto.WEB = cliente.prop_WEB;
                if (cliente.prop_RIESGOCON != "")
                    objeto.RIESGOCON = Decimal.Parse(cliente.prop_RIESGOCON);
                objeto.PORTES_PD = cliente.prop_PORTES_PD;
                objeto.ALBVAL_SN = cliente.prop_ALBVAL_SN;
                objeto.DETALIVA_SN = cliente.prop_DETALIVA_SN;
                if (cliente.prop_TIPFACTALB != "")
                    objeto.TIPFACTALB = Int32.Parse(cliente.prop_TIPFACTALB);
                if (cliente.prop_GVFACNIVEL_COD != "")
                    objeto.GVFACNIVEL_COD = Int32.Parse(cliente.prop_GVFACNIVEL_COD);
                objeto.AUTDOC_OPC = cliente.prop_AUTDOC_OPC;
                if (cliente.prop_N_COPFACTU != "")
                    objeto.N_COPFACTU = Int32.Parse(cliente.prop_N_COPFACTU);
                if (cliente.prop_N_COPFACCLI != "")
                    objeto.N_COPFACCLI = Int32.Parse(cliente.prop_N_COPFACCLI);
                objeto.CALIDAD_SN = cliente.prop_CALIDAD_SN;
                if (cliente.prop_F_ALTA != "")
                    objeto.F_ALTA = DateTime.Parse(cliente.prop_F_ALTA);
                if (cliente.prop_F_BAJA != "")
                    objeto.F_BAJA = DateTime.Parse(cliente.prop_F_BAJA);
                objeto.NCODPROVE = cliente.prop_NCODPROVE;
                objeto.CALIFICACION = cliente.prop_CALIFICACION;
                if (cliente.prop_F_ULT_OPE != "")
                    objeto.F_ULT_OPE = DateTime.Parse(cliente.prop_F_ULT_OPE);
                objeto.GGMENVIO_COD = cliente.prop_GGMENVIO_COD;
                objeto.GGVEHICULO_COD = cliente.prop_GGVEHICULO_COD;
                objeto.EMPGRUPO_OPC = cliente.prop_EMPGRUPO_OPC;
                objeto.MONEDAS_COD = cliente.prop_MONEDAS_COD;
                objeto.GGESTADO_COD = cliente.prop_GGESTADO_COD;
                objeto.CENTRAL_TIP_VC = cliente.prop_CENTRAL_TIP_VC;
                if (cliente.prop_CENTRAL_COD != "")
                    objeto.CENTRAL_COD = Int32.Parse(cliente.prop_CENTRAL_COD);
                objeto.EMP_MASTER = cliente.prop_EMP_MASTER;
                objeto.GATARIFTIP_DEF = cliente.prop_GATARIFTIP_DEF;
                objeto.IDIOMAS_COD = cliente.prop_IDIOMAS_COD;
                if (cliente.prop_GVAGENTE_COD != "")
                    objeto.GVAGENTE_COD = Int32.Parse(cliente.prop_GVAGENTE_COD);
                objeto.USRNOM_MOD_RGO = cliente.prop_USRNOM_MOD_RGO;
                if (cliente.prop_GGCLIPR_FAC != "")
                    objeto.GGCLIPR_FAC = Int32.Parse(cliente.prop_GGCLIPR_FAC);
                objeto.GAUNITIP_PR = cliente.prop_GAUNITIP_PR;
                objeto.FACTUTIPO_COD = cliente.prop_FACTUTIPO_COD;
                objeto.CFIVALIBRO_COD = cliente.prop_CFIVALIBRO_COD;
                objeto.GGALBTIP_COD = cliente.prop_GGALBTIP_COD;
                objeto.TR_VIAOPC = cliente.prop_TR_VIAOPC;
                objeto.GGFACAGRUP_COD = cliente.prop_GGFACAGRUP_COD;
                objeto.RSOCDIR_COR = cliente.prop_RSOCDIR_COR;
                // From here on the fields do not come from the source object. Every converted
                // client gets the same fixed values: "S", "N", empty strings or null.
                objeto.RGO_ILIMITADO = "S";
                objeto.SUBCONTRATA_SN = "N";
                objeto.EMPGRUPO_VTA = "";
                objeto.EMP_VTA = "";
                objeto.TIP_VC_VTA = "";
                objeto.GGPEDTIP_VTA = "";
                objeto.GPOFTIP_VTA = "";
                objeto.TIP_VC_GGCLATIP_VTA = "";
                objeto.GGCLATIP_VTA = "";
                objeto.MODO_FIRMA_FACT = "N";
                objeto.TIPO_APLIC_IMPU = "";
                objeto.DISPONIBILIDAD_GNE = "";
                objeto.GVAGENTE_DEL = null;
            return objeto;
        }
    }
}
