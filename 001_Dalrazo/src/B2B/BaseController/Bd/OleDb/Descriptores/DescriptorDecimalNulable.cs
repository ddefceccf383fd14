/*
 * Describes nullable decimal columns. Parameter setup matches the plain decimal descriptor,
 * passing DbType.Double to DescriptorTipoNumerico, while reading and writing go through
 * DescriptorNulable<decimal>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorDecimalNulable : IDescriptorTipo
    {
        public Type Tipo => typeof(decimal);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Reflection picks the Convert.ToDecimal(object) overload, which is passed with the
            // database value to DescriptorNulable<decimal>.Convertir.
            return DescriptorNulable<decimal>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToDecimal", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<decimal>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Double);
        }

        public string FormatoLiteral => "{0}";
    }
}
