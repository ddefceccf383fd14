/*
 * Defines a dynamic module inside an Ensamblado and keeps the Tipo objects created in it.
 * DefinirTipo registers each type, and Generar creates them in order of definition.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    //Nucleo de los modulos que generan las bases
    internal class Modulo
    {

        public ModuleBuilder builder;
        private readonly Ensamblado ensamblado;
        private readonly string nombre;
        private readonly List<Tipo> tipos;

        #region Constructor

        public Modulo(Ensamblado p_ensamblado, string p_nombreFichero, string p_nombre)
        {
            // With no file name the module is defined only in memory. With a file name it is
            // defined for saving to that file, with symbol information enabled (true).
            if (string.IsNullOrEmpty(p_nombreFichero))
                builder = p_ensamblado.builder.DefineDynamicModule(p_nombre);
            else
                builder = p_ensamblado.builder.DefineDynamicModule(p_nombre, p_nombreFichero, true);
            this.ensamblado = p_ensamblado;
            this.nombre = p_nombre;
            this.tipos = new List<Tipo>();
        }

        #endregion

        #region Metodos publicos

        public Tipo DefinirTipo(string p_nombre, TypeAttributes p_atributos, Type p_padre, Type[] p_interfaces,
            System.Action<Type> p_callback)
        {
            var result = new Tipo(this, p_nombre, p_atributos, p_padre, p_interfaces, p_callback);
            tipos.Add(result);
            return result;
        }

        public void Generar()
        {
            // The indexed loop walks the list in insertion order, so a type defined earlier is
            // created before a later one.
            for (var index = 0; index < this.tipos.Count(); index++)
                this.tipos[index].Generar();
        }

        #endregion
    }
}
