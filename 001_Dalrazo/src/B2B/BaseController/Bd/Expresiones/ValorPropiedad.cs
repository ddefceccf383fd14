/*
 * Reads or writes a property through its accessor by emitting a call in generated IL. The instance
 * comes from the enlace expression; when enlace is null no instance is pushed, so the accessor is
 * called with only its own arguments.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal class ValorPropiedad : IExpresion, IAsignable
    {
        private IExpresion enlace;
        private PropertyInfo propiedad;
        public Type Tipo { get { return propiedad.PropertyType; } }

        public ValorPropiedad(IExpresion p_enlace, PropertyInfo p_propiedad)
        {
            this.enlace = p_enlace;
            this.propiedad = p_propiedad;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            if (enlace != null) enlace.Obtener(p_codigo);
            MethodInfo getMethod = propiedad.GetGetMethod();
            // Virtual accessors need callvirt; others use a plain call. GetGetMethod finds only a
            // public getter.
            if (getMethod.IsVirtual) { p_codigo.Emit(OpCodes.Callvirt, getMethod); }
            else { p_codigo.Emit(OpCodes.Call, getMethod); }
        }

        public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
        {
            // Instance first, then value, matching the setter's argument order.
            if (enlace != null) enlace.Obtener(p_codigo);
            p_valor.Obtener(p_codigo);
            MethodInfo setMethod = propiedad.GetSetMethod();
            if (setMethod.IsVirtual) { p_codigo.Emit(OpCodes.Callvirt, setMethod); }
            else { p_codigo.Emit(OpCodes.Call, setMethod); }
        }
    }
}
