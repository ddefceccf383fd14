#region

using System;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Throw : ISentencia
    {
        
         private readonly Type excepcion;

        #region Constructor

        public Throw(Type p_excepcion)
        {
            this.excepcion = p_excepcion;


        }

        #endregion

        #region Interfaz Throw

        /// <summary>
        /// The exception object itself must already be on the stack; the type is passed as the
        /// operand.
        /// </summary>
        public void Generar(ILGenerator p_codigo) { p_codigo.Emit(OpCodes.Throw, excepcion); }

        #endregion
    }
}
