/*
 * Static factory that builds expression nodes converting between database values and T? for a
 * value type T. Convertir returns a ValorBdANullable node that uses the given conversion method,
 * and ConvertirBd returns a ValorNullableABd node.
 */
#region

using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    internal static class DescriptorNulable<T> where T : struct
    {
        #region Métodos estáticos públicos

        public static IExpresion Convertir(IExpresion p_valorBd, MethodInfo p_metodoConversion)
        {
            return new ValorBdANullable<T>(p_valorBd, p_metodoConversion);
        }

        public static IExpresion ConvertirBd(IDireccionable p_valor)
        {
            return new ValorNullableABd<T>(p_valor);
        }

        #endregion
    }
}
