/*
 * Describes decimal columns. Values read back pass through Convert.ToDecimal and values sent are
 * wrapped in ValorBoxing. Parameter setup is delegated to DescriptorTipoNumerico with
 * DbType.Double.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorDecimal : IDescriptorTipo
    {
        public Type Tipo => typeof(decimal);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Builds a call expression on the database value; no conversion happens here.
            return Expresion.Llamada("ToDecimal", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Double);
        }

        public string FormatoLiteral => "{0}";
    }
}
