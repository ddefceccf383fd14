/*
 * Stands for the transaction argument: only Tipo and Obtener work, and every other member throws
 * NotSupportedException. Obtener loads argument 0, so the transaction must sit in that slot of the
 * generated method.
 */
using System;
using System.Data;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal class ParametroTransaccion : IParametro
    {
        public int Posicion { get { throw new NotSupportedException(); } }
        public string Nombre { get { throw new NotSupportedException(); } }
        public Type Tipo { get { return typeof(IDbTransaction); } }
        public Direccion Direccion { get { throw new NotSupportedException(); } }
        public bool DeEntrada { get { throw new NotSupportedException(); } }
        public bool DeEntradaSalida { get { throw new NotSupportedException(); } }
        public bool DeSalida { get { throw new NotSupportedException(); } }

        public void Obtener(ILGenerator p_codigo)
        {
            // Argument 0 is used regardless of any position.
            p_codigo.Emit(OpCodes.Ldarg, 0);
        }

        public void ObtenerDireccion(ILGenerator p_codigo)
        {
            throw new NotSupportedException();
        }
    }
}
