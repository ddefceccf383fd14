using System.Linq;
using System.Reflection;

namespace Dalrazo.B2B.BaseController.Bd
{
    /// <summary>
    ///     Describe un objeto que se puede decorar con atributos
    /// </summary>
    internal class FachadaICustomAttributeProvider : IDecorable
    {
        private readonly ICustomAttributeProvider atributos;

        /// <summary>
        ///     Crea una nueva fachada que respeta a la interfaz de <see cref="IDecorable" /> para
        ///     cualquier objeto que implemente la interfaz <see cref="ICustomAttributeProvider" />
        /// </summary>
        /// <param name="p_atributos">
        ///     Objeto al que accede esta fachada
        /// </param>
        public FachadaICustomAttributeProvider(ICustomAttributeProvider p_atributos)
        {
            // Any null check is left to the caller. A null provider fails on the first attribute
            // lookup.
            this.atributos = p_atributos;
        }

        /// <summary>
        ///     Obtiene el atributo del tipo indicado aplicado a este objeto
        /// </summary>
        /// <typeparam name="T">
        ///     Tipo del atributo que se busca
        /// </typeparam>
        /// <returns>
        ///     El atributo del tipo indicado aplicado a este objeto o <c>null</c> si no
        ///     hay ninguno
        /// </returns>
        public T ObtenerAtributo<T>()
        {
            // Inherited attributes are ignored. SingleOrDefault throws if the attribute appears
            // more than once, and the cast assumes T is the attribute type itself.
            return (T)this.atributos.GetCustomAttributes(typeof(T), false).SingleOrDefault();
        }
    }
}
