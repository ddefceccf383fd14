using System.Web.Mvc;

namespace Dalrazo.Web.Lov
{
	/// <summary>
	/// Clase para la obtención de la vista de una lista de valores.
	/// </summary>
	public class LovViewResult<T> : ActionResult
	{
		private readonly Lov<T> lov;
		internal const int FilasPorPagina = 8;

		/// <summary>
		/// Constructor.
		/// </summary>
		public LovViewResult(Lov<T> p_lov)
			: base()
		{
			lov = p_lov;
		}

		/// <summary>
		/// Ejecución de la obtención de una vista parcial.
		/// </summary>
		public override void ExecuteResult(ControllerContext context)
		{
			//Determina el TempDataDictionary a usar.

			TempDataDictionary tempData = null;
			// A child action reuses the parent view's TempData so both renders share it;
			// otherwise, or when none is found, an empty dictionary is used.
			if (context != null && context.IsChildAction)
			{
				tempData = context.ParentActionViewContext.TempData;
			}
			if (tempData == null)
			{
				tempData = new TempDataDictionary();
			}

			//Juego de datos.
			ViewDataDictionary viewData = new ViewDataDictionary(lov);

			//Motor de vistas a usar (solo el propio).

			ViewEngineCollection viewEngines = new ViewEngineCollection { new LovViewEngine() };

			//Establece el nombre de la vista parcial.

			string viewName = lov.Vista;

			//Crea el resultado de la vista parcial.

			PartialViewResult vistaParcial = new PartialViewResult()
			{
				ViewName = viewName,
				ViewData = viewData,
				TempData = tempData,
				ViewEngineCollection = viewEngines
			};

			//Ejecuta dicho resultado.

			vistaParcial.ExecuteResult(context);
		}
	}
}
