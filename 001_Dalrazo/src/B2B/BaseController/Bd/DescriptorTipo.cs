using System.Reflection;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;

namespace Dalrazo.B2B.BaseController.Bd
{
	/// <summary>
	///     Proporciona unos métodos de extensión que simplifican el trabajo con los descriptores
	/// </summary>
	/// <remarks>
	///     Por ahora sólo contiene métodos de extensión para invocar de forma más cómoda los
	///     métodos del descriptor que reciben un <see cref="IDecorable" />.
	/// </remarks>
	internal static class DescriptorTipo {
		/// <summary>
		///     Devuelve la expresión que convierte al objeto parametrización base de ADO.Net en una
		///     configuración del tipo indicado
		/// </summary>
		/// <param name="p_descriptor">
		///     Descriptor que contiene las operaciones que se harán sobre el parámetro
		/// </param>
		/// <param name="p_parametroBd">
		///     Expresión que apunta al parámetro de la base de datos
		/// </param>
		/// <param name="p_atributos">
		///     Atributos que contiene la propiedad a inicializar
		/// </param>
		/// <returns>
		///     Sentencia que inicializa un parámetro de la BD
		/// </returns>
		public static ISentencia InicializacionParametroBd( this IDescriptorTipo p_descriptor,  Variable p_parametroBd,  ICustomAttributeProvider p_atributos) {
			// Wraps the reflection attribute provider so that descriptors see only IDecorable and
			// do not depend on reflection types.
			var atributos = new FachadaICustomAttributeProvider(p_atributos);
			return p_descriptor.InicializacionParametroBd(p_parametroBd, atributos);
		}
	}
}
