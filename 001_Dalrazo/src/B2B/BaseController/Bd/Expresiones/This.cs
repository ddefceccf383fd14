/*
 * Represents argument 0 as the current instance. Obtener and ObtenerDireccion emit the same
 * ldarg.0, so value and address load identically.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal class This : IDireccionable
    {
        public Type Tipo { get; private set; }

        public This(Type p_tipo)
        {
            this.Tipo = p_tipo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarg_0);
        }

        public void ObtenerDireccion(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarg_0);
        }
    }
}
