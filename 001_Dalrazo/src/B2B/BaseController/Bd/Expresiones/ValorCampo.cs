using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  /// <summary>
  /// Reads, writes and takes the address of a field of the object given by enlace.
  /// </summary>
  internal class ValorCampo : IExpresion, IAsignable, IDireccionable
  {
      readonly IDireccionable enlace;
      readonly Campo campo;

    #region Miembros de IExpresion

    public Type Tipo { get; private set; }

    #endregion

    public ValorCampo(IDireccionable p_enlace, Campo p_campo, Type p_tipo)
    {
      enlace = p_enlace;
      campo = p_campo;
      Tipo = p_tipo;
    }

    #region Miembros de IExpresion
    public void Obtener(ILGenerator p_codigo)
    {
      // Ldfld accepts either an address or an object reference, so the link's address is loaded.
      enlace.ObtenerDireccion(p_codigo);
      p_codigo.Emit(OpCodes.Ldfld, campo.builder);

    }
    #endregion

    #region Miembros de IAsignable

    public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
    {
      // The target must be on the stack before the value, which is the order Stfld requires.
      enlace.ObtenerDireccion(p_codigo);
      p_valor.Obtener(p_codigo);
      p_codigo.Emit(OpCodes.Stfld, campo.builder);
    }

    #endregion

    #region Miembros de IDireccionable

    public void ObtenerDireccion(ILGenerator p_codigo)
    {
      // The link's address is loaded and then the field address is taken from it, so fields can be
      // addressed through nested links, as in Obtener and Establecer.
      enlace.ObtenerDireccion(p_codigo);
      p_codigo.Emit(OpCodes.Ldflda, campo.builder);
    }
    #endregion
  }
}
