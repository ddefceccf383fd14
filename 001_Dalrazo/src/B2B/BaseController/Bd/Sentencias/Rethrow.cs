/*
 * Statement that emits rethrow, which is valid only inside a catch handler.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Rethrow : ISentencia
    {
        public void Generar(ILGenerator p_codigo) { p_codigo.Emit(OpCodes.Rethrow); }
    }
}
