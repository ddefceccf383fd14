/*
 * Decorates a Metodo so that, after it is emitted, the generated method is recorded as the
 * override of a given MethodInfo. The result type and parameters come straight from the wrapped
 * method.
 */
#region

using System;
using System.Reflection.Emit;
using System.Reflection;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    /// <summary>
    ///     Metodo de las DAls que sobrecarga el método base.
    /// </summary>
    internal class MetodoSobrecargado : IMetodo
    {
        private readonly MethodInfo methodInfo;
        private readonly IMetodo metodo;

        #region Propiedades

        public Type Resultado => this.metodo.Resultado;
        public DefinicionParametroMetodo[] Parametros => this.metodo.Parametros;

        #endregion

        #region Constructor

        public MetodoSobrecargado(MethodInfo p_info, Metodo p_metodo)
        {
            this.methodInfo = p_info;
            this.metodo = p_metodo;
        }

        #endregion

        #region Métodos implementados

        public MethodBuilder Generar(TypeBuilder p_tipo)
        {
            var result = this.metodo.Generar(p_tipo);
            // DefineMethodOverride binds the new body to the base or interface method even when
            // the names differ, so the two signatures must match.
            p_tipo.DefineMethodOverride(result, this.methodInfo);
            return result;
        }

        #endregion
    }
}
