/*
 * Statement that calls a method looked up by name and argument types, then discards any result.
 */
#region

using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Llamada : ISentencia
    {
        private readonly string nombre;
        private readonly IExpresion[] parametros;
        private readonly IExpresion receptor;
        private readonly Type tipo;

        #region Constructor

        public Llamada(IExpresion p_receptor, string p_nombre, Type p_tipo, IExpresion[] p_parametros)
        {
            this.receptor = p_receptor;
            this.nombre = p_nombre;
            this.tipo = p_tipo;
            this.parametros = p_parametros;
        }

        #endregion

        #region Metodo de la interface ISentencia

        public void Generar(ILGenerator p_codigo)
        {
            // The overload is chosen from the static types of the argument expressions; null
            // arguments mean the parameterless overload.
            var tipos = this.parametros == null
                ? Type.EmptyTypes
                : this.parametros.Select(p_valor => p_valor.Tipo).ToArray();
            // This GetMethod overload searches only public methods and returns null when no
            // overload matches the types.
            var method = tipo.GetMethod(nombre, tipos);
            var llamada = new ValorLlamada(receptor, parametros, method);
            llamada.Obtener(p_codigo);
            // A statement must leave the evaluation stack as it found it, so a non-void return
            // value is popped.
            if (method.ReturnType != typeof(void)) p_codigo.Emit(OpCodes.Pop);
        }

        #endregion
    }
}
