/*
 * Expressions that can also push their storage address, not only their value.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal interface IDireccionable : IExpresion
    {
        void ObtenerDireccion(ILGenerator p_codigo);
    }
}
