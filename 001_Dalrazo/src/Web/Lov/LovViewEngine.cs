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
		/// Module paths are appended after the standard Razor formats, so a same-named partial in
		/// the application's usual folders is found first.
		/// </summary>
		public LovViewEngine()
			: base()
		{
			//Localizaciones de las vistas parciales restringidas al módulo.

			this.PartialViewLocationFormats = this.PartialViewLocationFormats.Concat
				(new string[] { "~/Modulos/Lov/Views/Shared/{0}.cshtml", "~/Modulos/Lov/Views/Shared/{0}.vbhtml" }).ToArray();
		}
	}
}
