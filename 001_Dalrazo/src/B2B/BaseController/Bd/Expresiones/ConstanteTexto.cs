/*
 * Wraps a fixed string so the expression tree can push it onto the IL evaluation stack.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal class ConstanteTexto : IExpresion
    {
        private string valor;

        public Type Tipo { get { return typeof(string); } }

        public ConstanteTexto(string p_valor)
        {
            this.valor = p_valor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // Emits the literal into the IL stream, where ldstr loads it as an interned string.
            p_codigo.Emit(OpCodes.Ldstr, valor);
        }
    }
}
