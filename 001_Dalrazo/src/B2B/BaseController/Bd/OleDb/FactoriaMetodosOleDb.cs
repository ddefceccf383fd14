/*
 * Builds, at run time, delegate implementations that run database commands through IDbCommand on a
 * transaction passed as the delegate's first argument. A factory closure takes a delegate type and
 * a configuration, reads the signature of its Invoke method and picks a path. For a return type of
 * IEnumerable<T> it emits an item class implementing T and an enumerator class that opens a data
 * reader on the first MoveNext and turns each row into an item. For any other return type it
 * builds a body that calls ExecuteNonQuery and copies output and return values back. The SQL
 * variant takes command text from the second argument and only supports IEnumerable<T>, while
 * conversions and parameter setup per .NET type come from IDescriptorTipo entries looked up by
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;
using Dalrazo.TiposDocumentos;
using static Dalrazo.B2B.BaseController.Funcion;

namespace Dalrazo.B2B.BaseController.Bd.OleDb
{
	/// <summary>
	/// Holds no state of its own: each call receives the descriptor dictionary and configuration,
	/// and every enumerable delegate gets a new dynamic assembly named after its delegate type.
	/// </summary>
	internal static class FactoriaMetodosOleDb
	{
		/// <summary>
		/// The closure captures the dictionary reference, so descriptors added to it later are
		/// still seen by later builds; nothing is cached, and each call emits new code for the
		/// delegate type it is given.
		/// </summary>
		public static Func<Type, Funcion.Config, Delegate> CrearFactoria(IDictionary<Type, IDescriptorTipo> p_tipos, string p_tipoConexion)
		{
			return
				(p_tipoDelegado, p_config) =>
				Crear(p_tipos, p_tipoDelegado, p_config, p_tipoConexion);
		}
		/// <summary>
		/// Chooses between the reader path and the non-query path from the delegate's return type
		/// alone; p_config is passed on to whichever builder is chosen.
		/// </summary>
		private static Delegate Crear(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipoDelegado, Funcion.Config p_config, string p_tipoConexion)
		{
			// A delegate type's Invoke method carries its exact signature; every builder below
			// treats parameter 0 as the transaction and the rest as command arguments.
			var v_especificacionMetodo = p_tipoDelegado.GetMethod("Invoke");
			// SingleOrDefault returns null when the attribute is absent and throws
			// InvalidOperationException if more than one is found.
			var v_atributoNombre = (NombreAttribute)p_tipoDelegado.
				GetCustomAttributes(typeof(NombreAttribute), false).
				SingleOrDefault();
			// This name becomes the stored procedure's CommandText and appears in every trace
			// line; without the attribute it is the delegate type's simple name, without
			// namespace.
			string v_nombreFuncion = v_atributoNombre != null
				? v_atributoNombre.Nombre
				: p_tipoDelegado.Name;
			Type v_tipoResultado = v_especificacionMetodo.ReturnType;
			var v_parametros = v_especificacionMetodo.GetParameters();
			MetodoDinamico v_metodoDinamico;
			// Only a type whose generic definition is exactly IEnumerable<> takes the reader path;
			// List<T>, IList<T>, scalars and void all go to the ExecuteNonQuery builder.
			if (v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition() == typeof(IEnumerable<>))
			{
				v_metodoDinamico = CrearMetodoEnumerable(p_tipos, v_nombreFuncion,
					p_tipoDelegado, v_especificacionMetodo,
					v_tipoResultado, v_parametros, p_config);
			}
			else
			{
				// The non-query path emits no types; it receives the full parameter list,
				// transaction included, and skips the first entry itself.
				v_metodoDinamico = CrearMetodoNonQuery(p_tipos, v_nombreFuncion,
					v_especificacionMetodo, v_parametros, p_config);
			}
			// The built method body is turned into an instance of the requested delegate type for
			// the caller.
			return v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
		}
		/// <summary>
		/// Same closure pattern as CrearFactoria, for delegates whose second argument carries the
		/// SQL text to run.
		/// </summary>
		public static Func<Type, Funcion.Config, Delegate> CrearFactoriaSql(IDictionary<Type, IDescriptorTipo> p_tipos, string p_tipoConexion)
		{
			return (p_tipoDelegado, p_config) => CrearSql(p_tipos, p_tipoDelegado, p_config, p_tipoConexion);
		}
		private static Delegate CrearSql(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipoDelegado, Funcion.Config p_config, string p_tipoConexion)
		{
			// No NombreAttribute is read here; trace lines use the delegate type name with a _Sql
			// suffix instead.
			var v_especificacionMetodo = p_tipoDelegado.GetMethod("Invoke");
			Type v_tipoResultado = v_especificacionMetodo.ReturnType;
			var v_parametros = v_especificacionMetodo.GetParameters();
			MetodoDinamico v_metodoDinamico;
			if (v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition() == typeof(IEnumerable<>))
			{
				v_metodoDinamico = CrearMetodoEnumerableSql(p_tipos,
					p_tipoDelegado, v_especificacionMetodo,
					v_tipoResultado, v_parametros, p_config);
			}
			else
			{
				// The check happens while building, so an unsupported SQL delegate fails before
				// any type is emitted.
				throw new NotSupportedException("Solo se admiten funciones SQL que devuelven IEnumerable<>");
			}
			return v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
		}
		private static IDescriptorTipo ObtenerDescriptor(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipo)
		{
			// ref and out parameters report a by-ref type such as Int32&, while the dictionary is
			// keyed by the plain type, so the element type is used.
			if (p_tipo.IsByRef)
			{
				p_tipo = p_tipo.GetElementType();
			}
			// The indexer throws KeyNotFoundException for an unregistered type; since lookups
			// happen while code is being generated, such a type makes the build fail rather than a
			// later call.
			return p_tipos[p_tipo];
		}
		/// <summary>
		/// Emits an item class and an enumerator class into one dynamic assembly and returns a
		/// method whose body only constructs the enumerator from its arguments, so calling the
		/// delegate does not touch the database; the stored procedure runs on the first MoveNext of
		/// an enumerator obtained from it.
		/// </summary>
		private static MetodoDinamico CrearMetodoEnumerable(IDictionary<Type, IDescriptorTipo> p_tipos,
			string p_nombreFuncion, Type p_tipoDelegado,
			MethodInfo p_especificacionMetodo, Type p_tipoResultado,
			ParameterInfo[] p_parametros, Funcion.Config p_config)
		{
			// AssemblyBuilderAccess.Run keeps the assembly in memory only; its name derives from
			// the delegate type name.
			var v_ensamblado = new Ensamblado(p_tipoDelegado.Name + "_" + "Ensamblado", AssemblyBuilderAccess.Run);
			var v_modulo = v_ensamblado.DefinirModulo(p_tipoDelegado.Name + "_" + "Modulo");

			// Assigned inside the innermost callback, once the enumerator type exists; it stays
			// null until that callback has run.
			MetodoDinamico v_metodoDinamico = null;

			// Defino tipos.
			CrearTipoElemento(v_modulo, p_tipoDelegado, p_tipoResultado, p_config, p_tipoElemento =>
			CrearTipoEnumerador(p_tipos, v_modulo, p_nombreFuncion,
				p_tipoDelegado, p_parametros,
				p_tipoResultado, p_tipoElemento, p_config, p_tipoEnumerador =>
			{
				// The transaction expression replaces the first delegate argument, and the
				// remaining arguments follow in delegate order, matching the enumerator
				// constructor, which takes one argument per delegate parameter.
				var v_parametroTransaccion = new Expresiones.ParametroTransaccion();

				var v_parametros = new[] { v_parametroTransaccion }.
					Concat(p_especificacionMetodo.GetParameters().
						Skip(1).Select(p_info => Expresion.Parametro(p_info)).
						Cast<Expresiones.IParametro>()).
					ToArray();
				// The returned object is the enumerator instance itself, typed as the delegate's
				// IEnumerable<T>.
				v_metodoDinamico = new MetodoDinamico(
					p_especificacionMetodo,
					p_this => Sentencia.Return(Expresion.Instancia(p_tipoEnumerador, v_parametros)));
			}));

			// Las definiciones de tipos final...
			v_ensamblado.Generar();

			// Todo queda almacenado en v_metodoDinamico
			return v_metodoDinamico;
		}
		/// <summary>
		/// Defines one public sealed class that is at once the IEnumerable&lt;T&gt; handed to
		/// callers and the IEnumerator&lt;T&gt; they iterate, so p_callback receives a single type
		/// for both roles. Its state lives in fields: the captured delegate arguments, a state
		/// flag, the current item, and the command and reader opened by MoveNext and released by
		/// Dispose.
		/// </summary>
		private static void CrearTipoEnumerador(IDictionary<Type, IDescriptorTipo> p_tipos, Modulo p_modulo,
			string p_nombreFuncion, Type p_tipoDelegado, ParameterInfo[] p_parametros, 
			Type p_tipoResultado, Type p_tipoElemento, Funcion.Config p_config, Action<Type> p_callback)
		{
			// Both generic interfaces are closed over the single generic argument T of the
			// delegate's return type.
			Type v_tipoEnumerador =
				typeof(IEnumerator<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
			Type v_tipoEnumerable =
				typeof(IEnumerable<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
			// Listing both generic and non-generic interfaces lets one class serve foreach and
			// LINQ over IEnumerable<T>, and IDisposable lets foreach release the reader when it
			// finishes.
			Type[] v_interfaces = new[]
			{
				v_tipoEnumerador, typeof(IEnumerator), v_tipoEnumerable, typeof(IEnumerable), typeof(IDisposable),
			};
			// The class is named after the delegate type plus _Enumerador and derives directly
			// from object.
			var v_enumerador = p_modulo.DefinirTipo(p_tipoDelegado.Name + "_" + "Enumerador",
				TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass,
				typeof(object), v_interfaces, p_callback);
			// One private field per delegate parameter, named after it with a trailing underscore
			// and typed as declared, transaction included at index 0; MoveNext and GetEnumerator
			// rely on this order.
			var v_campos = p_parametros.
				Select(p_parametro =>
				v_enumerador.DefinirCampo(p_parametro.Name + "_", p_parametro.ParameterType, FieldAttributes.Private)).
				ToArray();
			// estado_ is 0 until the first MoveNext opens the reader and 1 from then on.
			var v_estado = v_enumerador.DefinirCampo("estado_", typeof(int), FieldAttributes.Private);
			Type v_tipoElementoAEnumerar = p_tipoResultado.GetGenericArguments()[0];
			// current_ is typed as the interface T, so it holds an instance of the item class
			// built for that interface.
			var v_current = v_enumerador.DefinirCampo("current_", v_tipoElementoAEnumerar, FieldAttributes.Private);
			// command_ and dataReader_ keep the objects opened by the first MoveNext alive across
			// calls until Dispose releases them.
			var v_comando = v_enumerador.DefinirCampo("command_", typeof(IDbCommand), FieldAttributes.Private);
			var v_dataReader = v_enumerador.DefinirCampo("dataReader_", typeof(IDataReader), FieldAttributes.Private);
			// Copies each argument into the matching field; Position + 1 is used because argument
			// 0 of an instance constructor is this. Example: for (IDbTransaction tx, int id)
			// arguments 1 and 2 go to tx_ and id_, then estado_ is set to 0 and current_, command_
			// and dataReader_ to null.
			var v_constructor = new Constructor(
				MethodAttributes.Public |
				MethodAttributes.HideBySig,
				CallingConventions.Standard,
				v_enumerador.builder,
				p_parametros.Select(p_parametro => p_parametro.ParameterType).ToArray(),
				p_this =>
					Sentencia.Luego(
						Sentencia.Luego(
							Sentencia.Luego(
								Sentencia.Luego(
									Sentencia.Luego(
										Sentencia.Luego(
											Sentencia.Nop(),
											p_parametros.Zip(v_campos, (p_parametro, p_campo) =>
												Sentencia.Asignacion(Expresion.Campo(p_this, p_campo), Expresion.Parametro(p_parametro, p_parametro.Position + 1)))),
										// Inicializamos el campo estado.
										Sentencia.Asignacion(Expresion.Campo(p_this, v_estado), Expresion.Entero(0))),
									// Inicializamos el actual a null.
									Sentencia.Asignacion(Expresion.Campo(p_this, v_current), Expresion.Nulo)),
								// Inicializamos el comando a nulo.
								Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)),
							// Iniciamos el dataReader a nulo.
							Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)),
						Sentencia.Return()));
			v_enumerador.Insertar(v_constructor);
			// Non-generic IEnumerator.Current, bound explicitly through Sobrecarga from a private
			// getter, returns current_ as object.
			v_enumerador.Insertar(new Propiedad("Current", System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",
					MethodAttributes.Private |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot |
					MethodAttributes.SpecialName,
					typeof(object),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Return(Expresion.Campo(p_this, v_current))).
				Sobrecarga(typeof(System.Collections.IEnumerator).GetProperty("Current").GetGetMethod())));
			// Reset throws NotSupportedException; enumerating again needs a new GetEnumerator
			// call, which builds a fresh instance.
			v_enumerador.Insertar(
				new Metodo("Reset",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					typeof(void),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Luego(
							Sentencia.Throw(typeof(NotSupportedException)),
							Sentencia.Return())));
			// Generic Current, also private and bound to IEnumerator<T>.Current, returns current_;
			// before the first successful MoveNext that is the null set by the constructor, and
			// after Read returns false it keeps the last item.
			v_enumerador.Insertar(new Propiedad("Current", System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",
					MethodAttributes.Private |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot |
					MethodAttributes.SpecialName,
					v_tipoElementoAEnumerar,
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Return(Expresion.Campo(p_this, v_current))).
				Sobrecarga(v_tipoEnumerador.GetProperty("Current").GetGetMethod())));
			// MoveNext is built separately because it holds the command execution and the row
			// mapping; it gets the field handles defined above so it shares state with the
			// constructor and Dispose.
			CrearMetodo__IEnumerator_MoveNext(
				p_tipos, p_nombreFuncion, p_tipoResultado, p_parametros, p_tipoElemento, 
				v_enumerador, v_campos, v_estado, v_current, v_comando, v_dataReader, p_config);
			// The non-generic GetEnumerator throws NotSupportedException, so only the generic
			// overload yields an enumerator.
			v_enumerador.Insertar(
				new Metodo("GetEnumerator",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					typeof(System.Collections.IEnumerator),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Luego(
							Sentencia.Throw(typeof(NotSupportedException)),
							Sentencia.Return())));
			// Returns a new instance built from the captured argument fields, so each foreach over
			// the delegate's result starts with estado_ 0 and runs the procedure again; the object
			// returned by the delegate is not advanced by foreach, and the new copy is the one
			// foreach disposes.
			v_enumerador.Insertar(
				new Metodo("GetEnumerator",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					v_tipoEnumerador,
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Return(
							Expresion.Instancia(v_constructor, v_campos.
								Select(p_campo => 
									Expresion.Campo(p_this, p_campo)).ToArray()))).
				Sobrecarga(v_tipoEnumerable.GetMethod("GetEnumerator")));
			// Disposes the reader before the command and nulls each field, so a second Dispose
			// skips both releases but still writes the closing trace line.
			v_enumerador.Insertar(
				new Metodo("Dispose",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					typeof(void),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Luego(
							Sentencia.Luego(
								Sentencia.Luego(
									Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)),
										Sentencia.Luego(
											Sentencia.Llamada(Expresion.Campo(p_this, v_dataReader), "Dispose", typeof(System.IDisposable), new IExpresion[0]),
											Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo))),
									Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_comando), Expresion.Nulo)),
										Sentencia.Luego(
											Sentencia.Llamada(Expresion.Campo(p_this, v_comando), "Dispose", typeof(System.IDisposable), new IExpresion[0]),
											Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)))),
								Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[] { Expresion.Texto(string.Format("<<< {0}()", p_nombreFuncion)) })),
							Sentencia.Return())));
		}
		/// <summary>
		/// Builds MoveNext in two phases. On the first call (estado_ 0) it creates a command on the
		/// transaction's connection, adds one database parameter per argument after the
		/// transaction, executes a reader and keeps command and reader in fields; on later calls it
		/// reloads them. Each call then reads one row, returns false when Read does, and otherwise
		/// builds a new item from the row's columns. Booleans such as p_config.Traza are evaluated
		/// while building, so they select which trace statements are emitted instead of being
		/// tested at run time.
		/// </summary>
		private static void CrearMetodo__IEnumerator_MoveNext(
			IDictionary<Type, IDescriptorTipo> p_tipos,
			string p_nombreFuncion, Type p_tipoResultado,
			ParameterInfo[] p_parametros, Type p_tipoElemento,
			Tipo p_enumerador, Campo[] p_campos,
			Campo p_estado, Campo p_current,
			Campo p_comando, Campo p_dataReader, Funcion.Config p_config)
		{
			// Expression variables become locals of the generated method and live for one call
			// only, which is why command and reader are also copied into fields.
			var v_comando = new Expresiones.Variable(typeof(IDbCommand));
			// Loaded from field 0; its Connection creates the command and is also assigned to the
			// command's Connection, and the command is enlisted by setting Transaction to it.
			var v_transaccion = new Expresiones.Variable(typeof(IDbTransaction));
			// Each database parameter is created by the command, added to this collection, set up
			// by its descriptor and given the field value through ComoValorBd; on this
			// stored-procedure path no ParameterName is assigned, unlike the SQL and non-query
			// paths.
			var v_coleccionParametros = new Expresiones.Variable(typeof(IDataParameterCollection));
			var v_crono = new Expresiones.Variable(typeof(Stopwatch));
			// Properties of T as reflection returns them; this single order fixes the item
			// constructor's parameters, the column ordinal each property reads and the columns of
			// the trace lines, so the procedure's result columns must come in the same order. With
			// Traza set, the header and row traces join names with Aggregate, which throws on an
			// empty sequence, so T then needs at least one property.
			var v_propiedades = p_tipoResultado.GetGenericArguments().
				SelectMany(p_interfazElemento => p_interfazElemento.GetProperties()).ToArray();
			// After the first call this local is reloaded from dataReader_; Read is called on the
			// field and column values are fetched from this local.
			var v_dataReader = new Expresiones.Variable(typeof(IDataReader));

			// Pairs each delegate parameter after the transaction with its field; Skip(1) on both
			// sides keeps them aligned, and descriptors are looked up now, so an unregistered
			// argument type fails while building.
			var v_parametros = p_parametros.Skip(1).
				Zip(p_campos.Skip(1), (p_parametro, p_campo) =>
				new
				{
					Parametro = p_parametro,
					Campo = p_campo,
					ParametroBd = new Expresiones.Variable(typeof(IDataParameter)),
					Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType),
				}).ToArray();
			// Posicion is the zero-based ordinal passed to the reader's indexer. Example: with
			// properties Id and Nombre, Id is converted from reader[0] and Nombre from reader[1]
			// through their descriptors' ComoValorNet.
			var v_propiedades_ = v_propiedades.
				Select((p_propiedad, p_indice) => new
				{
					Descriptor = ObtenerDescriptor(p_tipos, p_propiedad.PropertyType),
					Posicion = p_indice,
				}).ToArray();
			// Holds the result of Read so that a false value returns before current_ is replaced
			// or a row is traced.
			var v_resultado = new Expresiones.Variable(typeof(bool));
			// The call trace line is always written: each argument after the transaction appears
			// as its descriptor's FormatoLiteral around a placeholder {i}, i being its index among
			// those arguments, or as its name when it carries OutAttribute, and string.Format
			// fills placeholders from an array of all those fields, so named ones keep their slot.
			// Example: for (tx, int id, out string n) the pattern is name(L, n), L being
			// FormatoLiteral around {0}, and the array holds id_ and n_. With Traza false '>>> Sin
			// trazas' follows; with it true, header, underline and row lines are emitted.
			p_enumerador.Insertar(new Metodo("MoveNext",
				MethodAttributes.Public |
				MethodAttributes.Final |
				MethodAttributes.Virtual |
				MethodAttributes.HideBySig |
				MethodAttributes.NewSlot,
				typeof(bool),
				DefinicionParametroMetodo.ParametrosVacios,
				p_this =>
					Sentencia.Luego(
						Sentencia.Luego(
							Sentencia.LuegoSi(
								Sentencia.Luego(
									Sentencia.Luego(
										// Solamente cuando el estado es 0 inicializamos el enumerador, es decir,
										// cuando llamamos a MoveNext por primera vez.
										Sentencia.Si(Expresion.Igual(Expresion.Campo(p_this, p_estado), Expresion.Entero(0)),
											Sentencia.Luego(
												Sentencia.LuegoSi(
													Sentencia.LuegoSi(
														Sentencia.Luego(
															Sentencia.Luego(
																Sentencia.Luego(
																	Sentencia.LuegoSi(
																		Sentencia.LuegoSi(
																			Sentencia.LuegoSi(
																				Sentencia.Luego(
																					Sentencia.Luego(
																						Sentencia.Luego(
																							Sentencia.Luego(
																								Sentencia.Luego(
																									Sentencia.Luego(
																										Sentencia.Luego(
																											Sentencia.Luego(
																												Sentencia.Asignacion(v_transaccion, Expresion.Campo(p_this, p_campos[0])),
																												Sentencia.Asignacion(v_comando,
																													Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection), new IExpresion[0]))),
																											Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)))),
																										Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)),
																									Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero((int)CommandType.StoredProcedure))),
																								// Se supone que el comando está insertado en una transacción.
																								Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), Expresion.Texto(p_nombreFuncion))),
																							Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))),
																						v_parametros.
																							Select(p_parametro =>
																								Sentencia.Luego(
																									Sentencia.Luego(
																										Sentencia.Luego(
																											Sentencia.Asignacion(p_parametro.ParametroBd,
																												Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand), new IExpresion[0])),
																											Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), new IExpresion[] { p_parametro.ParametroBd })),
																										p_parametro.Descriptor.InicializacionParametroBd(p_parametro.ParametroBd, p_parametro.Parametro)),
																									Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(Expresion.Campo(p_this, p_parametro.Campo)))))),
																					Sentencia.Asignacion(Expresion.Campo(p_this, p_comando), v_comando)),
																				p_parametros.Skip(1).Any(),
																				() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
																				{
																					Expresion.Llamada("Format", typeof(string), new IExpresion[]
																					{
																						Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
																						Expresion.Texto(
																							string.Format(
																								">>> {0}({1})",
																								p_nombreFuncion,
																								p_parametros.
																									Skip(1).
																									// Pongo su nombre si el parámetro en el delegado original es Out.
																									Select((parameterInfo, index) => parameterInfo.IsDefined(typeof(OutAttribute), false) ? parameterInfo.Name : string.Format(ObtenerDescriptor(p_tipos, parameterInfo.ParameterType).FormatoLiteral, "{" + index + "}")).
																									Aggregate((a, b) => a + ", " + b))),
																						Expresion.Array<object>(p_campos.Skip(1).
																							Select(p_campo => Expresion.ComoReferencia(Expresion.Campo(p_this, p_campo))).
																							ToArray()),
																					}),
																				})),
																			!p_parametros.Skip(1).Any(),
																			() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
																			{
																				Expresion.Texto(
																					string.Format(
																						">>> {0}()",
																						p_nombreFuncion)),
																			})),
																		!p_config.Traza,
																		() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[] { Expresion.Texto(">>> Sin trazas") })),
																	Sentencia.Asignacion(v_dataReader, Expresion.Llamada(v_comando, "ExecuteReader", typeof(IDbCommand), new IExpresion[0]))),
																Sentencia.Asignacion(Expresion.Campo(p_this, p_dataReader), v_dataReader)),
															Sentencia.Asignacion(v_crono, Expresion.Llamada("StartNew", typeof(Stopwatch), new IExpresion[0]))),
														p_config.Traza,
														() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
														{
															Expresion.Texto(
																string.Format("    {0}", v_propiedades.Select((propertyInfo, index) => propertyInfo.Name).Aggregate((a, b) => a + "\t" + b))),
														})),
													p_config.Traza,
													// Imprimo el subrayado
													() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
													{
														Expresion.Texto(
															string.Format("    {0}", v_propiedades.Select((propertyInfo, index) => new string('-', propertyInfo.Name.Length)).Aggregate((a, b) => a + "\t" + b))),
													})),
												Sentencia.Asignacion(Expresion.Campo(p_this, p_estado), Expresion.Entero(1))),
											Sentencia.Luego(
												Sentencia.Asignacion(v_comando, Expresion.Campo(p_this, p_comando)),
												Sentencia.Asignacion(v_dataReader, Expresion.Campo(p_this, p_dataReader)))),
										Sentencia.Asignacion(v_resultado, Expresion.Llamada(Expresion.Campo(p_this, p_dataReader), "Read", typeof(IDataReader), new IExpresion[0]))),
									Sentencia.Si(Expresion.No(v_resultado),
										Sentencia.Return(Expresion.Entero(0)))),
								p_config.Traza,
								() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
								{
									Expresion.Llamada("Format", typeof(string), new IExpresion[]
									{
										Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
										Expresion.Texto(
											string.Format("    {0}", v_propiedades.Select((propertyInfo, index) => "{" + index + "}").Aggregate((a, b) => a + "\t" + b))),
										Expresion.Array<object>(v_propiedades.
											Select((p_propiedad, p_indice) => Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), new IExpresion[] { Expresion.Entero(p_indice) })).
											ToArray()),
									}),
								})),
							Sentencia.Asignacion(Expresion.Campo(p_this, p_current),
								Expresion.Instancia(p_tipoElemento,
									v_propiedades_.
										Select(p_propiedad => Expresion.ComoValorNet(Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), new IExpresion[] { Expresion.Entero(p_propiedad.Posicion) }), p_propiedad.Descriptor)).
										ToArray()))),
						Sentencia.Return(Expresion.Entero(1)))));
		}
		/// <summary>
		/// Defines a sealed class, not marked public, named after the delegate type plus _Item,
		/// that implements T with one private field and one read-only getter per property of T. Its
		/// constructor takes the property values in property order, which is how MoveNext builds
		/// each row's item; p_callback receives the finished type.
		/// </summary>
		private static void CrearTipoElemento(Modulo p_modulo, Type p_tipoDelegado, Type p_tipoResultado, Funcion.Config p_config, Action<Type> p_callback)
		{
			// T is the only implemented interface, and only the properties GetProperties returns
			// for it are mirrored.
			var v_interfaces = new[] { p_tipoResultado.GetGenericArguments()[0] };
			var v_tipo = p_modulo.DefinirTipo(p_tipoDelegado.Name + "_" + "Item",
				TypeAttributes.Sealed,
				typeof(object), v_interfaces, p_callback);
			// Each getter is public, virtual, final and new-slot and named get_ plus the property
			// name, so it implements the matching interface property by name and type.
			var v_propiedades = v_interfaces.
				SelectMany(p_tipoElemento => p_tipoElemento.GetProperties()).ToArray();
			// Fields are named with a leading underscore plus the property name and typed exactly
			// as the property.
			var v_campos = v_propiedades.
				Select(p_propiedad =>
				v_tipo.DefinirCampo("_" + p_propiedad.Name, p_propiedad.PropertyType, FieldAttributes.Private)).
				ToArray();
			// Argument index + 1 skips this. Example: for properties Id and Nombre, argument 1 is
			// stored in _Id and argument 2 in _Nombre.
			v_tipo.Insertar(new Constructor(
				MethodAttributes.Public |
				MethodAttributes.HideBySig |
				MethodAttributes.SpecialName |
				MethodAttributes.RTSpecialName,
				CallingConventions.HasThis,
				v_tipo.builder,
				v_propiedades.Select(p_propiedad => p_propiedad.PropertyType).ToArray(),
				p_this =>
					Sentencia.Luego(
						Sentencia.Luego(
							Sentencia.Nop(),
							v_campos.
								Select((p_campo, p_indice) =>
									new
									{
										Parametro = Expresion.Parametro(p_indice + 1, p_campo.Nombre, p_campo.Tipo, Direccion.Entrada, (IDecorable)null),
										Campo = Expresion.Campo(p_this, p_campo),
									}).
									Select(p_par =>
										Sentencia.Asignacion(p_par.Campo, p_par.Parametro))),
						Sentencia.Return())));
			// Ahora creamos las propiedades para acceder a los valores que almacenan los campos.
			v_tipo.Insertar(
				v_propiedades.
					Zip(v_campos, (p_info, p_campo) =>
						new { Nombre = p_info.Name, Campo = p_campo }).
					Select(p_par => new Propiedad(p_par.Nombre, System.Reflection.PropertyAttributes.None,
						new Metodo("get_" + p_par.Nombre,
							MethodAttributes.Public |
							MethodAttributes.Final |
							MethodAttributes.Virtual |
							MethodAttributes.HideBySig |
							MethodAttributes.NewSlot |
							MethodAttributes.SpecialName,
							p_par.Campo.Tipo,
							DefinicionParametroMetodo.ParametrosVacios,
							p_this =>
								Sentencia.Return(Expresion.Campo(p_this, p_par.Campo))))));
		}
		/// <summary>
		/// SQL-text counterpart of CrearMetodoEnumerable: builds the item and enumerator classes in
		/// the same nested order and returns a method that only constructs the enumerator; the SQL
		/// runs on its first MoveNext.
		/// </summary>
		private static MetodoDinamico CrearMetodoEnumerableSql(IDictionary<Type, IDescriptorTipo> p_tipos,
			Type p_tipoDelegado, MethodInfo p_especificacionMetodo, Type p_tipoResultado,
			ParameterInfo[] p_parametros, Funcion.Config p_config)
		{
			// Only the count is checked here; the types of the first two parameters are not
			// verified, and field 1 is later used as CommandText.
			if (p_parametros.Length < 2)
			{
				throw new InvalidOperationException("No puede crearse función si no tiene al menos los parámetros transacción y sql de tipo IDbTransaction y string respectivamente");
			}

			// Example: a delegate type named BuscarClientes traces as BuscarClientes_Sql; this
			// name appears only in trace lines, never in CommandText.
			string v_nombreFuncion = string.Format("{0}_Sql", p_tipoDelegado.Name);
			
			// Assembly and module names use the delegate type name without the _Sql suffix, the
			// same names the stored-procedure path uses.
			var v_ensamblado = new Ensamblado(p_tipoDelegado.Name + "_" + "Ensamblado", AssemblyBuilderAccess.Run);
			var v_modulo = v_ensamblado.DefinirModulo(p_tipoDelegado.Name + "_" + "Modulo");
			
			MetodoDinamico v_metodoDinamico = null;

			// Defino tipos.
			CrearTipoElemento(v_modulo, p_tipoDelegado, p_tipoResultado, p_config, p_tipoElemento =>
			CrearTipoEnumeradorSql(p_tipos, v_modulo, v_nombreFuncion,
				p_tipoDelegado, p_parametros,
				p_tipoResultado, p_tipoElemento,
				p_tipoEnumerador =>
			{
				var v_parametroTransaccion = new Expresiones.ParametroTransaccion();

				// As on the stored-procedure path, the transaction expression replaces the first
				// argument and the SQL string and query arguments follow in delegate order.
				var v_parametros = new[] { v_parametroTransaccion }.
					Concat(p_especificacionMetodo.GetParameters().
						Skip(1).Select(p_info => Expresion.Parametro(p_info)).
						Cast<Expresiones.IParametro>()).
					ToArray();
				v_metodoDinamico = new MetodoDinamico(
					p_especificacionMetodo,
					p_this => Sentencia.Return(Expresion.Instancia(p_tipoEnumerador, v_parametros)));
			}));

			// Las definiciones de tipos final...
			v_ensamblado.Generar();

			// Todo queda almacenado en v_metodoDinamico
			return v_metodoDinamico;
		}
		/// <summary>
		/// Same enumerator shape as CrearTipoEnumerador: fields, constructor, both Current getters,
		/// Reset, both GetEnumerator methods and Dispose are built the same way; only MoveNext
		/// differs, and no configuration is passed to it.
		/// </summary>
		private static void CrearTipoEnumeradorSql(IDictionary<Type, IDescriptorTipo> p_tipos, Modulo p_modulo,
			string p_nombreFuncion, Type p_tipoDelegado, ParameterInfo[] p_parametros,
			Type p_tipoResultado, Type p_tipoElemento,
			Action<Type> p_callback)
		{
			Type v_tipoEnumerador =
				typeof(IEnumerator<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
			Type v_tipoEnumerable =
				typeof(IEnumerable<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
			Type[] v_interfaces = new[]
			{
				v_tipoEnumerador, typeof(IEnumerator), v_tipoEnumerable, typeof(IEnumerable), typeof(IDisposable),
			};
			var v_enumerador = p_modulo.DefinirTipo(p_tipoDelegado.Name + "_" + "Enumerador",
				TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass,
				typeof(object), v_interfaces, p_callback);
			// Field 0 holds the transaction, field 1 the SQL text, and later fields the query
			// argument values in delegate order.
			var v_campos = p_parametros.
				Select(p_parametro =>
				v_enumerador.DefinirCampo(p_parametro.Name + "_", p_parametro.ParameterType, FieldAttributes.Private)).
				ToArray();
			var v_estado = v_enumerador.DefinirCampo("estado_", typeof(int), FieldAttributes.Private);
			Type v_tipoElementoAEnumerar = p_tipoResultado.GetGenericArguments()[0];
			var v_current = v_enumerador.DefinirCampo("current_", v_tipoElementoAEnumerar, FieldAttributes.Private);
			var v_comando = v_enumerador.DefinirCampo("command_", typeof(IDbCommand), FieldAttributes.Private);
			var v_dataReader = v_enumerador.DefinirCampo("dataReader_", typeof(IDataReader), FieldAttributes.Private);
			// Stores argument Position + 1 in each field, then sets estado_ to 0 and current_,
			// command_ and dataReader_ to null.
			var v_constructor = new Constructor(
				MethodAttributes.Public |
				MethodAttributes.HideBySig,
				CallingConventions.Standard,
				v_enumerador.builder,
				p_parametros.Select(p_parametro => p_parametro.ParameterType).ToArray(),
				p_this =>
					Sentencia.Luego(
						Sentencia.Luego(
							Sentencia.Luego(
								Sentencia.Luego(
									Sentencia.Luego(
										Sentencia.Luego(
											Sentencia.Nop(),
											p_parametros.Zip(v_campos, (p_parametro, p_campo) =>
												Sentencia.Asignacion(Expresion.Campo(p_this, p_campo), Expresion.Parametro(p_parametro, p_parametro.Position + 1)))),
										// Inicializamos el campo estado.
										Sentencia.Asignacion(Expresion.Campo(p_this, v_estado), Expresion.Entero(0))),
									// Inicializamos el actual a null.
									Sentencia.Asignacion(Expresion.Campo(p_this, v_current), Expresion.Nulo)),
								// Inicializamos el comando a nulo.
								Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)),
							// Iniciamos el dataReader a nulo.
							Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)),
						Sentencia.Return()));
			v_enumerador.Insertar(v_constructor);
			v_enumerador.Insertar(new Propiedad("Current", System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",
					MethodAttributes.Private |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot |
					MethodAttributes.SpecialName,
					typeof(object),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Return(Expresion.Campo(p_this, v_current))).
				Sobrecarga(typeof(IEnumerator).GetProperty("Current").GetGetMethod())));
			// Reset throws NotSupportedException, as on the stored-procedure enumerator.
			v_enumerador.Insertar(
				new Metodo("Reset",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					typeof(void),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Luego(
							Sentencia.Throw(typeof(NotSupportedException)),
							Sentencia.Return())));
			v_enumerador.Insertar(new Propiedad("Current", System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",
					MethodAttributes.Private |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot |
					MethodAttributes.SpecialName,
					v_tipoElementoAEnumerar,
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Return(Expresion.Campo(p_this, v_current))).
				Sobrecarga(v_tipoEnumerador.GetProperty("Current").GetGetMethod())));
			CrearMetodo__IEnumerator_MoveNextSql(
				p_tipos, p_nombreFuncion, p_tipoResultado, p_parametros, p_tipoElemento,
				v_enumerador, v_campos, v_estado, v_current, v_comando, v_dataReader);
			v_enumerador.Insertar(
				new Metodo("GetEnumerator",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					typeof(System.Collections.IEnumerator),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Luego(
							Sentencia.Throw(typeof(NotSupportedException)),
							Sentencia.Return())));
			// A new instance from the captured fields, so every enumeration runs the SQL text
			// again with the same argument values.
			v_enumerador.Insertar(
				new Metodo("GetEnumerator",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					v_tipoEnumerador,
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Return(
							Expresion.Instancia(v_constructor, v_campos.
								Select(p_campo =>
									Expresion.Campo(p_this, p_campo)).ToArray()))).
				Sobrecarga(v_tipoEnumerable.GetMethod("GetEnumerator")));
			// Releases reader then command, nulling each; the closing trace line uses the _Sql
			// name.
			v_enumerador.Insertar(
				new Metodo("Dispose",
					MethodAttributes.Public |
					MethodAttributes.Final |
					MethodAttributes.Virtual |
					MethodAttributes.HideBySig |
					MethodAttributes.NewSlot,
					typeof(void),
					DefinicionParametroMetodo.ParametrosVacios,
					p_this =>
						Sentencia.Luego(
							Sentencia.Luego(
								Sentencia.Luego(
									Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)),
										Sentencia.Luego(
											Sentencia.Llamada(Expresion.Campo(p_this, v_dataReader), "Dispose", typeof(System.IDisposable), new IExpresion[0]),
											Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo))),
									Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_comando), Expresion.Nulo)),
										Sentencia.Luego(
											Sentencia.Llamada(Expresion.Campo(p_this, v_comando), "Dispose", typeof(System.IDisposable), new IExpresion[0]),
											Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)))),
								Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[] { Expresion.Texto(string.Format("<<< {0}()", p_nombreFuncion)) })),
							Sentencia.Return())));
		}
		/// <summary>
		/// Builds MoveNext for SQL text: on the first call it runs field 1 as a CommandType.Text
		/// command with named parameters for the arguments after the SQL, then reads one row per
		/// call. Unlike the stored-procedure version, every trace line is emitted unconditionally,
		/// and the item is built either from converted columns or, for
		/// IEnumerable&lt;Funcion.IProxyDataRecord&gt;, from the reader itself.
		/// </summary>
		private static void CrearMetodo__IEnumerator_MoveNextSql(
			IDictionary<Type, IDescriptorTipo> p_tipos,
			string p_nombreFuncion, Type p_tipoResultado,
			ParameterInfo[] p_parametros, Type p_tipoElemento,
			Tipo p_enumerador, Campo[] p_campos,
			Campo p_estado, Campo p_current,
			Campo p_comando, Campo p_dataReader)
		{
			var v_comando = new Expresiones.Variable(typeof(IDbCommand));
			var v_transaccion = new Expresiones.Variable(typeof(IDbTransaction));
			// Loaded from field 1 and assigned as CommandText; CommandType is set to Text.
			var v_sql = new Expresiones.Variable(typeof(string));
			var v_coleccionParametros = new Expresiones.Variable(typeof(IDataParameterCollection));
			var v_crono = new Expresiones.Variable(typeof(Stopwatch));
			// The header, underline and row traces here are built unconditionally with Aggregate,
			// so a T without properties makes the build throw InvalidOperationException.
			var v_propiedades = p_tipoResultado.GetGenericArguments().
				SelectMany(p_interfazElemento => p_interfazElemento.GetProperties()).ToArray();
			var v_dataReader = new Expresiones.Variable(typeof(IDataReader));
			
			// v_parametros still starts with the SQL argument, so the parameter loop skips one
			// more entry; the call trace instead uses p_parametros.Skip(1) and so prints the SQL
			// text as placeholder {0}.
			var v_parametros = p_parametros.Skip(1).
				Zip(p_campos.Skip(1), (p_parametro, p_campo) =>
					new
					{
						Parametro = p_parametro,
						Campo = p_campo,
						ParametroBd = new Expresiones.Variable(typeof(IDataParameter)),
						Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType),
					}).
				ToArray();
			// Result of Read; false returns before current_ or the row trace are touched.
			var v_resultado = new Expresiones.Variable(typeof(bool));
			// Each query parameter gets ParameterName set to the delegate parameter's name before
			// its descriptor sets it up and ComoValorBd supplies the value; the finished command
			// is then passed to
			// OleDbCommandExtensions.ConvertNamedParametersToPositionalParameters before being
			// stored in command_. The two item cases use opposite conditions on the exact result
			// type: property descriptors are looked up inside the lambda for the non-proxy case,
			// and the proxy case calls the item constructor with the reader as its only argument.
			p_enumerador.Insertar(new Metodo("MoveNext",
				MethodAttributes.Public |
				MethodAttributes.Final |
				MethodAttributes.Virtual |
				MethodAttributes.HideBySig |
				MethodAttributes.NewSlot,
				typeof(bool),
				DefinicionParametroMetodo.ParametrosVacios,
				p_this =>
					Sentencia.Luego(
						Sentencia.LuegoSi(
							Sentencia.LuegoSi(
								Sentencia.Luego(
									Sentencia.Luego(
										Sentencia.Luego(
											// Solamente cuando el estado es 0 inicializamos el enumerador, es decir,
											// cuando llamamos a MoveNext por primera vez.
											Sentencia.Si(Expresion.Igual(Expresion.Campo(p_this, p_estado), Expresion.Entero(0)),
												Sentencia.Luego(
													Sentencia.Luego(
														Sentencia.Luego(
															Sentencia.Luego(
																Sentencia.Luego(
																	Sentencia.Luego(
																		Sentencia.LuegoSi(
																			Sentencia.LuegoSi(
																				Sentencia.Luego(
																					Sentencia.Luego(
																						Sentencia.Luego(
																							Sentencia.Luego(
																								Sentencia.Luego(
																									Sentencia.Luego(
																										Sentencia.Luego(
																											Sentencia.Luego(
																												Sentencia.Luego(
																													Sentencia.Luego(
																														Sentencia.Asignacion(v_transaccion, Expresion.Campo(p_this, p_campos[0])),
																														Sentencia.Asignacion(v_sql, Expresion.Campo(p_this, p_campos[1]))),
																													Sentencia.Asignacion(v_comando,
																														Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection), new IExpresion[0]))),
																												Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)))),
																											Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)),
																										Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero((int)CommandType.Text))),
																									// Se supone que el comando está insertado en una transacción.
																									Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), v_sql)),
																								Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))),
																							// El primer parámetro tras la transacción es la sentencia SQL, no un parámetro de la consulta.
																							v_parametros.Skip(1).
																								Select(p_parametro =>
																									Sentencia.Luego(
																										Sentencia.Luego(
																											Sentencia.Luego(
																												Sentencia.Luego(
																													Sentencia.Asignacion(p_parametro.ParametroBd,
																														Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand), new IExpresion[0])),
																													Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), new IExpresion[] { p_parametro.ParametroBd })),
																												Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "ParameterName", typeof(IDataParameter)), Expresion.Texto(p_parametro.Parametro.Name))),
																											p_parametro.Descriptor.InicializacionParametroBd(p_parametro.ParametroBd, p_parametro.Parametro)),
																										Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(Expresion.Campo(p_this, p_parametro.Campo)))))),
																						Sentencia.Llamada(
																							"ConvertNamedParametersToPositionalParameters", typeof(OleDbCommandExtensions), new IExpresion[] { v_comando })),
																					Sentencia.Asignacion(Expresion.Campo(p_this, p_comando), v_comando)),
																				p_parametros.Skip(1).Any(),
																				() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
																				{
																					Expresion.Llamada("Format", typeof(string), new IExpresion[]
																					{
																						Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
																						Expresion.Texto(
																							string.Format(
																								">>> {0}({1})",
																								p_nombreFuncion,
																								p_parametros.
																									Skip(1).
																									// Pongo su nombre si el parámetro en el delegado original es Out.
																									Select((parameterInfo, index) => parameterInfo.IsDefined(typeof(OutAttribute), false) ? parameterInfo.Name : string.Format(ObtenerDescriptor(p_tipos, parameterInfo.ParameterType).FormatoLiteral, "{" + index + "}")).
																									Aggregate((a, b) => a + ", " + b))),
																						Expresion.Array<object>(p_campos.Skip(1).
																							Select(p_campo => Expresion.ComoReferencia(Expresion.Campo(p_this, p_campo))).
																							ToArray()),
																					}),
																				})),
																			!p_parametros.Skip(1).Any(),
																			() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
																			{
																				Expresion.Texto(
																					string.Format(
																						">>> {0}()",
																						p_nombreFuncion)),
																			})),
																		Sentencia.Asignacion(v_dataReader, Expresion.Llamada(v_comando, "ExecuteReader", typeof(IDbCommand), new IExpresion[0]))),
																	Sentencia.Asignacion(Expresion.Campo(p_this, p_dataReader), v_dataReader)),
																Sentencia.Asignacion(v_crono, Expresion.Llamada("StartNew", typeof(Stopwatch), new IExpresion[0]))),
															Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
															{
																Expresion.Texto(
																	string.Format("    {0}", v_propiedades.Select((propertyInfo, index) => propertyInfo.Name).Aggregate((a, b) => a + "\t" + b))),
															})),
														Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
														{
															Expresion.Texto(
																string.Format("    {0}", v_propiedades.Select((propertyInfo, index) => new string('-', propertyInfo.Name.Length)).Aggregate((a, b) => a + "\t" + b))), // Imprimo el subrayado
														})),
													Sentencia.Asignacion(Expresion.Campo(p_this, p_estado), Expresion.Entero(1))),
												Sentencia.Luego(
													Sentencia.Asignacion(v_comando, Expresion.Campo(p_this, p_comando)),
													Sentencia.Asignacion(v_dataReader, Expresion.Campo(p_this, p_dataReader)))),
											Sentencia.Asignacion(v_resultado, Expresion.Llamada(Expresion.Campo(p_this, p_dataReader), "Read", typeof(IDataReader), new IExpresion[0]))),
										Sentencia.Si(Expresion.No(v_resultado),
											Sentencia.Return(Expresion.Entero(0)))),
									Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
									{
										Expresion.Llamada("Format", typeof(string), new IExpresion[]
										{
											Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
											Expresion.Texto(
												string.Format("    {0}", v_propiedades.Select((propertyInfo, index) => "{" + index + "}").Aggregate((a, b) => a + "\t" + b))),
											Expresion.Array<object>(v_propiedades.
												Select((p_propiedad, p_indice) => Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), new IExpresion[] { Expresion.Entero(p_indice) })).
												ToArray()),
										}),
									})),
								p_tipoResultado != typeof(IEnumerable<Funcion.IProxyDataRecord>),
								() => Sentencia.Asignacion(Expresion.Campo(p_this, p_current),
									Expresion.Instancia(p_tipoElemento,
										v_propiedades.Select((p_propiedad, p_indice) => new
											{
												Descriptor = ObtenerDescriptor(p_tipos, p_propiedad.PropertyType),
												Posicion = p_indice,
											}).ToArray().
											Select(p_propiedad => Expresion.ComoValorNet(Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), new IExpresion[] { Expresion.Entero(p_propiedad.Posicion) }), p_propiedad.Descriptor)).ToArray()))),
							p_tipoResultado == typeof(IEnumerable<Funcion.IProxyDataRecord>),
							// El elemento envuelve directamente al lector de datos.
							() => Sentencia.Asignacion(Expresion.Campo(p_this, p_current),
								Expresion.Instancia(p_tipoElemento, new IExpresion[] { v_dataReader }))),
						Sentencia.Return(Expresion.Entero(1)))));
		}
		/// <summary>
		/// Builds the body for a non-enumerable delegate: it traces the call, creates a command on
		/// the transaction's connection, adds a return-value parameter when the method is not void
		/// and one named parameter per argument after the transaction, runs ExecuteNonQuery, copies
		/// output and in-out values back into the arguments, converts the return value, disposes
		/// the command and traces outputs and elapsed time. Trace lines here are emitted regardless
		/// of p_config.
		/// </summary>
		private static MetodoDinamico CrearMetodoNonQuery(IDictionary<Type, IDescriptorTipo> p_tipos,
			string p_nombreFuncion, MethodInfo p_metodo, ParameterInfo[] p_parametros, Funcion.Config p_config)
		{
			// Expression for the delegate's first argument; its Connection creates the command,
			// which is then given that connection and enlisted by setting Transaction.
			var v_transaccion = new Expresiones.ParametroTransaccion();
			// One entry per argument after the transaction, each with its own IDataParameter local
			// and a descriptor; ObtenerDescriptor strips by-ref, so ref and out arguments use
			// their element type's descriptor.
			var v_parametros = p_parametros.Skip(1).Select(p_parametro =>
				new
				{
					Parametro = Expresion.Parametro(p_parametro),
					ParametroBd = new Expresiones.Variable(typeof(IDataParameter)),
					Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType),
				}).ToArray();
			// In-out arguments count as outputs: after execution their Value is converted with
			// ComoValorNet and assigned back to the argument, then traced.
			var v_parametrosDeSalida = v_parametros.
				Where(p_parametro => p_parametro.Parametro.DeSalida || p_parametro.Parametro.DeEntradaSalida).ToArray();
			Expresiones.Variable v_resultado = null;
			IDescriptorTipo v_descriptorResultado = null;
			Expresiones.Variable v_parametroResultado = null;
			// Only for a non-void return type: the value comes from an extra parameter with
			// Direction ReturnValue, set up by the descriptor with the method's ReturnParameter
			// and converted into v_resultado; for void, v_resultado stays null and is passed as
			// null to the final Return.
			if (!p_metodo.ReturnType.Equals(typeof(void)))
			{
				v_descriptorResultado = ObtenerDescriptor(p_tipos, p_metodo.ReturnType);
				v_resultado = new Expresiones.Variable(p_metodo.ReturnType);
				v_parametroResultado = new Expresiones.Variable(typeof(IDataParameter));
			}
			// The command is disposed and nulled in two places: in the outer catch before
			// rethrowing, and after the try on success. On failure the inner catch first writes
			// 'Error {0} al ejecutar name:\n{1}\n{2}' filled with the exception type, message and
			// stack trace, then '!!! name()', so no output or closing '<<<' line is written and
			// the stopwatch is not stopped.
			var v_comando = new Expresiones.Variable(typeof(IDbCommand));
			// When there is a return value its parameter is added to this collection first, before
			// the declared parameters; those are all added regardless of direction, each named
			// after the delegate parameter and given the direction from
			// ObtenerDireccionParametroBd, while only input and in-out ones get a Value.
			var v_coleccionParametros = new Expresiones.Variable(typeof(IDataParameterCollection));
			// Started before the command is created and stopped after it is disposed, so the
			// elapsed time in the closing trace line covers setup, execution and output
			// conversion.
			var v_crono = new Expresiones.Variable(typeof(Stopwatch));
			// Posición en la traza del valor de un parámetro: solo se pasan los valores de los parámetros de entrada.
			Func<int, string> v_marcador = p_indice =>
				"{" + v_parametros.Take(p_indice).Count(p_anterior => p_anterior.Parametro.DeEntrada || p_anterior.Parametro.DeEntradaSalida) + "}";
			// The opening trace lists arguments in order: inputs as FormatoLiteral around a
			// placeholder, outputs by name, in-out as name:= plus the literal; the value array
			// holds only inputs and in-outs, so v_marcador numbers a placeholder by the inputs
			// before it. Example: for (a input, b output, c input), a gets {0}, b shows as b, c
			// gets {1}, and the array is [a, c]. On success each output is traced as 'name =
			// value', then '<<< name() = value   // Tiempo transcurrido: t', or for void the same
			// without a value.
			Func<This, ISentencia> v_funcion = p_this =>
				Sentencia.Luego(
					Sentencia.LuegoSi(
						Sentencia.LuegoSi(
							Sentencia.Luego(
								Sentencia.Luego(
									Sentencia.Luego(
										Sentencia.Luego(
											Sentencia.Luego(
												Sentencia.Luego(
													Sentencia.Luego(
														Sentencia.LuegoSi(
															Sentencia.LuegoSi(
																Sentencia.Nop(),
																// Solo hacemos un WriteLine con argumentos si hay parámetros para mostrar...
																v_parametros.Any(),
																() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
																{
																	Expresion.Llamada("Format", typeof(string), new IExpresion[]
																	{
																		Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
																		Expresion.Texto(
																			string.Format(
																				">>> {0}({1})",
																				p_nombreFuncion,
																				v_parametros.
																					Select((p_parametro, p_indice) => 
																						p_parametro.Parametro.DeSalida || p_parametro.Parametro.DeEntradaSalida
																						? p_parametro.Parametro.Nombre + (p_parametro.Parametro.DeEntradaSalida ? ":=" + string.Format(p_parametro.Descriptor.FormatoLiteral, v_marcador(p_indice)) : "")
																						: string.Format(p_parametro.Descriptor.FormatoLiteral, v_marcador(p_indice))).
																					Aggregate((a, b) => a + ", " + b))),
																		Expresion.Array<object>(v_parametros.
																			Where(p_parametro => p_parametro.Parametro.DeEntrada || p_parametro.Parametro.DeEntradaSalida).
																			Select(p_parametro => p_parametro.Descriptor.ComoValorBd(p_parametro.Parametro)).
																			ToArray()),
																	}),
																})),
															// ... y este otro WriteLine para comandos sin parámetros.
															!v_parametros.Any(),
															() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
															{
																Expresion.Texto(
																	string.Format(
																		">>> {0}()",
																		p_nombreFuncion)),
															})),
														Sentencia.Asignacion(v_crono, Expresion.Llamada("StartNew", typeof(Stopwatch), new IExpresion[0]))),
													Sentencia.Asignacion(v_comando, Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection), new IExpresion[0]))),
												Sentencia.Try(
													Sentencia.Luego(
														Sentencia.LuegoSi(
															Sentencia.Luego(
																Sentencia.Luego(
																	Sentencia.Luego(
																		Sentencia.LuegoSi(
																			// Inicializamos el comando y obtenemos su colección de parámetros.
																			Sentencia.Luego(
																				Sentencia.Luego(
																					Sentencia.Luego(
																						Sentencia.Luego(
																							Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction))),
																							Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)),
																						Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero((int)CommandType.StoredProcedure))),
																					// Se supone que el comando está insertado en una transacción.
																					Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), Expresion.Texto(p_nombreFuncion))),
																				Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))),
																			// Creamos el parámetro de retorno si es distinto de void y lo insertamos en la colección.
																			!p_metodo.ReturnType.Equals(typeof(void)),
																			() => Sentencia.Luego(
																				Sentencia.Luego(
																					Sentencia.Luego(
																						Sentencia.Asignacion(v_parametroResultado, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand), new IExpresion[0])),
																						Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), new IExpresion[] { v_parametroResultado })),
																					v_descriptorResultado.InicializacionParametroBd(v_parametroResultado, p_metodo.ReturnParameter)),
																				Sentencia.Asignacion(Expresion.Propiedad(v_parametroResultado, "Direction", typeof(IDataParameter)), Expresion.Entero((int)ParameterDirection.ReturnValue)))),
																		v_parametros.
																			Select(p_parametro =>
																				// Aquí se crean TODOS los parámetros independientemente de la dirección.
																				Sentencia.LuegoSi(
																					Sentencia.Luego(
																						Sentencia.Luego(
																							Sentencia.Luego(
																								Sentencia.Luego(
																									Sentencia.Asignacion(p_parametro.ParametroBd, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand), new IExpresion[0])),
																									Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), new IExpresion[] { p_parametro.ParametroBd })),
																								Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "ParameterName", typeof(IDataParameter)), Expresion.Texto(p_parametro.Parametro.Nombre))),
																							p_parametro.Descriptor.InicializacionParametroBd(p_parametro.ParametroBd, p_parametro.Parametro)),
																						Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Direction", typeof(IDataParameter)), Expresion.Entero((int)ObtenerDireccionParametroBd(p_parametro.Parametro)))),
																					// Inicializamos aquí los valores de los parámetros de entrada.
																					// Los de salida se leen de los Value obtenidos al terminar la ejecución.
																					p_parametro.Parametro.DeEntrada || p_parametro.Parametro.DeEntradaSalida,
																					() => Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(p_parametro.Parametro))))),
																	Sentencia.Try(
																		Sentencia.Llamada(v_comando, "ExecuteNonQuery", typeof(IDbCommand), new IExpresion[0]),
																		new Catch[]
																		{
																			Sentencia.Catch<Exception>(p_excepcion =>
																				Sentencia.Luego(
																					Sentencia.Luego(
																						Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
																						{
																							Expresion.Llamada("Format", typeof(string), new IExpresion[]
																							{
																								Expresion.Texto(
																									string.Format("Error {{0}} al ejecutar {0}:\n{{1}}\n{{2}}", p_nombreFuncion)),
																								Expresion.Llamada(p_excepcion, "GetType", typeof(object), new IExpresion[0]),
																								Expresion.Propiedad(p_excepcion, "Message", typeof(Exception)),
																								Expresion.Propiedad(p_excepcion, "StackTrace", typeof(Exception)),
																							}),
																						}),
																						Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
																						{
																							Expresion.Texto(
																								string.Format("!!! {0}()", p_nombreFuncion)),
																						})),
																					Sentencia.Rethrow())),
																		})),
																v_parametrosDeSalida.
																	Select(p_parametro =>
																		Sentencia.Asignacion(p_parametro.Parametro, Expresion.ComoValorNet(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor)))),
															// Obtenemos el resultado, que también es un parámetro de la colección.
															!p_metodo.ReturnType.Equals(typeof(void)),
															() => Sentencia.Asignacion(v_resultado, Expresion.ComoValorNet(Expresion.Propiedad(v_parametroResultado, "Value", typeof(IDataParameter)), v_descriptorResultado))),
														Sentencia.Catch<Exception>(p_excepcion =>
															Sentencia.Luego(
																Sentencia.Luego(
																	// Dispose del comando creado por esta función.
																	Sentencia.Llamada(v_comando, "Dispose", typeof(System.IDisposable), new IExpresion[0]),
																	Sentencia.Asignacion(v_comando, Expresion.Nulo)),
																Sentencia.Rethrow()))))),
											// Dispose del comando creado por esta función.
											Sentencia.Llamada(v_comando, "Dispose", typeof(System.IDisposable), new IExpresion[0])),
										Sentencia.Asignacion(v_comando, Expresion.Nulo)),
									Sentencia.Llamada(v_crono, "Stop", typeof(Stopwatch), new IExpresion[0])),
								v_parametrosDeSalida.
									Select(p_parametro =>
										Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
										{
											Expresion.Llamada("Format", typeof(string), new IExpresion[]
											{
												Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
												Expresion.Texto(
													string.Format("    {0} = {1}",
														p_parametro.Parametro.Nombre,
														string.Format(p_parametro.Descriptor.FormatoLiteral, "{0}"))),
												Expresion.Array<object>(new IExpresion[]
												{
													Expresion.ComoReferencia(Expresion.ComoValorNet(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor)),
												}),
											}),
										}))),
							!p_metodo.ReturnType.Equals(typeof(void)),
							() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
							{
								Expresion.Llamada("Format", typeof(string), new IExpresion[]
								{
									Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
									Expresion.Texto(
										string.Format("<<< {0}() = {1}   // Tiempo transcurrido: {{1}}",
											p_nombreFuncion,
											string.Format(v_descriptorResultado.FormatoLiteral, "{0}"))),
									Expresion.Array<object>(new IExpresion[]
									{
										Expresion.ComoReferencia(Expresion.ComoValorNet(Expresion.Propiedad(v_parametroResultado, "Value", typeof(IDataParameter)), v_descriptorResultado)),
										Expresion.ComoReferencia(Expresion.Propiedad(v_crono, "Elapsed", typeof(Stopwatch))),
									}),
								}),
							})),
						p_metodo.ReturnType.Equals(typeof(void)),
						() => Sentencia.Llamada("WriteLine", typeof(System.Diagnostics.Trace), new IExpresion[]
						{
							Expresion.Llamada("Format", typeof(string), new IExpresion[]
							{
								Expresion.Texto(
									string.Format("<<< {0}()   // Tiempo transcurrido: {{0}}",
										p_nombreFuncion)),
								Expresion.ComoReferencia(Expresion.Propiedad(v_crono, "Elapsed", typeof(Stopwatch))),
							}),
						})),
					Sentencia.Return(v_resultado));
			// v_funcion receives the this expression of the generated method and returns its whole
			// body; MetodoDinamico pairs it with the delegate's Invoke signature.
			return new MetodoDinamico(p_metodo, v_funcion);
		}
		/// <summary>
		/// Maps the expression's direction to ADO.NET: Entrada to Input, Salida to Output, and any
		/// other value to InputOutput; ReturnValue never comes from here, since the return
		/// parameter's direction is set separately.
		/// </summary>
		private static ParameterDirection ObtenerDireccionParametroBd(IParametro p_parametro)
		{
			switch (p_parametro.Direccion)
			{
				case Expresiones.Direccion.Entrada:
					return ParameterDirection.Input;
				case Expresiones.Direccion.Salida:
					return ParameterDirection.Output;
				default:
					return ParameterDirection.InputOutput;
			}
		}
	}
}
