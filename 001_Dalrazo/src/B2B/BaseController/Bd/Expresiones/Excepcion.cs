/*
 * Holds a value of the given type in an IL local. Inicializar must run first and stores whatever
 * is on top of the stack into a newly declared local; each later Obtener reloads that local.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal class Excepcion : IExpresion
  {
    #region Miembros de IExpresion

    public Type Tipo { get; private set; }

    #endregion

      LocalBuilder builder;

    public Excepcion(Type p_tipo)
    {
      Tipo = p_tipo;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      // Before Inicializar there is no local to load, so Obtener throws.
      if (builder == null)
      {
        throw new InvalidOperationException();
      }
      p_codigo.Emit(OpCodes.Ldloc, builder);
    }
    #endregion

    public void Inicializar(ILGenerator p_codigo)
    {
      // Inicializar may run only once per instance, and a second call throws instead of declaring
      // another local.
      if (builder != null)
      {
        throw new InvalidOperationException();
      }
      builder = p_codigo.DeclareLocal(Tipo);
      p_codigo.Emit(OpCodes.Stloc, builder);
    }
  }
}
