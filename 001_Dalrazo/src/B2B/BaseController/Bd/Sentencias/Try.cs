/*
 * Statement that wraps a body in an exception block; any catch handlers go inside the body after
 * the protected statements, as Sentencia.Try arranges.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Try : ISentencia
    {
        private readonly ISentencia cuerpo;

        #region Constructor

        public Try(ISentencia p_cuerpo)
        {
            this.cuerpo = p_cuerpo;
        }

        #endregion

        #region Interfaz Try

        public void Generar(ILGenerator p_codigo)
        {
            p_codigo.BeginExceptionBlock();
            cuerpo.Generar(p_codigo);
            // EndExceptionBlock closes the region that BeginExceptionBlock opened and ends the
            // last handler.
            p_codigo.EndExceptionBlock();
        }

        #endregion
    }
}
