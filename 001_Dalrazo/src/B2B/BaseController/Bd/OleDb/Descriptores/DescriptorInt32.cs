/*
 * Describes int columns. Values read back pass through Convert.ToInt32, values sent are wrapped in
 * ValorBoxing, and parameter setup is delegated to DescriptorTipoNumerico with DbType.Int32.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorInt32 : IDescriptorTipo
    {
        public Type Tipo => typeof(int);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return Expresion.Llamada("ToInt32", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Int32);
        }

        /// <summary>
        /// Literals are the value's own text, with no quotes.
        /// </summary>
        public string FormatoLiteral => "{0}";
    }
}
