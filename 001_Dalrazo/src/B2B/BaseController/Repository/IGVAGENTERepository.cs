/*
 * Contract for fetching a GVAGENTE, from an action-executed context or by group and code.
 */
using System.Web.Mvc;
using Dalrazo.B2B.BaseController.Models;

namespace Dalrazo.B2B.BaseController.Repository
{
    public interface IGVAGENTERepository
    {
        GVAGENTE getAgente(ActionExecutedContext requestContext, string empgrupoCod);
        GVAGENTE getAgente(string empgrupoCod, int? codAgente);
    }
}
