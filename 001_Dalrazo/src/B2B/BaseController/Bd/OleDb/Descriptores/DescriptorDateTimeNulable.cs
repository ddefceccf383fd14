/*
 * Describes nullable DateTime columns with the same DbType and to_date literal as the plain
 * DateTime descriptor. Values are read and written through DescriptorNulable<DateTime> instead.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorDateTimeNulable : IDescriptorTipo
    {
        public Type Tipo => typeof(DateTime);

        public string FormatoLiteral => "to_date('{0:dd/MM/yyyy HH:mm:ss}', 'dd/mm/yyyy hh24:mi:ss')";

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return
                Sentencia.Asignacion(
                    Expresion.Propiedad(p_parametroBd, "DbType", typeof(System.Data.IDataParameter)),
                    Expresion.Entero((int)System.Data.DbType.DateTime));
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // The object overload of Convert.ToDateTime is looked up by reflection and passed,
            // with the database value, to DescriptorNulable<DateTime>.Convertir.
            return DescriptorNulable<DateTime>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToDateTime", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<DateTime>.ConvertirBd(p_valor);
        }
    }
}
