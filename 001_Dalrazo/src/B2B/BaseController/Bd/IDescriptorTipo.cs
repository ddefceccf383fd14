/*
 * Describes how one .NET type crosses to the database: parameter setup, conversion both ways and a
 * literal format.
 */
using System;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;

namespace Dalrazo.B2B.BaseController.Bd
{
    internal interface IDescriptorTipo
    {
        Type Tipo { get; }
        string FormatoLiteral { get; }

        ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable);
        IExpresion ComoValorNet(IExpresion p_valorBd);
        IExpresion ComoValorBd(IDireccionable p_valor);
    }
}
