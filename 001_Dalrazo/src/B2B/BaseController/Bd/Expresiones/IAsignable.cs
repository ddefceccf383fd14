/*
 * Contract for expressions that can be targets of generated IL stores.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal interface IAsignable
    {
        void Establecer(IExpresion p_valor, ILGenerator p_codigo);
    }
}
