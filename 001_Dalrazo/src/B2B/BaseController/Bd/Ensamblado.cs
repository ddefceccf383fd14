#region

using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Threading;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    //Objeto del ensamblado.
    internal class Ensamblado
    {
        private readonly AssemblyBuilderAccess acceso;
        private readonly string nombre;
        private readonly string nombreFichero;
        private readonly List<Modulo> modulos;
        public AssemblyBuilder builder;

        #region Constructor

        public Ensamblado(string p_nombre, AssemblyBuilderAccess p_acceso)
        {
            var dominio = Thread.GetDomain();
            var nombreEnsamblado = new System.Reflection.AssemblyName();
            nombreEnsamblado.Name = p_nombre;
            nombreEnsamblado.Version = new Version(1, 0, 0, 0);
            // The access mode passed in decides what can be done with the dynamic assembly, such
            // as only running it or also saving it.
            this.builder = dominio.DefineDynamicAssembly(nombreEnsamblado, p_acceso);
            this.nombre = p_nombre;
            this.acceso = p_acceso;
            this.modulos = new List<Modulo>();
        }

        #endregion

        #region Métodos públicos

        public Modulo DefinirModulo(string p_nombre)
        {
            var result = new Modulo(this, nombreFichero, p_nombre);
            modulos.Add(result);
            return result;
        }

        public void Generar()
        {
            // Modules are generated in insertion order, so types in an earlier module are created
            // first.
            foreach (var mod in modulos) mod.Generar();
        }

        #endregion
    }
}
