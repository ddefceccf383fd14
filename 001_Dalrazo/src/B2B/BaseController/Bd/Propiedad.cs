/*
 * Emits a property whose only accessor is a getter supplied as an IMetodo. The property takes its
 * type and index parameters from that getter. The getter is then generated and bound as the get
 * method.
 */
#region

using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    //Propiedad de las Dals
    internal class Propiedad
    {
        private readonly PropertyAttributes atributos;
        private readonly IMetodo metodoGet;
        private readonly string nombre;

        #region Constructor de la clase

        public Propiedad(string p_nombre, PropertyAttributes p_atributos, IMetodo p_metodoGet)
        {
            this.nombre = p_nombre;
            this.atributos = p_atributos;
            this.metodoGet = p_metodoGet;
        }

        #endregion

        #region Métodos públicos

        public void Generar(TypeBuilder p_tipo)
        {
            // The getter's parameters become the property's index parameters; an empty list gives
            // a plain, non-indexed property.
            var tipos = this.metodoGet.Parametros.Select(p_parametro => p_parametro.Tipo).ToArray();
            var builder = p_tipo.DefineProperty(this.nombre, this.atributos, this.metodoGet.Resultado, tipos);
            var metodo = this.metodoGet.Generar(p_tipo);
            builder.SetGetMethod(metodo);
        }

        #endregion
    }
}
