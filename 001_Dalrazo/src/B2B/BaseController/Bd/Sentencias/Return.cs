/*
 * Statement that returns from the method, loading a value first when one is given.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    //Nos devuelve un valor
    internal class Return : ISentencia
    {
        private readonly IExpresion valor;

        #region Constructor

        public Return(IExpresion p_valor)
        {
            this.valor = p_valor;
        }

        #endregion

        #region Metodo de la interface ISentencia

        public void Generar(ILGenerator p_codigo)
        {
            // A null value is meant for void methods, so Ret runs with nothing pushed.
            if (valor != null)
            {
                valor.Obtener(p_codigo);
            }

            p_codigo.Emit(OpCodes.Ret);
        }

        #endregion
    }
}
