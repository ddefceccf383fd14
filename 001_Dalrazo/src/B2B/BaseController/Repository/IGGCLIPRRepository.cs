/*
 * Contract for fetching a GGCLIPR record, either from an MVC action-executed context or from
 * explicit codes.
 */
using System.Web.Mvc;
using Dalrazo.B2B.BaseController.Models;

namespace Dalrazo.B2B.BaseController.Repository
{
    public interface IGGCLIPRRepository
    {
        GGCLIPR getCliente(ActionExecutedContext requestContext, string empgrupoCod, string tipVc);
        GGCLIPR getCliente(string empgrupoCod, string tipVc, int? codCliente);
    }
}
