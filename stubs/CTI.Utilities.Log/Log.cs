// Stand-in for the third-party logging library CTI.Utilities.Log, which is not served here. Only
// the members the program calls: errors go to System.Diagnostics.Trace, and the MVC base
// controller is a plain Controller whose Initialize / OnActionExecuting / OnActionExecuted stay
// overridable.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CTI.Utilities.Log
{
    public static class Log
    {
        public static void Error(string message)
        {
            Trace.TraceError(message);
        }

        /// <summary>
        /// The template's placeholders ({name} or {0}) take the values in order.
        /// </summary>
        public static void Error(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            int v_indice = 0;
            var v_mensaje = Regex.Replace(messageTemplate ?? "", @"\{[^{}]+\}", p => v_indice < propertyValues.Length
                ? Convert.ToString(propertyValues[v_indice++], CultureInfo.InvariantCulture)
                : p.Value);
            Trace.TraceError("{0}{1}{2}", v_mensaje, Environment.NewLine, exception);
        }
    }
}

namespace CTI.Utilities.Log.MVC.Base
{
    public class LogBaseController : System.Web.Mvc.Controller
    {
    }
}
