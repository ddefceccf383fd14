using System.Web.Mvc;
using System.Web.Optimization;

namespace Dalrazo.Web.Lov.App_Start
{
    public class LovBinderConfig
    {
        /// <summary>
        /// Add throws if CriteriosLov already has a binder, so this must run only once.
        /// </summary>
        public static void RegisterBinder(ModelBinderDictionary binders)
		{
			//Binder específico para el modelo CriteriosLov.
			binders.Add(typeof(CriteriosLov), new CriteriosLovBinder());
		}
	}
}
