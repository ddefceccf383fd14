using BCb2b;
using Dalrazo.B2B.BaseController.Models;
using System.Data;
using System.Web.Mvc;

namespace Dalrazo.B2B.BaseController.Repository
{
    public class USRNOMRepository : IUSRNOMRepository
    {
        private IDbConnection gConexion = null;
        public USRNOMRepository(IDbConnection v_conexion)
        {
            gConexion = v_conexion;
        }

        /// <summary>
        /// Función que retorna la información del USRNOM (usuario)
        /// </summary>
        /// <param name="empgrupoCod">Código del empgrupo</param>
        /// <param name="empCod">Código de la cia</param>
        /// <param name="usrnocCod">Código del usuario</param>
        /// <returns>Información del USRNOM</returns>
        public USRNOM getUsuario(ActionExecutedContext requestContext, string empgrupoCod, string empCod)
        {
            // Taken as raw text with no parsing; the value is null when "usuario" is absent from
            // the query string.
            string usrnomCod = requestContext.HttpContext.Request.QueryString["usuario"];
            return getUsuario(empgrupoCod, empCod, usrnomCod);
        }

        public USRNOM getUsuario(string empgrupoCod, string empCod, string usrnomCod)
        {
            USRNOM retorno = new USRNOM();
            // Both null and empty codes skip the lookup and return a USRNOM with default values.
            if (!string.IsNullOrEmpty(usrnomCod))
            {
                retorno = Convertir(new CUsrnom(usrnomCod));
            }
            return retorno;
        }


        /// <summary>
        /// Función que Convierte la clase USRNOM del model B2B en USRNOM de la dataBase
        /// </summary>
        /// <param name="usuario">Información de la USRNOM</param>
        /// <returns>Información de la USRNOM de la DataBase</returns>
        private static USRNOM Convertir(CUsrnom usuario)
        {
            USRNOM objeto = new USRNOM();
            // Fields are copied as they are, with no parsing, so unlike the client and agent
            // conversions no field needs a particular text format.
            objeto.COD = usuario.PROP_COD;
            objeto.PASSWORD = usuario.PROP_PASSWORD;
            objeto.ADMIN_SN = usuario.PROP_ADMIN_SN;
            objeto.NOMBRE = usuario.PROP_NOMBRE;
            objeto.IDIOMAS_COD = usuario.PROP_IDIOMAS_COD;
            objeto.CIER_ADM = usuario.PROP_CIER_ADM;
            objeto.EMPGRUPO_COD = usuario.PROP_EMPGRUPO_COD;
            objeto.EMP_COD = usuario.PROP_EMP_COD;
            objeto.RECURSO_SN = usuario.PROP_RECURSO_SN;
            // These dates and the fields below are not read from usuario. Every converted user
            // gets null dates and empty strings here, whatever the stored record holds.
            objeto.F_BAJA = null;
            objeto.F_ULT_ACCESO_NOTICIAS = null;
            objeto.TIPO_UR = usuario.PROP_TIPO_UR;
            objeto.E_MAIL = usuario.PROP_E_MAIL;
            objeto.USRNOM_MAIL = "";
            objeto.PASSWORD_MAIL = "";
            objeto.TELEFONO = "";
            objeto.X_PASS_B2B = "";
            objeto.TIPO_USR_DALRAZO = "";
            objeto.FIRMA_PATH = "";
            objeto.PIE_MAIL = "";
            return objeto;
        }
    }
}
