/*
 * Base contract: each expression reports its .NET type and emits IL loading it.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    internal interface IExpresion
    {
        Type Tipo { get; }

        void Obtener(ILGenerator p_codigo);
    }
}
