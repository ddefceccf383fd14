/*
 * Describes a method to be emitted into a type under construction: its name, attributes, return
 * type, parameters and a body built from a This expression. Generar defines the method on the
 * TypeBuilder, names its parameters and lets the body write its IL. Sobrecarga wraps the method so
 * that the generated method also overrides a given base method.
 */
#region

using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Linq;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    //Metodo de las DAls.
    internal class Metodo : IMetodo
    {
        private readonly Func<This, ISentencia> cuerpo;
        private readonly MethodAttributes atributos;
        private readonly string nombre;

        #region Propiedades

        public Type Resultado { get; private set; }
        public DefinicionParametroMetodo[] Parametros { get; private set; }

        #endregion

        #region Constructor

        public Metodo(string p_nombre, MethodAttributes p_atributos, Type p_resultado,
            DefinicionParametroMetodo[] p_parametros, Func<This, ISentencia> p_cuerpo)
        {
            this.nombre = p_nombre;
            this.atributos = p_atributos;
            this.Resultado = p_resultado;
            this.Parametros = p_parametros;
            this.cuerpo = p_cuerpo;
        }

        #endregion

        #region Metodos de la inteface IMetodo

        public MethodBuilder Generar(TypeBuilder p_tipo)
        {
            // The CLR signature takes only the parameter types, in the same order as Parametros.
            var tipos = this.Parametros.Select(p_parametro => p_parametro.Tipo).ToArray();

            var builder = p_tipo.DefineMethod(this.nombre, this.atributos, this.Resultado, tipos);
            // DefineParameter positions start at 1, because position 0 is the return value.
            var i = 1;
            foreach (
                var parametro in
                this.Parametros
                )
            {
                // DeEntrada maps to ParameterAttributes.In (1) and DeSalida to Out (2); a
                // parameter marked with both gets 3, and one with neither gets None (0).
                builder.DefineParameter(i,
                    (ParameterAttributes)((parametro.DeEntrada ? 1 : 0) | (parametro.DeSalida ? 2 : 0)),
                    parametro.Nombre);
                i++;
            }
            var generador = builder.GetILGenerator();
            // The body receives a This expression bound to the type being built, so its statements
            // can refer to the instance.
            This instancia = Expresion.This(p_tipo);
            cuerpo(instancia).Generar(generador);
            return builder;
        }

        #endregion

        #region Métodos implementados

        public MetodoSobrecargado Sobrecarga(MethodInfo p_info)
        {
            return new MetodoSobrecargado(p_info, this);
        }

        #endregion
    }
}
