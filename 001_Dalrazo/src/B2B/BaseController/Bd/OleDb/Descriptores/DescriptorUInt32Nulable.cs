/*
 * Describes nullable uint columns. Parameter setup is the same as for plain uint (DbType.UInt32
 * through DescriptorTipoNumerico), while reading and writing go through DescriptorNulable<uint>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorUInt32Nulable : IDescriptorTipo
    {
        public Type Tipo => typeof(uint);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Passing a single object parameter type to GetMethod selects the
            // Convert.ToUInt32(object) overload, which is handed on to
            // DescriptorNulable<uint>.Convertir.
            return DescriptorNulable<uint>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToUInt32", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<uint>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.UInt32);
        }

        public string FormatoLiteral => "{0}";
    }
}
