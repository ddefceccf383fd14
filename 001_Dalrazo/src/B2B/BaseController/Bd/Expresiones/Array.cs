/*
 * Builds IL that creates a T[] with one slot per element expression and fills the slots in order.
 * Each element expression emits its own value between the array reference and its index, and the
 * finished array is left on the stack.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class Array<T> : IExpresion
  {
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return typeof(T[]); }
    }

    #endregion

      readonly IExpresion[] valores;

    public Array(params IExpresion[] p_valores)
    {
      valores = p_valores;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
          // The length is the number of element expressions: three values push 3 and newarr
          // creates a T[3], while no values give a zero-length array.
          p_codigo.Emit(OpCodes.Ldc_I4, valores.Length);
          p_codigo.Emit(OpCodes.Newarr, typeof(T));

          // The array is kept in a new local so it can be reloaded before each stelem, which
          // consumes array, index and value.
          LocalBuilder array = p_codigo.DeclareLocal(typeof(T[]));
          p_codigo.Emit(OpCodes.Stloc, array);
          int indice = 0;
          foreach (IExpresion valor in valores)
          {
              p_codigo.Emit(OpCodes.Ldloc, array);
              p_codigo.Emit(OpCodes.Ldc_I4, indice++);
              valor.Obtener(p_codigo);
              p_codigo.Emit(OpCodes.Stelem, typeof(T));
          }
          p_codigo.Emit(OpCodes.Ldloc, array);
    }
    #endregion
  }
}
