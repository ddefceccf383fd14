/*
 * Describes nullable short columns. Parameter setup is the same as for plain short (DbType.Int16
 * through DescriptorTipoNumerico), while reading and writing go through DescriptorNulable<short>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorInt16Nulable : IDescriptorTipo
    {
        public Type Tipo => typeof(short);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Passing a single object parameter type to GetMethod selects the
            // Convert.ToInt16(object) overload, which is handed on to
            // DescriptorNulable<short>.Convertir.
            return DescriptorNulable<short>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToInt16", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<short>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Int16);
        }

        public string FormatoLiteral => "{0}";
    }
}
