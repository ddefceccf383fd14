/*
 * Describes nullable double columns. Parameter setup is the same as for plain double, while
 * reading and writing go through DescriptorNulable<double>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorDoubleNulable : IDescriptorTipo
    {
        public Type Tipo => typeof(double);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return DescriptorNulable<double>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToDouble", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<double>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Double);
        }

        public string FormatoLiteral => "{0}";
    }
}
