/*
 * Describes DateTime columns. Parameters get DbType.DateTime, values read back pass through
 * Convert.ToDateTime, and values sent are wrapped in ValorBoxing. Literals are rendered through a
 * to_date call.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorDateTime : IDescriptorTipo
    {
        public Type Tipo => typeof(DateTime);

        /// <summary>
        /// The .NET pattern and the to_date mask both give day/month/year and then 24-hour time, so
        /// the text written here is the text to_date parses back.
        /// </summary>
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
            return Expresion.Llamada("ToDateTime", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }
    }
}
