/*
 * Describes plain bool columns for the generated data-access code. The parameter gets
 * DbType.Boolean, values read back pass through Convert.ToBoolean, and values sent are wrapped in
 * ValorBoxing.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    internal class DescriptorBoolean : IDescriptorTipo
    {
        public Type Tipo => typeof(bool);

        /// <summary>
        /// The literal is the value's own text, with no quotes.
        /// </summary>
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
            // Builds a call expression on the database value; nothing is converted at this point.
            return Expresion.Llamada("ToBoolean", typeof(Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }
    }
}
