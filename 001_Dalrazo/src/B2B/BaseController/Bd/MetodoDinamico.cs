/*
 * Builds a DynamicMethod with the same name, return type and parameter types as a given
 * MethodInfo, then emits a body into it and can turn it into a delegate. It also reads custom
 * attributes from that MethodInfo.
 */
#region

using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    internal class MetodoDinamico : IDecorable
    {
        private readonly Func<This, ISentencia> cuerpo;
        private readonly MethodInfo info;

        #region Constructor de la clase

        public MetodoDinamico(MethodInfo p_info, Func<This, ISentencia> p_cuerpo)
        {
            this.info = p_info;
            this.cuerpo = p_cuerpo;
        }

        #endregion

        #region Métodos implementados

        public T ObtenerAtributo<T>()
        {
            // Inherited attributes are ignored (false). SingleOrDefault gives the default value
            // when the attribute is absent and throws if it appears more than once.
            return (T) info.GetCustomAttributes(typeof(T), false).SingleOrDefault();
        }

        #endregion

        #region Métodos públicos

        public DynamicMethod Generar()
        {
            Type[] tipos = info.GetParameters().Select(p_info => p_info.ParameterType).ToArray();
            // The dynamic method is associated with the MetodoDinamico type, and visibility checks
            // are not skipped (last argument false).
            var dm = new DynamicMethod(this.info.Name, this.info.ReturnType, tipos, typeof(MetodoDinamico), false);
            var i = 1;
            foreach (var param in info.GetParameters())
            {
                dm.DefineParameter(i, (ParameterAttributes) ((param.IsIn ? 1 : 0) | (param.IsOut ? 2 : 0)), param.Name);
                i++;
            }

            var generador = dm.GetILGenerator();
            // No instance exists for a dynamic method, so the body gets null in place of This.
            cuerpo(null).Generar(generador);
            return dm;
        }

        /// <summary>
        ///     Metodo para crear un delegado a partir de un metodo dinamico.
        /// </summary>
        /// <param name="p_tipo"></param>
        /// <returns></returns>
        public Delegate GenerarDelegado(Type p_tipo)
        {
            // p_tipo must be a delegate type whose signature matches the generated method.
            return Generar().CreateDelegate(p_tipo);
        }

        #endregion
    }
}
