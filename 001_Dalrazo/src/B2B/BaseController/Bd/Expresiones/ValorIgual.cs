/*
 * Compares two expressions with ceq, leaving the Int32 1 when they are equal and 0 otherwise. The
 * first operand is emitted before the second.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class ValorIgual : IExpresion
  {
      readonly IExpresion primero, segundo;
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return typeof(Int32); }
    }

    #endregion

    public ValorIgual(IExpresion p_primero, IExpresion p_segundo)
    {
      primero = p_primero;
      segundo = p_segundo;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      primero.Obtener(p_codigo);
      segundo.Obtener(p_codigo);
      // For object references ceq compares identity, not Equals.
      p_codigo.Emit(OpCodes.Ceq);
    }
    #endregion
  }
}
