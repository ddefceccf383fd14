using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd
{
    /// <summary>
    ///     Describe un campo privado a un tipo
    /// </summary>
    internal class Campo
    {
        public FieldBuilder builder;
        private readonly Tipo tipo;
        private readonly Type tipoCampo;
        private readonly FieldAttributes atributos;

        /// <summary>
        ///     Crea un nuevo campo dentro de un tipo
        /// </summary>
        /// <param name="p_tipo">
        ///     Tipo al que pertenece este campo
        /// </param>
        /// <param name="p_nombre">
        ///     Nombre de este campo
        /// </param>
        /// <param name="p_tipoCampo">
        ///     Tipo del campo
        /// </param>
        /// <param name="p_atributos">
        ///     Atributos de este campo
        /// </param>
        public Campo(Tipo p_tipo, string p_nombre, Type p_tipoCampo, FieldAttributes p_atributos)
        {
            // The field is defined on the TypeBuilder right away, so it must be created before the
            // type is baked, and a duplicate name adds a second field.
            this.builder = p_tipo.builder.DefineField(p_nombre, p_tipoCampo, p_atributos);
            this.tipo = p_tipo;
            this.Nombre = p_nombre;
            this.tipoCampo = p_tipoCampo;
            this.atributos = p_atributos;
        }

        /// <summary>
        ///     Nombre de este campo
        /// </summary>
        public string Nombre { get; private set; }

        /// <summary>
        ///     Tipo del campo
        /// </summary>
        public Type Tipo
        {
            // Returns the declared field type. The property name Tipo is the same as the owning
            // class's type name, not the owning type.
            get
            {
                return tipoCampo;
            }
        }
    }
}
