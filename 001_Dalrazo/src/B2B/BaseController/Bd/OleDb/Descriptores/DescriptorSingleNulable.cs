/*
 * Describes nullable float columns. Parameter setup is the same as for plain float (DbType.Single
 * through DescriptorTipoNumerico), while reading and writing go through DescriptorNulable<float>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorSingleNulable : IDescriptorTipo
    {
        public Type Tipo => typeof(float);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Passing a single object parameter type to GetMethod selects the
            // Convert.ToSingle(object) overload, which is handed on to
            // DescriptorNulable<float>.Convertir.
            return DescriptorNulable<float>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToSingle", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<float>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Single);
        }

        public string FormatoLiteral => "{0}";
    }
}
