/*
 * Converts a database value expression into a .NET value at the IL level. ValorBdANullable<T>
 * yields Nullable<T>: DBNull.Value becomes an empty nullable, and any other value goes through the
 * supplied conversion method and is wrapped. ValorBdAString yields a string and maps DBNull, null
 * and empty strings to null. Both emit the wrapped expression more than once, so its IL runs once
 * per use.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class ValorBdANullable<T> : IExpresion where T : struct
  {
      readonly IExpresion valor;
      readonly MethodInfo metodoConversion;
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return typeof(Nullable<T>); }
    }

    #endregion

    public ValorBdANullable(IExpresion p_valor, MethodInfo p_metodoConversion)
    {
      valor = p_valor;
      metodoConversion = p_metodoConversion;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      valor.Obtener(p_codigo);
      Label conValor = p_codigo.DefineLabel();
      Label fin = p_codigo.DefineLabel();

      p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
      // Ceq against DBNull.Value compares references. It leaves 0 when the value is not DBNull,
      // and Brfalse then jumps to conValor.
      p_codigo.Emit(OpCodes.Ceq);
      p_codigo.Emit(OpCodes.Brfalse, conValor);

      LocalBuilder vacio = p_codigo.DeclareLocal(typeof(Nullable<T>));

      // Initobj on the new local's address produces default(Nullable<T>), which has HasValue
      // false.
      p_codigo.Emit(OpCodes.Ldloca, vacio);
      p_codigo.Emit(OpCodes.Initobj, typeof(Nullable<T>));

      p_codigo.Emit(OpCodes.Ldloc, vacio);
      p_codigo.Emit(OpCodes.Br, fin);
      p_codigo.MarkLabel(conValor);

      // The value is emitted again because the comparison consumed the first copy.
      // metodoConversion must accept that value and return T, as Convert.ToUInt64(Object) does for
      // UInt64.
      valor.Obtener(p_codigo);
      p_codigo.Emit(OpCodes.Call, metodoConversion);
      p_codigo.Emit(OpCodes.Newobj, typeof(Nullable<T>).GetConstructor(new[] { typeof(T) }));
      p_codigo.MarkLabel(fin);
    }
    #endregion
  }
  internal class ValorBdAString : IExpresion
  {
      readonly IExpresion valor;
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return typeof(String); }
    }

    #endregion
    
    public ValorBdAString(IExpresion p_valor)
    {
      valor = p_valor;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      Label nulo = p_codigo.DefineLabel();
      Label fin = p_codigo.DefineLabel();

      valor.Obtener(p_codigo);
      p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
      p_codigo.Emit(OpCodes.Ceq);
      p_codigo.Emit(OpCodes.Brtrue, nulo);

      valor.Obtener(p_codigo);
      // The value on the stack is passed as the String argument, so an empty string also maps to
      // null, just as DBNull does.
      p_codigo.Emit(OpCodes.Call, typeof(String).GetMethod("IsNullOrEmpty", new[] { typeof(String) }));
      p_codigo.Emit(OpCodes.Brtrue, nulo);

      valor.Obtener(p_codigo);
      p_codigo.Emit(OpCodes.Br, fin);

      p_codigo.MarkLabel(nulo);
      p_codigo.Emit(OpCodes.Ldnull);

      p_codigo.MarkLabel(fin);
    }
    #endregion
  }
}
