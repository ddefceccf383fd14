/*
 * If statement: it evaluates the condition and branches on it with brfalse, with or without an
 * else part.
 */
#region

using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;

#endregion

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    //Esta entidad nos permite generar la instrucion si que existe en muchos lenguajes de programacion
    internal class Si : ISentencia
    {
        private readonly IExpresion condicion;
        private readonly ISentencia entonces;
        private readonly ISentencia sino;

        #region Constructor

        public Si(IExpresion p_condicion, ISentencia p_entonces, ISentencia p_sino)
        {
            this.condicion = p_condicion;
            this.entonces = p_entonces;
            this.sino = p_sino;
        }

        #endregion

        #region Metodos de la interface Sentencia

        public void Generar(ILGenerator p_codigo)
        {
            // Without an else part, a single end label is enough.
            if (this.sino == null)
            {
                var endIf = p_codigo.DefineLabel();
                this.condicion.Obtener(p_codigo);
                // Jumps past entonces when the condition is zero.
                p_codigo.Emit(OpCodes.Brfalse, endIf);
                this.entonces.Generar(p_codigo);
                p_codigo.MarkLabel(endIf);
                return;
            }

            var elsePart = p_codigo.DefineLabel();
            var endIf2 = p_codigo.DefineLabel();
            this.condicion.Obtener(p_codigo);
            // A false condition jumps to the else code, and the true path ends with an
            // unconditional jump over it. For example, a true condition runs entonces and then
            // jumps to endIf2. The long branch forms fit bodies of any size.
            p_codigo.Emit(OpCodes.Brfalse, elsePart);
            this.entonces.Generar(p_codigo);
            p_codigo.Emit(OpCodes.Br, endIf2);
            p_codigo.MarkLabel(elsePart);
            this.sino.Generar(p_codigo);
            p_codigo.MarkLabel(endIf2);
        }

        #endregion
    }
}
