/*
 * Describes string columns. Parameters get DbType.String, plus a Size when the member carries a
 * SizeAttribute. Values read back go through ValorBdAString, values sent go through
 * ValorStringABd, and literals are wrapped in single quotes.
 */
namespace Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores
{

    using System;
    using System.Data;

    using Dalrazo.B2B.BaseController.Bd.Expresiones;

    using Dalrazo.B2B.BaseController.Bd.Sentencias;

    using Dalrazo.TiposDocumentos;

    internal class DescriptorString : IDescriptorTipo
    {
        public Type Tipo => typeof(string);

        /// <summary>
        /// For a value abc the literal becomes 'abc'.
        /// </summary>
        public string FormatoLiteral => "'{0}'";

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            var sentencia =
                Sentencia.Asignacion(
                    Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)),
                    Expresion.Entero((int)System.Data.DbType.String));
            var longitudAtributo = p_decorable.ObtenerAtributo<SizeAttribute>();
            if (longitudAtributo != null)
            {
                // Size is declared on IDbDataParameter, not IDataParameter, so it is resolved on
                // that interface. Luego chains it after the DbType assignment; for example, a
                // SizeAttribute with StringLength 50 adds Size = 50. Without the attribute, only
                // DbType is set.
                sentencia =
                    Sentencia.Luego(
                        sentencia,
                        Sentencia.Asignacion(
                            Expresion.Propiedad(p_parametroBd, "Size", typeof(IDbDataParameter)),
                            Expresion.Entero(longitudAtributo.StringLength)));
            }

            return sentencia;
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return new ValorBdAString(p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorStringABd(p_valor);
        }
    }
}
