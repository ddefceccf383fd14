/*
 * Statement that joins two statements, emitting the first and then the second into the same
 * generator. Nesting these joins builds longer bodies.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Secuencia : ISentencia
    {
        private readonly ISentencia primera;
        private readonly ISentencia segunda;

        #region Constructor

        public Secuencia(ISentencia p_primera, ISentencia p_segunda)
        {
            this.primera = p_primera;
            this.segunda = p_segunda;
        }

        #endregion

        #region Metodo de la interface ISentencia

        public void Generar(ILGenerator p_codigo)
        {
            // The order matters because IL is written linearly.
            primera.Generar(p_codigo);
            segunda.Generar(p_codigo);
        }

        #endregion
    }
}
