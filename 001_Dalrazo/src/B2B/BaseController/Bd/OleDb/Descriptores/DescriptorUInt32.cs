/*
 * Describes uint columns. Values read back pass through Convert.ToUInt32, values sent are wrapped
 * in ValorBoxing, and parameter setup is delegated to DescriptorTipoNumerico with DbType.UInt32.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorUInt32 : IDescriptorTipo
    {
        public Type Tipo => typeof(uint);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return Expresion.Llamada("ToUInt32", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.UInt32);
        }

        /// <summary>
        /// Literals are the value's own text, with no quotes.
        /// </summary>
        public string FormatoLiteral => "{0}";
    }
}
