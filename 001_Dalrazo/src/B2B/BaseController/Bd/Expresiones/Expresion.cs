/*
 * Provides static factory and extension methods that build IExpresion nodes, so IL-generating code
 * can be written as composed calls such as x.Llamada(...) or Expresion.Instancia(...). Some
 * helpers resolve reflection members when the node is built, from the Tipo of the argument
 * expressions. The returned nodes emit IL only when their Obtener is called.
 */
using System;
using System.Linq;
using System.Reflection;
using Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
  internal static class Expresion
  {
    public static Array<T> Array<T>(params IExpresion[] p_valores)
    {
      return new Array<T>(p_valores);
    }

    
    /// <summary>
    /// Value-type expressions are wrapped in ValorBoxing so that their result is an object
    /// reference. Reference-type expressions are returned unchanged.
    /// </summary>
    public static IExpresion ComoReferencia (this IExpresion p_enlace)
    {
      if (p_enlace.Tipo.IsValueType)
      {
        return new ValorBoxing(p_enlace);
      }
      return p_enlace;
    }
    
    public static ValorCampo Campo(this IDireccionable p_enlace, Campo p_campo)
    {
      return new ValorCampo(p_enlace, p_campo, p_campo.Tipo);
    }

    public static ConstanteEntera Entero(int p_valor)
    {
      return new ConstanteEntera(p_valor);
    }

    /// <summary>
    /// The descriptor chooses the conversion node for its type. For example, DescriptorUInt64
    /// returns a Convert.ToUInt64 call.
    /// </summary>
    public static IExpresion ComoValorNet(this IExpresion p_valorBd, IDescriptorTipo p_descriptor)
    {
      return p_descriptor.ComoValorNet(p_valorBd);
    }

    public static ValorIgual Igual(IExpresion p_primero, IExpresion p_segundo)
    {
      return new ValorIgual(p_primero, p_segundo);
    }

    /// <summary>
    /// Compares the value with 0 using ceq. The result is 1 when the value is 0 (false), and 0
    /// otherwise.
    /// </summary>
    public static ValorIgual No(IExpresion p_valor)
    {
      return new ValorIgual(p_valor, Entero(0));
    }

    public static ValorInstanciaConstructor Instancia(Constructor p_constructor, params IExpresion[] p_parametros)
    {
      return new ValorInstanciaConstructor(p_parametros, p_constructor);
    }

    /// <summary>
    /// ValorInstanciaTipo looks the constructor up while emitting.
    /// </summary>
    public static ValorInstanciaTipo Instancia(Type p_tipo, params IExpresion[] p_parametros)
    {
      return new ValorInstanciaTipo(p_parametros, p_tipo);
    }

    public static ValorLlamada Llamada(string p_nombre, Type p_tipo, params IExpresion[] p_parametros)
    {
      // A null link means no target instance is pushed before the arguments, which is the form a
      // static method call needs.
      return Llamada(null, p_nombre, p_tipo, p_parametros);
    }

    public static ValorLlamada Llamada(this IExpresion p_enlace, string p_nombre, Type p_tipo, params IExpresion[] p_parametros)
    {
      if (p_tipo == null)
      {
        throw new ArgumentNullException("p_tipo");
      }

      Func<IExpresion, Type> cast = (p_valor => p_valor.Tipo);
      // The overload is chosen by the arguments' Tipo values, so an Int32 argument and an Object
      // argument can select different overloads of the same name.
      Type[] tipos = p_parametros == null ? Type.EmptyTypes : p_parametros.Select(cast).ToArray();

      // If no public method matches the name and types, info is null, and the ValorLlamada
      // constructor rejects it with ArgumentNullException.
      MethodInfo info = p_tipo.GetMethod(p_nombre, tipos);
      return new ValorLlamada(p_enlace, p_parametros, info);
    }

    public static Nulo Nulo
    {
      // Each access returns a new Nulo instance, whose Obtener emits ldnull.
      get { return new Nulo(); }
    }

    public static Parametro Parametro(ParameterInfo p_info)
    {
      return Parametro(p_info, p_info.Position);
    }

    public static Parametro Parametro(ParameterInfo p_info, int p_nuevaPosicion)
    {
      Type tipo = null;

      // For ref and out parameters the element type is used, so Tipo is Int32 rather than Int32&.
      if (p_info.ParameterType.IsByRef)
      {
        tipo = p_info.ParameterType.GetElementType();
      }
      else
      {
        tipo = p_info.ParameterType;
      }
      // An [Out] attribute gives Salida, otherwise a by-ref type gives Referencia, and anything
      // else gives Entrada. A C# out parameter is by-ref and carries OutAttribute, so it becomes
      // Salida.
      return new Parametro(p_nuevaPosicion, p_info.Name, tipo, p_info.IsDefined(typeof(System.Runtime.InteropServices.OutAttribute), false) ? Direccion.Salida : (p_info.ParameterType.IsByRef) ? Direccion.Referencia : Direccion.Entrada, new FachadaICustomAttributeProvider(p_info));
    }

    public static Parametro Parametro(int p_posicion, String p_nombre, Type p_tipo, Direccion p_direccion, IDecorable p_atributos)
    {
      return new Parametro(p_posicion, p_nombre, p_tipo, p_direccion, p_atributos);
    }

    public static ValorPropiedad Propiedad(string p_nombre, Type p_tipo)
    {
      // Only public properties are found by name, and this overload passes a null link, unlike the
      // extension overload below.
      PropertyInfo info = p_tipo.GetProperty(p_nombre);
      return new ValorPropiedad(null, info);
    }

    public static ValorPropiedad Propiedad(this IExpresion p_enlace, string p_nombre, Type p_tipo)
    {
      PropertyInfo info = p_tipo.GetProperty(p_nombre);
      return new ValorPropiedad(p_enlace, info);
    }

    public static ConstanteTexto Texto (string p_valor)
    {
      return new ConstanteTexto(p_valor);
    }

    public static This This (Type p_tipo)
    {
      return new This (p_tipo);
    }
  }
}
