/*
 * Wraps a string expression so that null becomes an empty string before it is passed to the
 * database.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal class ValorStringABd : IExpresion
    {
        private IExpresion valor;

        public Type Tipo { get { return typeof(string); } }

        public ValorStringABd(IExpresion p_valor)
        {
            valor = p_valor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            Label vacio = p_codigo.DefineLabel();
            valor.Obtener(p_codigo);
            // brtrue consumes the top value, so it is duplicated first; a non-null string jumps
            // past, while null is popped and replaced.
            p_codigo.Emit(OpCodes.Dup);
            p_codigo.Emit(OpCodes.Brtrue, vacio);
            p_codigo.Emit(OpCodes.Pop);
            p_codigo.Emit(OpCodes.Ldstr, "");
            p_codigo.MarkLabel(vacio);
        }
    }
}
