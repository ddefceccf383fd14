/*
 * Statement that stores the value of an expression into an assignable target. Emitting the IL is
 * left to the target's Establecer, which receives both the value expression and the generator.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Asignacion : ISentencia
    {
        private readonly IAsignable asignable;
        private readonly IExpresion valor;

        #region Constructor

        public Asignacion(IAsignable p_asignable, IExpresion p_valor)
        {
            this.asignable = p_asignable;
            this.valor = p_valor;
        }

        #endregion

        #region Interfaz de sentencias

        public void Generar(ILGenerator p_codigo)
        {
            asignable.Establecer(valor, p_codigo);
        }

        #endregion
    }
}
