/*
 * Emits a method call: the optional target expression is pushed first, then each argument in
 * order, then call or callvirt on the MethodInfo fixed at construction. Tipo is the method's
 * return type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class ValorLlamada : IExpresion
  {
      readonly IExpresion enlace;
      readonly IExpresion[] parametros;
      readonly MethodInfo metodo;
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return metodo.ReturnType; }
    }

    #endregion

    public ValorLlamada(IExpresion p_enlace, IExpresion[] p_parametros, MethodInfo p_metodo)
    {
      // Arguments and method are checked when the node is built, so emission cannot fail on them
      // later. An empty argument array is allowed, but a null one is not.
      if (p_parametros == null)
      {
        throw new ArgumentNullException("p_parametros");
      }

      if (p_metodo == null)
      {
        throw new ArgumentNullException("p_metodo");
      }

      enlace = p_enlace;
      parametros = p_parametros;
      metodo = p_metodo;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      if (p_codigo == null)
      {
        throw new ArgumentNullException("p_codigo");
      }

      //obtenemos el enlace del objeto a llamar
      if (enlace != null)
      {
        enlace.Obtener(p_codigo);
      }

      foreach (IExpresion param in parametros)
      {
        param.Obtener(p_codigo);
      }

      // Virtual methods, including interface methods, use callvirt so the call is dispatched at
      // run time. Other methods use call, which also suits static methods that have no target.
      if (metodo.IsVirtual)
      {
        p_codigo.Emit(OpCodes.Callvirt, metodo);
        return;
      }
      p_codigo.Emit(OpCodes.Call, metodo);
    }
    #endregion
  }
}
