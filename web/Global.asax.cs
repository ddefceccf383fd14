using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Dalrazo.Web
{
    /// <summary>
    /// Inicio de la aplicación: el módulo LOV (binder de CriteriosLov y bundles) y la ruta por defecto.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            Dalrazo.Web.Lov.App_Start.Modulo.Start();
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { id = UrlParameter.Optional });
        }
    }
}
