#region

using System;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    /// <summary>
    /// Expects the database value on the evaluation stack and leaves a T? in its place.
    /// </summary>
    internal class ConvertirValorBd<T> : ISentencia where T : struct
    {
        private readonly MethodInfo metodo;
        private readonly IExpresion valor;

        #region Constructor

        //Aca recibimos la variable de la db que queremos convertir en .NET
        public ConvertirValorBd(IExpresion p_valor, MethodInfo p_metodo)
        {
            this.valor = p_valor;
            this.metodo = p_metodo;

        }
        #endregion

        #region Metodo de la interface ISentencia

        public void Generar(ILGenerator p_codigo)
        {
            var noNulo = p_codigo.DefineLabel();
            var fin = p_codigo.DefineLabel();
            //Comparamos el valor de la pila con DBNull; si no es nulo saltamos a la conversion.
            p_codigo.Emit(OpCodes.Dup);
            p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
            p_codigo.Emit(OpCodes.Ceq);
            p_codigo.Emit(OpCodes.Brfalse_S, noNulo);
            p_codigo.Emit(OpCodes.Pop);

            //Si es nulo se descarta y se carga un T? sin valor
            var valorNullable = p_codigo.DeclareLocal(typeof(T?));
            // Initobj on a local gives default(T?) without needing a constructor.
            p_codigo.Emit(OpCodes.Ldloca, valorNullable);
            p_codigo.Emit(OpCodes.Initobj, typeof(T?));
            p_codigo.Emit(OpCodes.Ldloc, valorNullable);
            p_codigo.Emit(OpCodes.Br_S, fin);

            //Si no es nulo se convierte con el metodo de conversion
            p_codigo.MarkLabel(noNulo);
            p_codigo.Emit(OpCodes.Call, metodo);
            // The converted T is wrapped in a T? through the T constructor.
            p_codigo.Emit(OpCodes.Newobj, typeof(T?).GetConstructor(new Type[] {typeof(T)}));
            p_codigo.MarkLabel(fin);
        }

        #endregion
    }
}
