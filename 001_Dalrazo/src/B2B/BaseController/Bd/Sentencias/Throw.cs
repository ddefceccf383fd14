/*
 * Statement that creates an exception of a given type and throws it.
 */
#region

using System;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Throw : ISentencia
    {
        
         /// <summary>
         /// The type must have a public parameterless constructor, because Generar looks one up
         /// with Type.EmptyTypes.
         /// </summary>
         private readonly Type excepcion;

        #region Constructor

        public Throw(Type p_excepcion)
        {
            this.excepcion = p_excepcion;


        }

        #endregion

        #region Interfaz Throw

        /// <summary>
        /// Creates the exception with its parameterless constructor and throws it.
        /// </summary>
        public void Generar(ILGenerator p_codigo) { p_codigo.Emit(OpCodes.Newobj, excepcion.GetConstructor(Type.EmptyTypes)); p_codigo.Emit(OpCodes.Throw); }

        #endregion
    }
}
