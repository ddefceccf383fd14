using System.Configuration;
using Dalrazo.B2B.BaseController;
using Dalrazo.TiposDocumentos;

namespace Dalrazo.Web.Controllers
{
    /// <summary>
    /// Controlador de la aplicación: las acciones son las de DalrazoBaseController, sobre la conexión
    /// del controlador configurado.
    /// </summary>
    public class InicioController : DalrazoBaseController
    {
        public InicioController()
            : base(ConexionBd.Conectar(ConfigurationManager.AppSettings["usuario"], ConfigurationManager.AppSettings["pass"], ConfigurationManager.AppSettings["bbdd"]))
        {
        }
    }
}
