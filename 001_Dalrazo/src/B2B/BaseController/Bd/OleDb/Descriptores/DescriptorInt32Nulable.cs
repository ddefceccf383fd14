/*
 * Describes nullable int columns. Parameter setup is the same as for plain int (DbType.Int32
 * through DescriptorTipoNumerico), while reading and writing go through DescriptorNulable<int>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorInt32Nulable : IDescriptorTipo
    {
        public Type Tipo => typeof(int);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Passing a single object parameter type to GetMethod selects the
            // Convert.ToInt32(object) overload, which is handed on to
            // DescriptorNulable<int>.Convertir.
            return DescriptorNulable<int>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToInt32", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<int>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Int32);
        }

        public string FormatoLiteral => "{0}";
    }
}
