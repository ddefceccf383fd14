using System;
using System.Data;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores;
using Dalrazo.B2B.BaseController.Bd.Sentencias;
using Dalrazo.TiposDocumentos;

namespace Dalrazo.B2B.BaseController.Bd.Msdaora.Descriptores
{
  /// <summary>
  /// Descriptor del tipo string para el proveedor MSDAORA.
  /// </summary>
  internal class DescriptorMsdaoraString : IDescriptorTipo
  {
      #region Miembros de IDescriptorTipo

      /// <summary>
      /// Tipo que describe este descriptor.
      /// </summary>
      public Type Tipo
      {
          get { return typeof(String); }
      }

    /// <summary>
    /// Formato con el que obtener el literal sql del tipo.
    /// </summary>
      public String FormatoLiteral
      {
          // The value is wrapped in single quotes without escaping. For example, abc gives 'abc'.
          get { return "'{0}'"; }
      }

    /// <summary>
    /// Obtiene la sentencia que inicializa el parámetro.
    /// </summary>
    /// <param name="p_parametroBd">Parámetro a inicializar.</param>
    /// <param name="p_decorable">Decorable del parámetro.</param>
    /// <returns>Sentencia compuesta para la inicializar el parámetro.</returns>
    public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
      {
          // The DbType is assigned as its integer value through IDataParameter.
          ISentencia est = Sentencia.Asignacion(
              p_parametroBd.Propiedad("DbType", typeof(IDataParameter))
              , Expresion.Entero((int)DbType.Object));

          // Size is set only when the member carries a SizeAttribute. Otherwise the provider
          // decides the size.
          SizeAttribute atributoTamagno = p_decorable.ObtenerAtributo<SizeAttribute>();

          if (atributoTamagno != null)
          {
              // Luego chains the Size assignment after the DbType assignment, so the two
              // statements run in that order.
              est = est.Luego(Sentencia.Asignacion(p_parametroBd.Propiedad("Size", typeof(IDbDataParameter))
                  , Expresion.Entero(atributoTamagno.StringLength)));
          }
          return est;
      }

      /// <summary>
      /// Transforma un valor en otro usando el descriptor.
      /// </summary>
      /// <param name="p_valorBd">Valor obtenido de base de datos.</param>
      /// <returns>Expresión del tipo nulable equivalente.</returns>
      public IExpresion ComoValorNet(IExpresion p_valorBd)
      {
          // DBNull and empty strings both come back as null, so callers never receive an empty
          // string from this provider.
          return new ValorBdAString(p_valorBd);
      }

      /// <summary>
      /// Deserializa un valor .net o el dbnull.
      /// </summary>
      /// <param name="p_valor">Expresión que describe el valor a usar.</param>
      /// <returns>Valor deserializado que se puede usar en la bd</returns>
      public IExpresion ComoValorBd(IDireccionable p_valor)
      {
          return new ValorStringABd(p_valor);
      }

      #endregion
  }

}
