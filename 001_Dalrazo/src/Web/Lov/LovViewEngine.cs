using System.Linq;
using System.Web.Mvc;

namespace Dalrazo.Web.Lov
{
	/// <summary>
	/// Clase que representa al motor de vistas a usar para las ventanas LOV.
	/// </summary>
	public class LovViewEngine : RazorViewEngine
	{

		/// <summary>
		/// Only the module's paths are searched, so a same-named partial in the application's usual
		/// folders is never used.
		/// </summary>
		public LovViewEngine()
			: base()
		{
			//Localizaciones de las vistas parciales restringidas al módulo.

			this.PartialViewLocationFormats = new string[] { "~/Modulos/Lov/Views/Shared/{0}.cshtml", "~/Modulos/Lov/Views/Shared/{0}.vbhtml" };
			this.AreaPartialViewLocationFormats = new string[0];
		}
	}
}
