/*
 * Models a method argument of generated IL, which can be read, written through or addressed by
 * position. Parametro emits ldarg, ldarga and typed indirect stores, and hands attribute lookups
 * to the IDecorable it is given. The static copiaValor table picks the store opcode from the
 * parameter's type, so Establecer works only for the types listed there.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController.Bd.Expresiones
{
    /// <summary>
    /// Adds the argument's position, name and direction to an addressable expression.
    /// </summary>
    internal interface IParametro : IExpresion, IDireccionable
    {
        int Posicion { get; }
        string Nombre { get; }
        Direccion Direccion { get; }
        bool DeEntrada { get; }
        bool DeSalida { get; }
        bool DeEntradaSalida { get;}
    }

    /// <summary>
    /// Flags enum: Referencia is the union of Entrada and Salida.
    /// </summary>
    [Flags]
    internal enum Direccion
    {
        Entrada = 1,
        Salida = 2,
        Referencia = Entrada | Salida
    }

    /// <summary>
    /// Posicion is used directly as the IL argument index in every emitted instruction.
    /// </summary>
    internal class Parametro : IParametro, IAsignable, IDecorable
    {
        private IDecorable atributos;

        public int Posicion { get; private set; }
        public string Nombre { get; private set; }
        public Direccion Direccion { get; private set; }
        public Type Tipo { get; private set; }

        /// <summary>
        /// These use equality, not a flag test, so a Referencia parameter gives false for DeEntrada
        /// and DeSalida and true only for DeEntradaSalida.
        /// </summary>
        public bool DeEntrada { get { return Direccion == Direccion.Entrada; } }
        public bool DeSalida { get { return Direccion == Direccion.Salida; } }
        public bool DeEntradaSalida { get { return Direccion == (Direccion.Entrada | Direccion.Salida); } }

        public Parametro(int p_posicion, string p_nombre, Type p_tipo, Direccion p_direccion, IDecorable p_atributos)
        {
            this.Posicion = p_posicion;
            this.Nombre = p_nombre;
            this.Tipo = p_tipo;
            this.Direccion = p_direccion;
            this.atributos = p_atributos;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarg, (short)Posicion);
        }

        /// <summary>
        /// Pushes the argument, then the value, then stores indirectly, so the argument must hold
        /// an address (an out or ref parameter). For an int parameter this emits ldarg, the value's
        /// IL and stind.i4. A type missing from copiaValor makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarg, (short)Posicion);
            p_valor.Obtener(p_codigo);
            copiaValor[Tipo](p_codigo);
        }

        public T ObtenerAtributo<T>()
        {
            return atributos.ObtenerAtributo<T>();
        }

        /// <summary>
        /// ldarga pushes the address of the argument slot itself, not what it points to.
        /// </summary>
        public void ObtenerDireccion(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarga, (short)Posicion);
        }

        /// <summary>
        /// Maps each supported type to its indirect store: primitives use stind of matching width
        /// (ushort shares stind.i2 with short), string uses stind.ref, and decimal, DateTime and
        /// every Nullable use stobj with the struct type.
        /// </summary>
        private static readonly Dictionary<Type, Action<ILGenerator>> copiaValor = new Dictionary<Type, Action<ILGenerator>>()
        {
            { typeof(bool),                     (p_codigo) => { p_codigo.Emit(OpCodes.Stind_I1); } },
            { typeof(short),                    (p_codigo) => { p_codigo.Emit(OpCodes.Stind_I2); } },
            { typeof(int),                      (p_codigo) => { p_codigo.Emit(OpCodes.Stind_I4); } },
            { typeof(long),                     (p_codigo) => { p_codigo.Emit(OpCodes.Stind_I8); } },
            { typeof(double),                   (p_codigo) => { p_codigo.Emit(OpCodes.Stind_R8); } },
            { typeof(float),                    (p_codigo) => { p_codigo.Emit(OpCodes.Stind_R4); } },
            { typeof(ushort),                   (p_codigo) => { p_codigo.Emit(OpCodes.Stind_I2); } },
            { typeof(uint),                     (p_codigo) => { p_codigo.Emit(OpCodes.Stind_I4); } },
            { typeof(ulong),                    (p_codigo) => { p_codigo.Emit(OpCodes.Stind_I8); } },
            { typeof(decimal),                  (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(decimal)); } },
            { typeof(DateTime),                 (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(DateTime)); } },
            { typeof(string),                   (p_codigo) => { p_codigo.Emit(OpCodes.Stind_Ref); } },

            { typeof(Nullable<bool>),           (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<bool>)); } },
            { typeof(Nullable<short>),          (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<short>)); } },
            { typeof(Nullable<int>),            (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<int>)); } },
            { typeof(Nullable<long>),           (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<long>)); } },
            { typeof(Nullable<double>),         (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<double>)); } },
            { typeof(Nullable<float>),          (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<float>)); } },
            { typeof(Nullable<ushort>),         (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<ushort>)); } },
            { typeof(Nullable<uint>),           (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<uint>)); } },
            { typeof(Nullable<ulong>),          (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<ulong>)); } },
            { typeof(Nullable<decimal>),        (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<decimal>)); } },
            { typeof(Nullable<DateTime>),       (p_codigo) => { p_codigo.Emit(OpCodes.Stobj, typeof(Nullable<DateTime>)); } },
        };
    }
}
