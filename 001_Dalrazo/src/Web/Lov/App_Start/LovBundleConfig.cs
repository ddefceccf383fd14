/*
 * Registers the module's list-of-values scripts and styles as two bundles, each served from one
 * virtual path.
 */
using System.Web.Optimization;

namespace Dalrazo.Web.Lov.App_Start
{
    public class LovBundleConfig
    {
        /// <summary>
        /// Modulo.Start passes BundleTable.Bundles here; views must use these exact virtual paths
        /// to render the bundles.
        /// </summary>
        public static void RegisterBundles(BundleCollection bundles)
		{
			//Actualiza el web.config.xml, elemento <system.web>, atributo 'debug', parámetro 'true' o 'false'.

			//Scripts
			bundles.Add(new ScriptBundle("~/bundles/Lov/Scripts").Include(
						"~/Modulos/Lov/Scripts/lov.js",
						"~/Modulos/Lov/Scripts/jquery.sizes.js"));

			//Estilos.
			bundles.Add(new StyleBundle("~/Lov/Content").Include(            
					"~/Modulos/Lov/Content/cuadro-dialogo.css",
					"~/Modulos/Lov/Content/tabla-datos.css", 
					"~/Modulos/Lov/Content/lov.css",
					"~/Modulos/Lov/Content/tabla-lov.css"));   
		}
	}
}
