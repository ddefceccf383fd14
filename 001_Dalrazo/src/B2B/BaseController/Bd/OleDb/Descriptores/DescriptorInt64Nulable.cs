/*
 * Describes nullable long columns. Parameter setup is the same as for plain long (DbType.Int64
 * through DescriptorTipoNumerico), while reading and writing go through DescriptorNulable<long>.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorInt64Nulable : IDescriptorTipo
    {
        public Type Tipo => typeof(long);

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Passing a single object parameter type to GetMethod selects the
            // Convert.ToInt64(object) overload, which is handed on to
            // DescriptorNulable<long>.Convertir.
            return DescriptorNulable<long>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToInt64", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<long>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.Int64);
        }

        public string FormatoLiteral => "{0}";
    }
}
