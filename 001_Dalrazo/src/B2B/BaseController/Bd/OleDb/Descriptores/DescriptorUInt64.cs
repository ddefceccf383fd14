/*
 * Describes UInt64 values for the OleDb layer in two forms, plain and nullable. Both report Tipo
 * as UInt64, write literals as the bare number, and set up parameters as DbType.UInt64 through
 * DescriptorTipoNumerico. They differ in conversion: the plain one calls Convert.ToUInt64 on the
 * database value and boxes the .NET value, while the nullable one delegates both directions to
 * DescriptorNulable<UInt64>.
 */
using System;
using System.Data;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;

namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{
  class DescriptorUInt64 : IDescriptorTipo
  {
    #region Miembros de IDescriptorTipo

    public Type Tipo
    {
      get { return typeof (UInt64); }
    }

    public IExpresion ComoValorNet(IExpresion p_valorBd)
    {
      // The Convert.ToUInt64 overload is chosen from p_valorBd's Tipo, so an Object-typed database
      // value selects Convert.ToUInt64(Object).
      return Expresion.Llamada("ToUInt64", typeof (System.Convert), p_valorBd);
    }

    public IExpresion ComoValorBd(IDireccionable p_valor)
    {
      return new ValorBoxing(p_valor);
    }

    public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
    {
      return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.UInt64);
    }

    #endregion

    #region Miembros de DescriptorTipoBase

    public String FormatoLiteral
    {
      // The format has no quotes, so the value 42 is written as 42.
      get { return "{0}"; }
    }

    #endregion
  }
  class DescriptorUInt64Nulable : IDescriptorTipo
  {
    #region Miembros de IDescriptorTipo

    public Type Tipo
    {
      get { return typeof (UInt64); }
    }

    public IExpresion ComoValorNet(IExpresion p_valorBd)
    {
      // Here the method is looked up by its Object signature directly, instead of by the
      // argument's Tipo.
      return DescriptorNulable<UInt64>.Convertir(p_valorBd, typeof (System.Convert).GetMethod("ToUInt64", new[] { typeof (Object) }));
    }

    public IExpresion ComoValorBd(IDireccionable p_valor)
    {
      return DescriptorNulable<UInt64>.ConvertirBd(p_valor);
    }

    public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
    {
      return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.UInt64);
    }

    #endregion

    #region Miembros de DescriptorTipoBase

    public String FormatoLiteral
    {
      get { return "{0}"; }
    }

    #endregion
  }
}
