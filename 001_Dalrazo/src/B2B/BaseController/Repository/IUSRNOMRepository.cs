/*
 * Contract for fetching a USRNOM record, either from an action-executed context or by explicit
 * codes.
 */
using System.Web.Mvc;
using Dalrazo.B2B.BaseController.Models;

namespace Dalrazo.B2B.BaseController.Repository
{
    public interface IUSRNOMRepository
    {
        USRNOM getUsuario(ActionExecutedContext requestContext, string empgrupoCod, string empCod);
        USRNOM getUsuario(string empgrupoCod, string empCod, string usrnomCod);
    }
}
