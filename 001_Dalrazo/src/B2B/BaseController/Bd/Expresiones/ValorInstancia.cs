/*
 * Emits object creation from argument expressions: each argument is emitted in order, then newobj
 * is issued. ValorInstanciaConstructor uses the builder of a Constructor and takes its result type
 * from it. ValorInstanciaTipo looks up a public constructor on a Type at emission time, using the
 * arguments' Tipo values.
 */
using System;
using System.Linq;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class ValorInstanciaConstructor : IExpresion
  {
      readonly IExpresion[] parametros;
      readonly Constructor constructor;
    #region Miembros de IExpresion

    public Type Tipo
    {
      get { return constructor.Resultado; }
    }

    #endregion

    public ValorInstanciaConstructor(IExpresion[] p_parametros, Constructor p_constructor)
    {
      parametros = p_parametros;
      constructor = p_constructor;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      // Arguments must be listed in the constructor's parameter order, because newobj takes them
      // from the stack in that order.
      foreach (IExpresion enlace in parametros)
      {
        enlace.Obtener(p_codigo);
      }
      p_codigo.Emit(OpCodes.Newobj, constructor.builder);
    }
    #endregion
  }
  internal class ValorInstanciaTipo : IExpresion
  {
      readonly IExpresion[] parametros;
    #region Miembros de IExpresion

    public Type Tipo { get; private set; }

    #endregion

    public ValorInstanciaTipo(IExpresion[] p_parametros, Type p_tipo)
    {
      parametros = p_parametros;
      Tipo = p_tipo;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      foreach (IExpresion enlace in parametros)
      {
        enlace.Obtener(p_codigo);
      }
      // The constructor is chosen by the arguments' Tipo values, the same way Expresion.Llamada
      // chooses methods.
      Func<IExpresion, Type> cast = (p_valor => p_valor.Tipo);
      Type[] tipos = parametros == null ? Type.EmptyTypes : parametros.Select(cast).ToArray();

      // If no public instance constructor accepts these types, info is null.
      System.Reflection.ConstructorInfo info = Tipo.GetConstructor(tipos);
      p_codigo.Emit(OpCodes.Newobj, info);
    }
    #endregion
  }
}
