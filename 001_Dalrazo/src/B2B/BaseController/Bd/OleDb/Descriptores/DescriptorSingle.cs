/*
 * Describes float columns. Values read back pass through Convert.ToSingle, values sent are wrapped
 * in ValorBoxing, and parameter setup is delegated to DescriptorTipoNumerico with DbType.Single.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorSingle : IDescriptorTipo
    {
        public Type Tipo => typeof(float);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return Expresion.Llamada("ToSingle", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Single);
        }

        /// <summary>
        /// Literals are the value's own text, with no quotes.
        /// </summary>
        public string FormatoLiteral => "{0}";
    }
}
