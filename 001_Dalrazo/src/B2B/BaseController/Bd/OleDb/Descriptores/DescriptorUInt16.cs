/*
 * Describes ushort columns. Values read back pass through Convert.ToUInt16, values sent are
 * wrapped in ValorBoxing, and parameter setup is delegated to DescriptorTipoNumerico with
 * DbType.UInt16.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorUInt16 : IDescriptorTipo
    {
        public Type Tipo => typeof(ushort);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Builds a call expression on the database value; no conversion happens here.
            return Expresion.Llamada("ToUInt16", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.UInt16);
        }

        public string FormatoLiteral => "{0}";
    }
}
