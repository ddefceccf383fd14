/*
 * Statement that emits no IL, usable as an empty body or branch.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Nop : ISentencia
    {
        public void Generar(ILGenerator p_codigo) { }
    }
}
