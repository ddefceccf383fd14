/*
 * A local of the generated method, read with ldloc and written with stloc. Built from a type
 * alone, it declares its local lazily on the first Establecer.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal class Variable : IExpresion, IAsignable
    {
        private LocalBuilder builder;
        public Type Tipo { get; private set; }

        public Variable(Type p_tipo)
        {
            this.Tipo = p_tipo;
        }

        public Variable(LocalBuilder p_builder)
        {
            this.builder = p_builder;
            this.Tipo = p_builder.LocalType;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // Reading before any assignment has declared the local throws.
            if (builder == null) { throw new InvalidOperationException(); }
            p_codigo.Emit(OpCodes.Ldloc, builder);
        }

        public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
        {
            // Declares the local only once; later assignments reuse the same slot.
            if (builder == null) { builder = p_codigo.DeclareLocal(Tipo); }
            p_valor.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Stloc, builder);
        }
    }
}
