using System.Data;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;
using Dalrazo.TiposDocumentos;

namespace Dalrazo.B2B.BaseController.Bd
{
    /// <summary>
    ///     Contiene los métodos de inicialización de los tipos numéricos
    /// </summary>
    internal class DescriptorTipoNumerico
    {
        /// <summary>
        ///     Devuelve la expresión que convierte al objeto parametrización base de ADO.Net en una
        ///     configuración del tipo indicado
        /// </summary>
        /// <param name="p_parametroBd">
        ///     Expresión que apunta al parámetro de la base de datos
        /// </param>
        /// <param name="p_decorable">
        ///     Atributos que contiene la propiedad a inicializar
        /// </param>
        /// <param name="p_dbType">
        ///     Tipo DbType del tipo que genera
        /// </param>
        /// <returns>
        ///     Sentencia que inicializa un parámetro de la BD
        /// </returns>
        public static ISentencia InicializacionParametroBd(
            Variable p_parametroBd,
            IDecorable p_decorable,
            DbType p_dbType)
        {
            // The DbType is emitted as an integer constant assigned through IDataParameter.DbType,
            // so the enum value is fixed when the code is generated.
            var resultado = Sentencia.Asignacion(
                Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)),
                Expresion.Entero((int)p_dbType));
            // Precision and Scale are set only when the member carries a SizeAttribute; otherwise
            // the provider defaults stay in place.
            var tamaño = p_decorable.ObtenerAtributo<SizeAttribute>();
            if (tamaño != null)
            {
                // The statements are chained in order: DbType, then Precision, then Scale.
                // Precision and Scale are reached through IDbDataParameter, which the parameter
                // variable must support at run time.
                resultado = Sentencia.Luego(
                    Sentencia.Luego(
                        resultado,
                        Sentencia.Asignacion(
                            Expresion.Propiedad(
                                p_parametroBd,
                                "Precision",
                                typeof(IDbDataParameter)),
                            Expresion.Entero(tamaño.NumericPrecision))),
                    Sentencia.Asignacion(
                        Expresion.Propiedad(p_parametroBd, "Scale", typeof(IDbDataParameter)),
                        Expresion.Entero(tamaño.NumericScale)));
            }
            return resultado;
        }
    }
}
