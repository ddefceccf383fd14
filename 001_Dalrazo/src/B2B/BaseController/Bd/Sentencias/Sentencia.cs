/*
 * Static factory and extension methods that build statement trees for IL generation: assignments,
 * calls, conditionals, returns, throws and try/catch blocks, plus chaining through Luego. These
 * nodes only describe code, and each node's Generar writes the IL.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal static class Sentencia
    {
        #region Métodos estáticos públicos

        public static ISentencia Asignacion(IAsignable p_asignable, IExpresion p_valor)
        {
            return new Asignacion(p_asignable, p_valor);
        }

        public static Catch Catch(Excepcion p_excepcion, ISentencia p_cuerpo)
        {
            return new Catch(p_excepcion, p_cuerpo);
        }

        /// <summary>
        /// The Excepcion is created first so that the body can refer to the caught exception before
        /// the Catch object exists.
        /// </summary>
        public static Catch Catch<TExcepcion>(Func<Excepcion, ISentencia> p_cuerpo)
        {
            var excepcion = new Excepcion(typeof(TExcepcion));
            var cuerpo = p_cuerpo(excepcion);
            return new Catch(excepcion, cuerpo);
        }

        public static ConvertirValorBd<T> ConvertirValorBd<T>(IExpresion p_valor, MethodInfo p_metodo) where T : struct{
            return new ConvertirValorBd<T>(p_valor, p_metodo);
        } 

        public static Si Si(IExpresion p_condicion, ISentencia p_entonces)
        {
            return new Si(p_condicion, p_entonces, null);
        }

        public static Si Si(IExpresion p_condicion, ISentencia p_entonces, ISentencia p_sino)
        {
            return new Si(p_condicion, p_entonces, p_sino);
        }

        public static ISentencia Llamada(string p_nombre, Type p_tipo, params IExpresion[] p_parametros)
        {
            return new Llamada(null, p_nombre, p_tipo, p_parametros);
        }

        public static ISentencia Llamada(IExpresion p_receptor, string p_nombre, Type p_tipo,
            params IExpresion[] p_parametros)
        {
            //receptor: puntero del objeto que llama al método.
            //nombre: Nombre del método
            //tipo: Tipo del método
            //parametros: Parametros que se envian
            return new Llamada(p_receptor, p_nombre, p_tipo, p_parametros);
        }

        public static ISentencia Nop()
        {
            return new Nop();
        }

        public static Rethrow Rethrow()
        {
            return new Rethrow();
        }

        public static Return Return()
        {
            return new Return(null);
        }

        public static Return Return(IExpresion p_valor)
        {
            return new Return(p_valor);
        }

        public static ISentencia Luego(this ISentencia p_primera, ISentencia p_segunda)
        {
            return new Secuencia(p_primera, p_segunda);
        }

        public static ISentencia Luego(this ISentencia p_primera, IEnumerable<ISentencia> p_continuacion)
        {
            // On an empty sequence, DefaultIfEmpty yields only p_primera, so the chain starts with
            // it. Aggregate then nests from left to right: for example, A followed by [B, C]
            // becomes Secuencia(Secuencia(A, B), C). An empty continuation returns p_primera
            // unchanged.
            return Enumerable.Empty<ISentencia>().DefaultIfEmpty(p_primera).Concat(p_continuacion)
                .Aggregate((a, b) => a.Luego(b));
        }

        /// <summary>
        /// p_segunda is a factory and is invoked only when the condition holds, so the second
        /// statement is not built otherwise.
        /// </summary>
        public static ISentencia LuegoSi(this ISentencia p_primera, bool p_condicion, Func<ISentencia> p_segunda)
        {
            return p_condicion ? new Secuencia(p_primera, p_segunda()) : p_primera;
        }

        public static Throw Throw(Type p_excepcion)
        {
            return new Throw(p_excepcion);
        }

        public static Try Try(ISentencia p_cuerpo)
        {
            return new Try(p_cuerpo);
        }

        public static Try Try(ISentencia p_cuerpo, params Catch[] p_bloquesCatch)
        {
            // Catch blocks are appended after the body inside one exception block, because
            // BeginCatchBlock must be called within the open block, after the protected code.
            return new Try(p_cuerpo.Luego(p_bloquesCatch));
        }

        #endregion
    }
}
