/*
 * Collects constructors, properties and methods for one TypeBuilder defined in a module, then
 * emits them and creates the runtime type. Generar emits constructors, then properties with their
 * getters, then methods, and finally passes the created Type to the callback when one was given.
 * Insertar and DefinirCampo calls must come before Generar.
 */
#region

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    internal class Tipo
    {
        private readonly Action<Type> callback;
        private readonly List<Campo> campos;
        private readonly List<Constructor> constructores;
        private readonly Type[] interfaces;
        private readonly List<IMetodo> metodos;
        private readonly string nombre;
        private readonly List<Propiedad> propiedades;
        public TypeBuilder builder;
        private readonly Modulo modulo;
        private readonly TypeAttributes atributos;
        private readonly Type padre;

        #region Constructor

        public Tipo(Modulo p_modulo, string p_nombre, TypeAttributes p_atributos, Type p_padre, Type[] p_interfaces,
            Action<Type> p_callback)
        {
            // The TypeBuilder exists from construction, so nodes such as Campo, which receive this
            // Tipo, can use it before Generar runs.
            this.builder = p_modulo.builder.DefineType(p_nombre, p_atributos, p_padre, p_interfaces);
            this.modulo = p_modulo;
            this.nombre = p_nombre;
            this.atributos = p_atributos;
            this.padre = p_padre;
            this.interfaces = p_interfaces;
            this.campos = new List<Campo>();
            this.constructores = new List<Constructor>();
            this.propiedades = new List<Propiedad>();
            this.metodos = new List<IMetodo>();
            this.callback = p_callback;
        }

        #endregion

        #region Metodos publicos

        public Campo DefinirCampo(string p_nombre, Type p_tipoCampo, FieldAttributes p_atributos)
        {
            var result = new Campo(this, p_nombre, p_tipoCampo, p_atributos);
            campos.Add(result);
            return result;
        }

        public void Generar()
        {
            foreach (var constructor in constructores)
            {
                constructor.Generar(builder);
            }

            foreach (var propiedad in propiedades)
            {
                propiedad.Generar(builder);
            }

            foreach (var metodo in metodos)
            {
                metodo.Generar(builder);
            }

            // CreateType finishes the type after all members are emitted; when a callback is
            // present, it receives the finished Type.
            if (this.callback == null)
            {
                builder.CreateType();
                return;
            }
            this.callback(builder.CreateType());
        }

        public void Insertar(Constructor p_constructor) { constructores.Add(p_constructor); }

        public void Insertar(Propiedad p_propiedad) { propiedades.Add(p_propiedad); }

        public void Insertar(IEnumerable<Propiedad> p_propiedades) { propiedades.AddRange(p_propiedades); }

        public void Insertar(IMetodo p_metodo) { metodos.Add(p_metodo); }

        #endregion
    }
}
