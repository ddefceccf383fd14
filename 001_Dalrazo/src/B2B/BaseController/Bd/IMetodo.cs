/*
 * A method that reports its result and parameters and emits itself into a TypeBuilder.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd
{
    internal interface IMetodo
    {
        Type Resultado { get; }
        DefinicionParametroMetodo[] Parametros { get; }
        MethodBuilder Generar(TypeBuilder p_tipo);
    }
}
