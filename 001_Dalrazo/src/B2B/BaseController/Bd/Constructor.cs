using System;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;

namespace Dalrazo.B2B.BaseController.Bd
{
	/// <summary>
	///     Describe un constructor dentro de un tipo
	/// </summary>
	internal class Constructor {
		/// <summary>
		///     Tipo que devuelve el método; <c>null</c> si no devuelve nada
		/// </summary>
		public Type Resultado { get; set; }

		/// <summary>
		///     Tipo de los parámetros
		/// </summary>
		public Type[] Parametros { get; private set; }

		private MethodAttributes atributos;
		private CallingConventions convencionLlamada;
		/// <summary>
		/// The body is built lazily from the This expression only when Generar runs, so it can
		/// refer to the type being built.
		/// </summary>
		private Func<This, ISentencia> cuerpo;
		public ConstructorBuilder builder;

		/// <summary>
		///     Crea un nuevo constructor
		/// </summary>
		/// <param name="p_atributos">
		///     Atributos del constructor
		/// </param>
		/// <param name="p_convencionLlamada">
		///     Convención de llamada
		/// </param>
		/// <param name="p_resultado">
		///     Tipo que devuelve el método; <c>null</c> si no devuelve nada
		/// </param>
		/// <param name="p_parametros">
		///     Parámetros del método; <c>null</c> si no tiene parámetros
		/// </param>
		/// <param name="p_cuerpo">
		///     Instrucciones que forman el cuerpo del constructor
		/// </param>
		public Constructor(
			MethodAttributes p_atributos,
			CallingConventions p_convencionLlamada,
			Type p_resultado,
			Type[] p_parametros,
			Func<This, ISentencia> p_cuerpo) {
			this.atributos = p_atributos;
			this.convencionLlamada = p_convencionLlamada;
			this.Resultado = p_resultado;
			this.Parametros = p_parametros;
			this.cuerpo = p_cuerpo;
		}

		/// <summary>
		///     Genera el constructor dentro del tipo reflector indicado
		/// </summary>
		/// <param name="p_tipo">
		///     Tipo en el que se generará por medio de un MSIL
		/// </param>
		/// <returns>
		///     Réplica del constructor que devuelvan los métodos del sistema reflector
		/// </returns>
		public ConstructorBuilder Generar(TypeBuilder p_tipo) {
			// Resultado is not used here because constructors have no return type. Parametros null
			// means no parameters.
			builder = p_tipo.DefineConstructor(atributos, convencionLlamada, Parametros);
			var generador = builder.GetILGenerator();
			var instancia = Expresion.This(p_tipo);
			// The body must emit its own ret, because nothing is appended after it. Generar should
			// also be called only once per constructor, since each call overwrites builder with a
			// new definition.
			cuerpo(instancia).Generar(generador);
			return builder;
		}
	}
}
