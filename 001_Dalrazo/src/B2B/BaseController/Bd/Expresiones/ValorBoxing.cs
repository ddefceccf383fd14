/*
 * Boxes the value of an inner expression: the inner value is emitted, then boxed using the inner
 * expression's Tipo, which gives an object.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class ValorBoxing : IExpresion
  {
      readonly IExpresion enlace;
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return typeof(object); }
    }

    #endregion

    public ValorBoxing(IExpresion p_enlace)
    {
      enlace = p_enlace;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      enlace.Obtener(p_codigo);
      // When Tipo is a reference type, box leaves the reference unchanged.
      p_codigo.Emit(OpCodes.Box, enlace.Tipo);
    }
    #endregion
  }
}
