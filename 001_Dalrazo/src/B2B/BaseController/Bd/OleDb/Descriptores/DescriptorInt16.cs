/*
 * Describes short columns. Values read back pass through Convert.ToInt16, values sent are wrapped
 * in ValorBoxing, and parameter setup is delegated to DescriptorTipoNumerico with DbType.Int16.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorInt16 : IDescriptorTipo
    {
        public Type Tipo => typeof(short);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Builds a call expression on the database value; no conversion happens here.
            return Expresion.Llamada("ToInt16", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Int16);
        }

        public string FormatoLiteral => "{0}";
    }
}
