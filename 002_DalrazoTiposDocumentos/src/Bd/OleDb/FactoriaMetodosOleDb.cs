/*
 * Builds, at run time, implementations of delegate types that call a database through an
 * IDbTransaction passed as the delegate's first argument. A delegate returning IEnumerable<T> gets
 * an emitted element class implementing T and an emitted enumerator class that runs a command on
 * the first MoveNext and wraps each reader row in a new element. Any other delegate gets a method
 * that runs ExecuteNonQuery and copies output and return values back. Value conversions come from
 * the IDescriptorTipo found for each .NET type. The SQL variant runs the text passed as the second
 * argument instead of a stored procedure named after the delegate.
 */
using static Dalrazo.B2B.BaseController.Funcion;
using Dalrazo.B2B.BaseController.Bd;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.OleDb;
using Dalrazo.B2B.BaseController.Bd.Sentencias;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.TiposDocumentos.Bd.OleDb
{
    /// <summary>
    /// Holds no state of its own; each enumerable delegate it builds gets a new dynamic assembly
    /// named after the delegate type.
    /// </summary>
    static class FactoriaMetodosOleDb
    {
        /// <summary>
        /// Returns a factory that, given a delegate type and a Config, builds a delegate of that
        /// type that calls a stored procedure. The type dictionary is captured and consulted on
        /// every build.
        /// </summary>
        public static Func<Type, Config, Delegate> CrearFactoria(IDictionary<Type, IDescriptorTipo> p_tipos, string p_tipoConexion)
        {
            return (p_tipoDelegado, p_config) => Crear(p_tipos, p_tipoDelegado, p_config, p_tipoConexion);
        }

        /// <summary>
        /// Picks the enumerable or the non-query strategy from the delegate's return type, then
        /// turns the resulting dynamic method into a delegate of the requested type.
        /// </summary>
        private static Delegate Crear(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipoDelegado, Config p_config, String p_tipoConexion)
        {
            // Invoke carries the delegate's signature: its return type chooses the strategy and
            // its parameters become command parameters, the first one being the transaction.
            MethodInfo v_metodo = p_tipoDelegado.GetMethod("Invoke");
            // The procedure name is taken from a NombreAttribute on the delegate type when there
            // is one, otherwise from the delegate type's own name; SingleOrDefault throws if more
            // than one such attribute is found.
            var v_atrNombre = (NombreAttribute)p_tipoDelegado.GetCustomAttributes(typeof(NombreAttribute), false).SingleOrDefault();
            String v_nombreFuncion = v_atrNombre == null ? p_tipoDelegado.Name : v_atrNombre.Nombre;

            Type v_tipoResultado = v_metodo.ReturnType;
            ParameterInfo[] v_parametros = v_metodo.GetParameters();

            MetodoDinamico v_metodoDinamico;
            // Only a closed IEnumerable<T> counts as a query; every other return type, including
            // void, goes to the non-query path and is treated as a return value.
            if (v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                // The element and enumerator classes are emitted only on this path.
                v_metodoDinamico = CrearMetodoEnumerable(p_tipos, v_nombreFuncion, p_tipoDelegado, v_metodo, v_tipoResultado, v_parametros, p_config);
            }
            else
            {
                v_metodoDinamico = CrearMetodoNonQuery(p_tipos, v_nombreFuncion, v_metodo, v_parametros, p_config);
            }

            // GenerarDelegado turns the built method into a delegate of the requested type.
            return v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
        }

        /// <summary>
        /// Same shape as CrearFactoria, but the delegates built run the SQL text passed as their
        /// second argument rather than a stored procedure.
        /// </summary>
        public static Func<Type, Config, Delegate> CrearFactoriaSql(IDictionary<Type, IDescriptorTipo> p_tipos, string p_tipoConexion)
        {
            return (p_tipoDelegado, p_config) => CrearSql(p_tipos, p_tipoDelegado, p_config, p_tipoConexion);
        }

        /// <summary>
        /// Builds a SQL-text delegate; only enumerable results are handled.
        /// </summary>
        private static Delegate CrearSql(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipoDelegado, Config p_config, String p_tipoConexion)
        {
            MethodInfo v_metodo = p_tipoDelegado.GetMethod("Invoke");

            Type v_tipoResultado = v_metodo.ReturnType;
            ParameterInfo[] v_parametros = v_metodo.GetParameters();

            MetodoDinamico v_metodoDinamico;
            // A non-IEnumerable<T> return type throws NotSupportedException when the delegate is
            // built, not when it is called.
            if (v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                v_metodoDinamico = CrearMetodoEnumerableSql(p_tipos, p_tipoDelegado, v_metodo, v_tipoResultado, v_parametros, p_config);
            }
            else
            {
                throw new NotSupportedException();
            }

            return v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
        }

        /// <summary>
        /// Looks up the descriptor for a parameter or property type, unwrapping ref and out types
        /// first: an out int parameter has type Int32&amp; and resolves to the Int32 entry. A type
        /// missing from the dictionary makes the indexer throw KeyNotFoundException.
        /// </summary>
        private static IDescriptorTipo ObtenerDescriptor(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipo)
        {
            return p_tipos[p_tipo.IsByRef ? p_tipo.GetElementType() : p_tipo];
        }

        /// <summary>
        /// Emits two classes into a new run-only assembly: the element type implementing T, then
        /// the enumerator type whose constructor stores the delegate's arguments. The dynamic
        /// method built at the end only returns a new enumerator, so no database work happens until
        /// the caller iterates.
        /// </summary>
        private static MetodoDinamico CrearMetodoEnumerable(IDictionary<Type, IDescriptorTipo> p_tipos, String p_nombreFuncion, Type p_tipoDelegado, MethodInfo p_especificacionMetodo, Type p_tipoResultado, ParameterInfo[] p_parametros, Config p_config)
        {
            // Assembly and module names derive from the delegate type name; each call defines a
            // new assembly.
            var v_ensamblado = new Ensamblado(p_tipoDelegado.Name + "_Ensamblado", AssemblyBuilderAccess.Run);
            Modulo v_modulo = v_ensamblado.DefinirModulo(p_tipoDelegado.Name + "_Modulo");

            // Assigned only inside the innermost callback, which receives the enumerator type; if
            // that callback has not run by the time it is returned, the result is null.
            MetodoDinamico v_metodoDinamico = null;

            CrearTipoElemento(
                v_modulo,
                p_tipoDelegado,
                p_tipoResultado,
                p_config,
                p_tipoElemento =>
                {
                    CrearTipoEnumerador(
                        p_tipos,
                        v_modulo,
                        p_nombreFuncion,
                        p_tipoDelegado,
                        p_parametros,
                        p_tipoResultado,
                        p_tipoElemento, 
                        p_config,
                        p_tipoEnumerador =>
                        {
                            var v_parametroTransaccion = new ParametroTransaccion();
                            // Builds the constructor arguments: DefaultIfEmpty on an empty
                            // sequence yields exactly the transaction parameter, followed by the
                            // delegate parameters after the first. For a delegate (IDbTransaction
                            // t, int id) this gives [transaction, id], matching the enumerator
                            // constructor's two parameters.
                            IParametro[] v_parametros = Enumerable.Empty<IParametro>().DefaultIfEmpty(v_parametroTransaccion).Concat(p_especificacionMetodo.GetParameters().Skip(1).Select(p_info => Expresion.Parametro(p_info))).ToArray();
                            v_metodoDinamico = new MetodoDinamico(p_especificacionMetodo, p_this =>
                                Sentencia.Return(Expresion.Instancia(p_tipoEnumerador, v_parametros))
                            );
                        }
                    );
                }
            );

            // Generar runs after all types and members have been inserted; the method is returned
            // only after this step.
            v_ensamblado.Generar();

            return v_metodoDinamico;
        }

        /// <summary>
        /// Defines an enumerator class that is also its own IEnumerable&lt;T&gt;: fields hold the
        /// delegate's arguments, a state flag, the current element and the open command and reader.
        /// It implements the generic and non-generic interfaces plus IDisposable so foreach and
        /// LINQ can consume it.
        /// </summary>
        private static void CrearTipoEnumerador(IDictionary<Type, IDescriptorTipo> p_tipos, Modulo p_modulo, string p_nombreFuncion, Type p_tipoDelegado, ParameterInfo[] p_parametros, Type p_tipoResultado, Type p_tipoElemento, Config p_config, Action<Type> p_callback)
        {
            // T comes from the result's generic argument; both interface types are closed over it
            // so their members can be implemented below.
            Type v_interfazEnumerador = typeof(IEnumerator<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            Type v_interfazEnumerable = typeof(IEnumerable<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            Type[] v_interfaces = new Type[]
            {
                v_interfazEnumerador,
                typeof (IEnumerator),
                v_interfazEnumerable,
                typeof (IEnumerable),
                typeof (IDisposable)
            };

            // p_callback is handed to DefinirTipo; it is this callback that builds the delegate's
            // dynamic method with the enumerator type.
            Tipo v_enumerador = p_modulo.DefinirTipo(
                p_tipoDelegado.Name + "_Enumerador",
                TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass,
                typeof(object),
                v_interfaces,
                p_callback
            );

            // One private field per delegate parameter, named parameter name plus underscore, in
            // declaration order; MoveNext reads field 0 as the transaction.
            Campo[] v_campos = p_parametros.Select(p_parametro => v_enumerador.DefinirCampo(p_parametro.Name + "_", p_parametro.ParameterType, FieldAttributes.Private)).ToArray();
            // State 0 means the command has not run yet; MoveNext sets it to 1 after ExecuteReader
            // and nothing sets it back.
            Campo v_estado = v_enumerador.DefinirCampo("estado_", typeof(int), FieldAttributes.Private);
            Type v_tipoElemento = p_tipoResultado.GetGenericArguments()[0];
            // Typed as T, so it can hold the generated element and be returned by both Current
            // getters.
            Campo v_current = v_enumerador.DefinirCampo("current_", v_tipoElemento, FieldAttributes.Private);
            // Command and reader live in fields between MoveNext calls so the reader stays open
            // across rows and Dispose can release both.
            Campo v_comando = v_enumerador.DefinirCampo("command_", typeof(IDbCommand), FieldAttributes.Private);
            Campo v_dataReader = v_enumerador.DefinirCampo("dataReader_", typeof(IDataReader), FieldAttributes.Private);

            // The constructor copies each argument into its field, then resets state, current
            // element, command and reader. The argument index is Position + 1 because argument 0
            // of an instance constructor is the object itself: the delegate's first parameter,
            // Position 0, is loaded from argument 1.
            var v_constructor = new Constructor(
                MethodAttributes.Public | MethodAttributes.HideBySig,
                CallingConventions.Standard,
                v_enumerador.builder,
                p_parametros.Select(p_parametro => p_parametro.ParameterType).ToArray(),
                p_this => Sentencia.Nop().Luego(p_parametros.Zip(v_campos, (p_parametro, p_campo) => Sentencia.Asignacion(Expresion.Campo(p_this, p_campo), Expresion.Parametro(p_parametro, p_parametro.Position + 1)))).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_estado), Expresion.Entero(0))).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_current), Expresion.Nulo)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)).Luego(Sentencia.Return())
            );
            v_enumerador.Insertar(v_constructor);
            // Non-generic IEnumerator.Current, implemented privately and returning the stored
            // element as Object.
            v_enumerador.Insertar(new Propiedad(
                "Current",
                System.Reflection.PropertyAttributes.None,
                new Metodo(
                    "get_Current",
                    MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.SpecialName,
                    typeof(Object),
                    DefinicionParametroMetodo.ParametrosVacios,
                    p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))
                ).Sobrecarga(typeof(IEnumerator).GetProperty("Current").GetGetMethod())
            ));
            // Reset throws NotSupportedException; restarting goes through GetEnumerator instead.
            v_enumerador.Insertar(new Metodo(
                "Reset",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(void),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this => Sentencia.Throw(typeof(NotSupportedException)).Luego(Sentencia.Return())
            ));
            // Typed IEnumerator<T>.Current returning the same field; before the first successful
            // MoveNext it returns null.
            v_enumerador.Insertar(
                new Propiedad(
                    "Current",
                    System.Reflection.PropertyAttributes.None,
                    new Metodo(
                        "get_Current",
                        MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.SpecialName,
                        v_tipoElemento,
                        DefinicionParametroMetodo.ParametrosVacios,
                        p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))
                    ).Sobrecarga(v_interfazEnumerador.GetProperty("Current").GetGetMethod())
                )
            );

            // MoveNext holds the database logic and uses every field defined above, so it is
            // generated after them.
            CrearMetodo__IEnumerator_MoveNext(
                p_tipos,
                p_nombreFuncion,
                p_tipoResultado,
                p_parametros,
                p_tipoElemento,
                v_enumerador,
                v_campos,
                v_estado,
                v_current,
                v_comando,
                v_dataReader,
                p_config
            );

            // The non-generic GetEnumerator throws NotSupportedException; only the generic
            // overload below returns an enumerator.
            v_enumerador.Insertar(new Metodo(
                "GetEnumerator",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(IEnumerator),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this => Sentencia.Throw(typeof(NotSupportedException)).Luego(Sentencia.Return())
            ));

            // Returns a new enumerator built from this one's stored arguments, so each foreach
            // starts at state 0 and runs the procedure again with its own command and reader. The
            // instance returned by the delegate thus acts as a reusable query description.
            v_enumerador.Insertar(new Metodo(
                "GetEnumerator",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                v_interfazEnumerador,
                DefinicionParametroMetodo.ParametrosVacios,
                p_this => Sentencia.Return(Expresion.Instancia(v_constructor, v_campos.Select(p_campo => Expresion.Campo(p_this, p_campo)).ToArray()))
            ).Sobrecarga(v_interfazEnumerable.GetMethod("GetEnumerator")));

            // Disposes the reader before the command and nulls each field after disposing it, so a
            // second Dispose, or one before MoveNext ever ran, does nothing.
            v_enumerador.Insertar(new Metodo(
                "Dispose",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(void),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this =>
                    Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)), Sentencia.Llamada(Expresion.Campo(p_this, v_dataReader), "Dispose", typeof(IDisposable)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo))).Luego(
                    Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_comando), Expresion.Nulo)), Sentencia.Llamada(Expresion.Campo(p_this, v_comando), "Dispose", typeof(IDisposable)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo))).Luego(
                    Sentencia.Return()))
            ));
        }

        /// <summary>
        /// Generates MoveNext: on the first call it builds and executes the command and keeps the
        /// reader in a field; on every call it reads one row and, if there is one, turns it into a
        /// new element. It returns false when the reader is exhausted and leaves closing the reader
        /// to Dispose.
        /// </summary>
        private static void CrearMetodo__IEnumerator_MoveNext(IDictionary<Type, IDescriptorTipo> p_tipos, String p_nombreFuncion, Type p_tipoResultado, ParameterInfo[] p_parametros, Type p_tipoElemento, Tipo p_enumerador, Campo[] p_campos, Campo p_estado, Campo p_current, Campo p_comando, Campo p_dataReader, Config p_config)
        {
            var v_comando = new Variable(typeof(IDbCommand));
            var v_transaccion = new Variable(typeof(IDbTransaction));
            var v_coleccionParametros = new Variable(typeof(IDataParameterCollection));
            // Properties of T in GetProperties order; position i in this array is filled from
            // reader column i.
            PropertyInfo[] v_propiedades = p_tipoResultado.GetGenericArguments().SelectMany(p_interfazElemento => p_interfazElemento.GetProperties()).ToArray();
            var v_dataReader = new Variable(typeof(IDataReader));
            // Pairs each delegate parameter after the transaction with its field, a local for its
            // IDataParameter and its descriptor; Skip(1) on both arrays keeps them aligned.
            var v_parametros = p_parametros.Skip(1).Zip(p_campos.Skip(1), (p_parametro, p_campo) => new { Parametro = p_parametro, Campo = p_campo, ParametroBd = new Variable(typeof(IDataParameter)), Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType) }).ToArray();
            // For each property keeps the descriptor used to convert the column value and the
            // column index it is read from.
            var v_propiedades_ = v_propiedades.Select((p_propiedad, p_indice) => new { Descriptor = ObtenerDescriptor(p_tipos, p_propiedad.PropertyType), Posicion = p_indice }).ToArray();
            var v_resultado = new Variable(typeof(Boolean));

            // In the state-0 branch CommandType is set to 4, StoredProcedure, and CommandText to
            // the procedure name. Parameters are created and added in declaration order, with
            // Value set through the descriptor's conversion; no ParameterName is assigned here.
            // For a row (5, 'Ana') and a T with Id and Nombre, current becomes a new element built
            // from ComoValorNet(reader[0]) and ComoValorNet(reader[1]).
            p_enumerador.Insertar(new Metodo(
                "MoveNext",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(Boolean),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this =>
                    Sentencia.Si(
                        Expresion.Igual(Expresion.Campo(p_this, p_estado), Expresion.Entero(0)),
                        Sentencia.Asignacion(v_transaccion, Expresion.Campo(p_this, p_campos[0])).
                            Luego(Sentencia.Asignacion(v_comando, Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection)))).
                            Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)))).
                            Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)).
                            Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero(4))).
                            Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), Expresion.Texto(p_nombreFuncion))).
                            Luego(Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))).
                            Luego(v_parametros.Select(p_parametro => 
                                Sentencia.Asignacion(p_parametro.ParametroBd, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))).
                                    Luego(Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), p_parametro.ParametroBd)).Luego(p_parametro.Descriptor.InicializacionParametroBd(p_parametro.ParametroBd, p_parametro.Parametro)).
                                    Luego(Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(Expresion.Campo(p_this, p_parametro.Campo)))))).
                            Luego(Sentencia.Asignacion(Expresion.Campo(p_this, p_comando), v_comando)).
                            Luego(Sentencia.Asignacion(v_dataReader, Expresion.Llamada(v_comando, "ExecuteReader", typeof(IDbCommand)))).
                            Luego(Sentencia.Asignacion(Expresion.Campo(p_this, p_dataReader), v_dataReader)).
                            Luego(Sentencia.Asignacion(Expresion.Campo(p_this, p_estado), Expresion.Entero(1))),
                        Sentencia.Asignacion(v_comando, Expresion.Campo(p_this, p_comando)).Luego(Sentencia.Asignacion(v_dataReader, Expresion.Campo(p_this, p_dataReader)))
                    ).
                    Luego(Sentencia.Asignacion(v_resultado, Expresion.Llamada(Expresion.Campo(p_this, p_dataReader), "Read", typeof(IDataReader)))).
                    Luego(Sentencia.Si(Expresion.No(v_resultado), Sentencia.Return(Expresion.Entero(0)))).
                    Luego(Sentencia.Asignacion(
                        Expresion.Campo(p_this, p_current),
                        Expresion.Instancia(p_tipoElemento, v_propiedades_.Select(p_propiedad => Expresion.ComoValorNet(Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), Expresion.Entero(p_propiedad.Posicion)), p_propiedad.Descriptor)).ToArray())
                    )).
                    Luego(Sentencia.Return(Expresion.Entero(1)))
            ));
        }



        /// <summary>
        /// Emits a sealed class named after the delegate plus _Item that implements T: a private
        /// field per property, a constructor taking the property values in GetProperties order, and
        /// getters. p_callback receives the created type so the enumerator can be defined with it.
        /// </summary>
        private static void CrearTipoElemento(Modulo p_modulo, Type p_tipoDelegado, Type p_tipoResultado, Config p_config, Action<Type> p_callback)
        {
            Type[] v_interfacesElemento = p_tipoResultado.GetGenericArguments();
            Tipo v_tipo = p_modulo.DefinirTipo(
                p_tipoDelegado.Name + "_Item",
                TypeAttributes.Sealed,
                typeof(Object),
                v_interfacesElemento,
                p_callback
            );

            // This order fixes both the constructor's parameter order and, in MoveNext, which
            // reader column feeds which property.
            PropertyInfo[] v_propiedadesElemento = v_interfacesElemento.SelectMany(p_tipoElemento => p_tipoElemento.GetProperties()).ToArray();

            // Each field takes the property's type and its name prefixed with an underscore.
            Campo[] v_campos = v_propiedadesElemento.Select(p_propiedad => v_tipo.DefinirCampo("_" + p_propiedad.Name, p_propiedad.PropertyType, FieldAttributes.Private)).ToArray();

            // Constructor argument i + 1 is stored in field i, since argument 0 is the instance.
            v_tipo.Insertar(
                new Constructor(
                    MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName,
                    CallingConventions.HasThis,
                    v_tipo.builder,
                    v_propiedadesElemento.Select(p_propiedad => p_propiedad.PropertyType).ToArray(),
                    p_this =>
                        Sentencia.
                            Nop().
                            Luego(v_campos.Select((p_campo, p_indice) => new { Parametro = Expresion.Parametro(p_indice + 1, p_campo.Nombre, p_campo.Tipo, Direccion.Entrada, null), Campo = Expresion.Campo(p_this, p_campo) }).Select(p_par => Sentencia.Asignacion(p_par.Campo, p_par.Parametro))).
                            Luego(Sentencia.Return())
                )
            );


            // Each getter is public, virtual and final and carries the property's name so it
            // implements the matching interface member; no setters are emitted, so the private
            // fields are only written by the constructor.
            v_tipo.Insertar(
                v_propiedadesElemento.Zip(v_campos, (p_info, p_campo) => new { Nombre = p_info.Name, Campo = p_campo }).Select(
                    p_par =>
                        new Propiedad(
                            p_par.Nombre,
                            System.Reflection.PropertyAttributes.None,
                            new Metodo(
                                "get_" + p_par.Nombre,
                                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.SpecialName,
                                p_par.Campo.Tipo,
                                DefinicionParametroMetodo.ParametrosVacios,
                                p_this => Sentencia.Return(Expresion.Campo(p_this, p_par.Campo))
                            )
                        )
                )
            );
        }

        /// <summary>
        /// Requires at least two delegate parameters, the transaction and the SQL text, and throws
        /// InvalidOperationException otherwise. The rest mirrors CrearMetodoEnumerable, but the
        /// enumerator runs the text it receives.
        /// </summary>
        private static MetodoDinamico CrearMetodoEnumerableSql(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipoDelegado, MethodInfo p_especificacionMetodo, Type p_tipoResultado, ParameterInfo[] p_parametros, Config p_config)
        {
            if (p_parametros.Length < 2)
            {
                throw new InvalidOperationException("No puede crearse función si no tiene al menos los parámetros transacción y sql de tipo IDbTransaction y string respectivamente");
            }

            var v_nombreFuncion = $"{p_tipoDelegado.Name}_Sql";

            var v_ensamblado = new Ensamblado(p_tipoDelegado.Name + "_Ensamblado", AssemblyBuilderAccess.Run);
            Modulo v_modulo = v_ensamblado.DefinirModulo(p_tipoDelegado.Name + "_Modulo");

            MetodoDinamico v_metodoDinamico = null;

            CrearTipoElemento(
                v_modulo,
                p_tipoDelegado,
                p_tipoResultado,
                p_config,
                p_tipoElemento =>
                {
                    CrearTipoEnumeradorSql(
                        p_tipos,
                        v_modulo,
                        v_nombreFuncion,
                        p_tipoDelegado,
                        p_parametros,
                        p_tipoResultado,
                        p_tipoElemento,
                        p_tipoEnumerador =>
                        {
                            var v_parametroTransaccion = new ParametroTransaccion();
                            // Same argument list as the stored-procedure path: the transaction
                            // parameter, then every delegate argument after it, including the SQL
                            // text.
                            IParametro[] v_parametros = Enumerable.Empty<IParametro>().DefaultIfEmpty(v_parametroTransaccion).Concat(p_especificacionMetodo.GetParameters().Skip(1).Select(p_info => Expresion.Parametro(p_info))).ToArray();
                            v_metodoDinamico = new MetodoDinamico(p_especificacionMetodo, p_this =>
                                Sentencia.Return(
                                    Expresion.Instancia(p_tipoEnumerador, v_parametros)
                                )
                            );
                        }
                    );
                }
            );

            v_ensamblado.Generar();

            return v_metodoDinamico;
        }

        /// <summary>
        /// Same enumerator layout as CrearTipoEnumerador; only the generated MoveNext differs.
        /// </summary>
        private static void CrearTipoEnumeradorSql(IDictionary<Type, IDescriptorTipo> p_tipos, Modulo p_modulo, string p_nombreFuncion, Type p_tipoDelegado, ParameterInfo[] p_parametros, Type p_tipoResultado, Type p_tipoElemento, Action<Type> p_callback)
        {
            Type v_interfazEnumerador = typeof(IEnumerator<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            Type v_interfazEnumerable = typeof(IEnumerable<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            Type[] v_interfaces = new Type[]
            {
                v_interfazEnumerador,
                typeof (IEnumerator),
                v_interfazEnumerable,
                typeof (IEnumerable),
                typeof (IDisposable)
            };

            // Same type name as on the stored-procedure path; each lives in its own assembly.
            Tipo v_enumerador = p_modulo.DefinirTipo(
                p_tipoDelegado.Name + "_Enumerador",
                TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass,
                typeof(object),
                v_interfaces,
                p_callback
            );

            // Field 0 holds the transaction and field 1 the SQL text; the remaining fields hold
            // the values bound as command parameters.
            Campo[] v_campos = p_parametros.Select(p_parametro => v_enumerador.DefinirCampo(p_parametro.Name + "_", p_parametro.ParameterType, FieldAttributes.Private)).ToArray();
            Campo v_estado = v_enumerador.DefinirCampo("estado_", typeof(int), FieldAttributes.Private);
            Type v_tipoElemento = p_tipoResultado.GetGenericArguments()[0];
            Campo v_current = v_enumerador.DefinirCampo("current_", v_tipoElemento, FieldAttributes.Private);
            Campo v_comando = v_enumerador.DefinirCampo("command_", typeof(IDbCommand), FieldAttributes.Private);
            Campo v_dataReader = v_enumerador.DefinirCampo("dataReader_", typeof(IDataReader), FieldAttributes.Private);

            var v_constructor = new Constructor(
                MethodAttributes.Public | MethodAttributes.HideBySig,
                CallingConventions.Standard,
                v_enumerador.builder,
                p_parametros.Select(p_parametro => p_parametro.ParameterType).ToArray(),
                p_this => Sentencia.Nop().Luego(p_parametros.Zip(v_campos, (p_parametro, p_campo) => Sentencia.Asignacion(Expresion.Campo(p_this, p_campo), Expresion.Parametro(p_parametro, p_parametro.Position + 1)))).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_estado), Expresion.Entero(0))).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_current), Expresion.Nulo)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)).Luego(Sentencia.Return())
            );
            v_enumerador.Insertar(v_constructor);
            v_enumerador.Insertar(new Propiedad(
                "Current",
                System.Reflection.PropertyAttributes.None,
                new Metodo(
                    "get_Current",
                    MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.SpecialName,
                    typeof(Object),
                    DefinicionParametroMetodo.ParametrosVacios,
                    p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))
                ).Sobrecarga(typeof(IEnumerator).GetProperty("Current").GetGetMethod())
            ));
            v_enumerador.Insertar(new Metodo(
                "Reset",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(void),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this => Sentencia.Throw(typeof(NotSupportedException)).Luego(Sentencia.Return())
            ));
            v_enumerador.Insertar(
                new Propiedad(
                    "Current",
                    System.Reflection.PropertyAttributes.None,
                    new Metodo(
                        "get_Current",
                        MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.SpecialName,
                        v_tipoElemento,
                        DefinicionParametroMetodo.ParametrosVacios,
                        p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))
                    ).Sobrecarga(v_interfazEnumerador.GetProperty("Current").GetGetMethod())
                )
            );

            CrearMetodo__IEnumerator_MoveNextSql(
                p_tipos,
                p_nombreFuncion,
                p_tipoResultado,
                p_parametros,
                p_tipoElemento,
                v_enumerador,
                v_campos,
                v_estado,
                v_current,
                v_comando,
                v_dataReader
            );

            // The non-generic GetEnumerator throws NotSupportedException here as well.
            v_enumerador.Insertar(new Metodo(
                "GetEnumerator",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(IEnumerator),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this => Sentencia.Throw(typeof(NotSupportedException)).Luego(Sentencia.Return())
            ));

            // As on the stored-procedure path, each call makes a fresh instance that runs the SQL
            // again.
            v_enumerador.Insertar(new Metodo(
                "GetEnumerator",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                v_interfazEnumerador,
                DefinicionParametroMetodo.ParametrosVacios,
                p_this => Sentencia.Return(Expresion.Instancia(v_constructor, v_campos.Select(p_campo => Expresion.Campo(p_this, p_campo)).ToArray()))
            ).Sobrecarga(v_interfazEnumerable.GetMethod("GetEnumerator")));

            // Same order as the other Dispose: reader first, then command, each nulled afterwards.
            v_enumerador.Insertar(new Metodo(
                "Dispose",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(void),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this =>
                    Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)), Sentencia.Llamada(Expresion.Campo(p_this, v_dataReader), "Dispose", typeof(IDisposable)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo))).Luego(
                    Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_comando), Expresion.Nulo)), Sentencia.Llamada(Expresion.Campo(p_this, v_comando), "Dispose", typeof(IDisposable)).Luego(Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo))).Luego(
                    Sentencia.Return()))
            ));
        }

        /// <summary>
        /// MoveNext for SQL text: state 0 reads the transaction and SQL from fields 0 and 1, runs
        /// the text with CommandType 1, Text, and keeps command and reader in fields. Rows become
        /// elements either by column position or, for IEnumerable&lt;IProxyDataRecord&gt;, by
        /// passing the reader itself to the element constructor.
        /// </summary>
        private static void CrearMetodo__IEnumerator_MoveNextSql(IDictionary<Type, IDescriptorTipo> p_tipos, String p_nombreFuncion, Type p_tipoResultado, ParameterInfo[] p_parametros, Type p_tipoElemento, Tipo p_enumerador, Campo[] p_campos, Campo p_estado, Campo p_current, Campo p_comando, Campo p_dataReader)
        {
            var v_comando = new Variable(typeof(IDbCommand));
            var v_transaccion = new Variable(typeof(IDbTransaction));
            var v_sql = new Variable(typeof(String));
            var v_coleccionParametros = new Variable(typeof(IDataParameterCollection));
            // Used only when the result is not IEnumerable<IProxyDataRecord>; property i of T
            // reads column i.
            PropertyInfo[] v_propiedades = p_tipoResultado.GetGenericArguments().SelectMany(p_interfazElemento => p_interfazElemento.GetProperties()).ToArray();
            var v_dataReader = new Variable(typeof(IDataReader));
            // Starts at the second delegate parameter, so its first entry is the SQL text; the
            // generated body skips that entry again.
            var v_parametros = p_parametros.Skip(1).Zip(p_campos.Skip(1), (p_parametro, p_campo) => new { Parametro = p_parametro, Campo = p_campo, ParametroBd = new Variable(typeof(IDataParameter)), Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType) }).ToArray();
            var v_resultado = new Variable(typeof(Boolean));

            // The command is stored in its field right after creation, before any property is set,
            // so Dispose can still release it if a later step throws. Bound parameters start at
            // the third delegate parameter: for (IDbTransaction t, string sql, int id) only id is
            // added, with ParameterName id. ConvertNamedParametersToPositionalParameters is called
            // on the command after all parameters are added and before ExecuteReader. The two
            // LuegoSi conditions are opposite, so exactly one way of building current is emitted.
            p_enumerador.Insertar(new Metodo(
                "MoveNext",
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                typeof(Boolean),
                DefinicionParametroMetodo.ParametrosVacios,
                p_this =>
                    Sentencia.LuegoSi(
                        Sentencia.LuegoSi(
                            Sentencia.Si(
                                Expresion.Igual(Expresion.Campo(p_this, p_estado), Expresion.Entero(0)),
                                Sentencia.Asignacion(v_transaccion, Expresion.Campo(p_this, p_campos[0])).
                                    Luego(Sentencia.Asignacion(v_sql, Expresion.Campo(p_this, p_campos[1]))).
                                    Luego(Sentencia.Asignacion(v_comando, Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection)))).
                                    Luego(Sentencia.Asignacion(Expresion.Campo(p_this, p_comando), v_comando)).
                                    Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)))).
                                    Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)).
                                    Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero(1))).
                                    Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), v_sql)).
                                    Luego(Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))).
                                    Luego(v_parametros.Skip(1).Select(p_parametro =>
                                            Sentencia.Asignacion(p_parametro.ParametroBd, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))).
                                                Luego(Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), p_parametro.ParametroBd)).
                                                Luego(Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "ParameterName", typeof(IDataParameter)), Expresion.Texto(p_parametro.Parametro.Name))).
                                                Luego(p_parametro.Descriptor.InicializacionParametroBd(p_parametro.ParametroBd, p_parametro.Parametro)).
                                                Luego(Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(Expresion.Campo(p_this, p_parametro.Campo))))
                                            )
                                    ).
                                    Luego(Sentencia.Llamada(nameof(OleDbCommandExtensions.ConvertNamedParametersToPositionalParameters), typeof(OleDbCommandExtensions), v_comando)).
                                    Luego(Sentencia.Asignacion(v_dataReader, Expresion.Llamada(v_comando, "ExecuteReader", typeof(IDbCommand)))).
                                    Luego(Sentencia.Asignacion(Expresion.Campo(p_this, p_dataReader), v_dataReader)).
                                    Luego(Sentencia.Asignacion(Expresion.Campo(p_this, p_estado), Expresion.Entero(1))),
                                Sentencia.Asignacion(v_comando, Expresion.Campo(p_this, p_comando)).Luego(Sentencia.Asignacion(v_dataReader, Expresion.Campo(p_this, p_dataReader)))
                            ).
                            Luego(Sentencia.Asignacion(v_resultado, Expresion.Llamada(Expresion.Campo(p_this, p_dataReader), "Read", typeof(IDataReader)))).
                            Luego(Sentencia.Si(Expresion.No(v_resultado), Sentencia.Return(Expresion.Entero(0)))),
                            p_tipoResultado != typeof(IEnumerable<IProxyDataRecord>),
                            () => Sentencia.Asignacion(
                                Expresion.Campo(p_this, p_current),
                                Expresion.Instancia(p_tipoElemento, v_propiedades.Select((p_propiedad, p_indice) => new { Descriptor = ObtenerDescriptor(p_tipos, p_propiedad.PropertyType), Posicion = p_indice }).ToArray().Select(p_propiedad => Expresion.ComoValorNet(Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), Expresion.Entero(p_propiedad.Posicion)), p_propiedad.Descriptor)).ToArray())
                            )
                        ),
                        p_tipoResultado == typeof(IEnumerable<IProxyDataRecord>),
                        () => Sentencia.Asignacion(
                            Expresion.Campo(p_this, p_current),
                            Expresion.Instancia(p_tipoElemento, new IExpresion[] { v_dataReader })
                        )
                    ).
                    Luego(Sentencia.Return(Expresion.Entero(1)))
            ));
        }

        /// <summary>
        /// Builds a method that runs the procedure with ExecuteNonQuery inside the caller's
        /// transaction. A non-void return type adds a ReturnValue parameter whose Value becomes the
        /// result; out and ref parameters are written back from their IDataParameter values after
        /// execution.
        /// </summary>
        private static MetodoDinamico CrearMetodoNonQuery(IDictionary<Type, IDescriptorTipo> p_tipos, string p_nombreFuncion, MethodInfo p_metodo, ParameterInfo[] p_parametros, Config p_config)
        {
            // Stands for the delegate's first argument, the transaction, whose Connection creates
            // the command.
            var v_transaccion = new ParametroTransaccion();
            // Each tuple holds a delegate parameter from the second on, a local for its
            // IDataParameter, and its descriptor.
            Tuple<Parametro, Variable, IDescriptorTipo>[] v_parametros = p_parametros.Skip(1).Select(p_parametro => Tuple.Create(Expresion.Parametro(p_parametro), new Variable(typeof(IDataParameter)), ObtenerDescriptor(p_tipos, p_parametro.ParameterType))).ToArray();
            // Output and input-output parameters, whose Value is copied back into the delegate
            // argument after ExecuteNonQuery.
            Tuple<Parametro, Variable, IDescriptorTipo>[] v_parametrosDeSalida = v_parametros.Where(p_parametro => p_parametro.Item1.DeSalida || p_parametro.Item1.DeEntradaSalida).ToArray();
            Variable v_resultado = null;
            IDescriptorTipo v_descriptorResultado = null;
            Variable v_parametroResultado = null;

            // For void methods these three stay null, and the LuegoSi steps that use them are not
            // added.
            if (!p_metodo.ReturnType.Equals(typeof(void)))
            {
                v_descriptorResultado = ObtenerDescriptor(p_tipos, p_metodo.ReturnType);
                v_resultado = new Variable(p_metodo.ReturnType);
                v_parametroResultado = new Variable(typeof(IDataParameter));
            }

            Variable v_comando = new Variable(typeof(IDbCommand));
            Variable v_coleccionParametros = new Variable(typeof(IDataParameterCollection));

            // Command creation stays outside the try. Inside, the return-value parameter, when
            // present, is added before all others, then each delegate parameter with its name,
            // type setup and direction, Value being set only for input and input-output ones. The
            // catch disposes the command and rethrows; on success it is disposed after the try and
            // v_resultado is returned. For int f(IDbTransaction t, int a, out int b): ReturnValue,
            // then a as Input with Value, then b as Output without Value.
            Func<This, ISentencia> v_funcion = p_this =>
                Sentencia.Nop().
                    Luego(Sentencia.Asignacion(v_comando, Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection)))).
                    Luego(Sentencia.Try(
                        Sentencia.Luego(
                            Sentencia.LuegoSi(
                                Sentencia.LuegoSi(
                                    Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction))).
                                        Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)).
                                        Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero(4))).
                                        Luego(Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), Expresion.Texto(p_nombreFuncion))).
                                        Luego(Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))),
                                    !p_metodo.ReturnType.Equals(typeof(void)),
                                    () => Sentencia.Asignacion(v_parametroResultado, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))).
                                        Luego(Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), v_parametroResultado)).
                                        Luego(v_descriptorResultado.InicializacionParametroBd(v_parametroResultado, p_metodo.ReturnParameter)).
                                        Luego(Sentencia.Asignacion(Expresion.Propiedad(v_parametroResultado, "Direction", typeof(IDataParameter)), Expresion.Entero((int)ParameterDirection.ReturnValue)))
                                ).
                                Luego(v_parametros.Select(p_parametro =>
                                    Sentencia.LuegoSi(
                                        Sentencia.Asignacion(p_parametro.Item2, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))).
                                            Luego(Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), p_parametro.Item2)).
                                            Luego(Sentencia.Asignacion(Expresion.Propiedad(p_parametro.Item2, "ParameterName", typeof(IDataParameter)), Expresion.Texto(p_parametro.Item1.Nombre))).
                                            Luego(p_parametro.Item3.InicializacionParametroBd(p_parametro.Item2, p_parametro.Item1)).
                                            Luego(Sentencia.Asignacion(Expresion.Propiedad(p_parametro.Item2, "Direction", typeof(IDataParameter)), Expresion.Entero((int)ObtenerDireccionParametroBd(p_parametro.Item1)))),
                                        (p_parametro.Item1.DeEntrada || p_parametro.Item1.DeEntradaSalida),
                                        () => Sentencia.Asignacion(Expresion.Propiedad(p_parametro.Item2, "Value", typeof(IDataParameter)), p_parametro.Item3.ComoValorBd(p_parametro.Item1))
                                    )
                                )).
                                Luego(Sentencia.Llamada(v_comando, "ExecuteNonQuery", typeof(IDbCommand))).
                                Luego(v_parametrosDeSalida.Select(p_parametro => Sentencia.Asignacion(p_parametro.Item1, Expresion.ComoValorNet(Expresion.Propiedad(p_parametro.Item2, "Value", typeof(IDataParameter)), p_parametro.Item3)))),
                                !p_metodo.ReturnType.Equals(typeof(void)),
                                () => Sentencia.Asignacion(v_resultado, Expresion.ComoValorNet(Expresion.Propiedad(v_parametroResultado, "Value", typeof(IDataParameter)), v_descriptorResultado))
                            ),
                            Sentencia.Catch<Exception>(p_excepcion => Sentencia.Llamada(v_comando, "Dispose", typeof(IDisposable)).Luego(Sentencia.Asignacion(v_comando, Expresion.Nulo)).Luego(Sentencia.Rethrow()))
                        )
                    )).
                    Luego(Sentencia.Llamada(v_comando, "Dispose", typeof(IDisposable))).
                    Luego(Sentencia.Asignacion(v_comando, Expresion.Nulo)).
                    Luego(Sentencia.Return(v_resultado));

            // The result still has to be turned into a delegate, which Crear does with
            // GenerarDelegado.
            return new MetodoDinamico(p_metodo, v_funcion);
        }

        /// <summary>
        /// Maps the parameter's Direccion to ADO.NET: Entrada to Input, Salida to Output, and any
        /// other value to InputOutput.
        /// </summary>
        private static ParameterDirection ObtenerDireccionParametroBd(IParametro p_parametro)
        {
            switch (p_parametro.Direccion)
            {
                case Direccion.Entrada:
                    return ParameterDirection.Input;
                case Direccion.Salida:
                    return ParameterDirection.Output;
                default:
                    return ParameterDirection.InputOutput;
            }
        }
    }
}
