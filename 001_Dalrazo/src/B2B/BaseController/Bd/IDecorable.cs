/*
 * Lets a member return its attribute of the requested type.
 */
namespace Dalrazo.B2B.BaseController.Bd
{
    internal interface IDecorable
    {
        T ObtenerAtributo<T>();
    }
}
