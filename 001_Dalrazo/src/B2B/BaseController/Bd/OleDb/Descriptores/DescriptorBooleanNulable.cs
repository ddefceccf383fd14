/*
 * Describes nullable bool columns. Parameter setup is the same as for plain bool, but reading and
 * writing go through DescriptorNulable<bool> instead of direct Convert calls and ValorBoxing.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorBooleanNulable : IDescriptorTipo
    {
        public Type Tipo => typeof(bool);

        public string FormatoLiteral => "{0}";

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return
                Sentencia.Asignacion(
                    Expresion.Propiedad(p_parametroBd, "DbType", typeof(System.Data.IDataParameter)),
                    Expresion.Entero((int)System.Data.DbType.Boolean));
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // GetMethod with a single object argument type selects the Convert.ToBoolean(object)
            // overload, which is handed with the database value to
            // DescriptorNulable<bool>.Convertir.
            return DescriptorNulable<bool>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToBoolean", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<bool>.ConvertirBd(p_valor);
        }
    }
}
