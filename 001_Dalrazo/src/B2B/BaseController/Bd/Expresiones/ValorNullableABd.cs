/*
 * Converts a Nullable<T> held at an addressable location into an object ready for the database. An
 * empty nullable becomes DBNull.Value, and a nullable with a value becomes the boxed T. Nulo is a
 * separate expression that only pushes null typed as Object.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class ValorNullableABd<T> : IExpresion
      where T : struct
  {
      readonly IDireccionable valor;

    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return typeof(Object); }
    }

    #endregion

    public ValorNullableABd(IDireccionable p_valor)
    {
      valor = p_valor;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      // The address is needed because the HasValue and Value getters are instance methods on a
      // struct and are called through a managed pointer.
      valor.ObtenerDireccion(p_codigo);

      Label conValor = p_codigo.DefineLabel();
      Label fin = p_codigo.DefineLabel();

      // Dup keeps a copy of the address for the Value getter. The no-value branch pops it before
      // pushing DBNull.Value, so both paths leave exactly one object.
      p_codigo.Emit(OpCodes.Dup);
      p_codigo.Emit(OpCodes.Call, typeof(Nullable<T>).GetProperty("HasValue").GetGetMethod());
      p_codigo.Emit(OpCodes.Brtrue_S, conValor);

      p_codigo.Emit(OpCodes.Pop);
      p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
      p_codigo.Emit(OpCodes.Br_S, fin);

      p_codigo.MarkLabel(conValor);
      p_codigo.Emit(OpCodes.Call, typeof(Nullable<T>).GetProperty("Value").GetGetMethod());
      // For example, a nullable holding 5 yields the boxed T 5.
      p_codigo.Emit(OpCodes.Box, typeof(T));

      p_codigo.MarkLabel(fin);
    }
    #endregion
  }
  internal class Nulo : IExpresion
  {
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return typeof(Object); }
    }

    #endregion

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      p_codigo.Emit(OpCodes.Ldnull);
    }
    #endregion
  }
}
