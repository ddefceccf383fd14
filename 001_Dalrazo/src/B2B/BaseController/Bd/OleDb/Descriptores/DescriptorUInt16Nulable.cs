/*
 * Describes nullable ushort columns. Parameter setup is the same as for plain ushort
 * (DbType.UInt16 through DescriptorTipoNumerico), while reading and writing go through
 * DescriptorNulable<ushort>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorUInt16Nulable : IDescriptorTipo
    {
        public Type Tipo => typeof(ushort);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Passing a single object parameter type to GetMethod selects the
            // Convert.ToUInt16(object) overload, which is handed on to
            // DescriptorNulable<ushort>.Convertir.
            return DescriptorNulable<ushort>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToUInt16", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<ushort>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.UInt16);
        }

        public string FormatoLiteral => "{0}";
    }
}
