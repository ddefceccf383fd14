/*
 * One statement that writes its own IL into a generator.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Sentencias
{
    internal interface ISentencia
    {
        void Generar(ILGenerator p_codigo);
    }
}
