using System.Web.Mvc;
using System.Web.Optimization;

namespace Dalrazo.Web.Lov.App_Start
{
	/// <summary>
	/// Clase para el inicio de la aplicación, debe equivaler a la clase App_Start.Module.
	/// Configura los binders, los scripts y los estilos del módulo.
	/// </summary>
	public static class Modulo
	{
		/// <summary>
		/// Configuración del módulo.
		/// </summary>
		public static void Start()
		{
			#region Binders

			// These collections are global to the application; call Start once, since registering
			// the binder twice throws.
			LovBinderConfig.RegisterBinder(ModelBinders.Binders);

			#endregion

			#region JavaScript & CSS

			LovBundleConfig.RegisterBundles(BundleTable.Bundles);

			#endregion
		}
	}
}
