/*
 * Statement for a catch block: it opens a handler for the exception's type, lets the Excepcion run
 * its setup, then emits the handler body.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal class Catch : ISentencia
    {
        private readonly Excepcion excepcion;
        private readonly ISentencia cuerpo;
        #region Constructor

        public Catch(Excepcion p_excepcion, ISentencia p_cuerpo)
        {
            this.excepcion = p_excepcion;
            this.cuerpo = p_cuerpo;
        }
        #endregion

        #region Interfaz Catch

        public void Generar(ILGenerator p_codigo)
        {
            // This must be emitted inside an exception block opened by Try, after the protected
            // statements.
            p_codigo.BeginCatchBlock(excepcion.Tipo);
            excepcion.Inicializar(p_codigo);
            cuerpo.Generar(p_codigo);
            
        }
        #endregion
    }
}
