/*
 * Builds delegates at runtime that call Oracle stored procedures or run SQL text inside an
 * IDbTransaction, emitting their code with the Ensamblado, Modulo, Tipo, Sentencia and Expresion
 * builders. A factory closure takes a delegate type and a Config, and the return type of the
 * delegate's Invoke method picks the shape. A result of IEnumerable<T> gets a generated item class
 * that implements T and a generated enumerator class. That enumerator runs the command on its
 * first MoveNext and yields one item per row. Any other result gets a body that runs one stored
 * procedure, binds input, output and return parameters, and copies results back. The first
 * delegate parameter always carries the transaction, and the rest become database parameters
 * converted by the IDescriptorTipo registered for their type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.OleDb;
using Dalrazo.B2B.BaseController.Bd.Sentencias;
using Dalrazo.TiposDocumentos;
using static Dalrazo.B2B.BaseController.Funcion;

namespace Dalrazo.B2B.BaseController.Bd.OracleClient
{
	/// <summary>
	/// Keeps no state of its own: each call of a returned factory closure generates new code, and
	/// for enumerable results that includes a new dynamic assembly.
	/// </summary>
	internal static class FactoriaMetodosOracleClient
	{
		/// <summary>
		/// The closure captures the descriptor table and the connection type string; each call with
		/// a delegate type and a Config goes through Crear.
		/// </summary>
		public static Func<Type,Config, Delegate> CrearFactoria(IDictionary<Type,IDescriptorTipo> p_tipos,string p_tipoConexion)
		{
			return (p_tipoDelegado,p_config)=>Crear(p_tipos,p_tipoDelegado,p_config,p_tipoConexion);
		}

		/// <summary>
		/// Takes the procedure name from NombreAttribute when the delegate type carries one,
		/// otherwise from the delegate type's own name, then chooses the path by the Invoke return
		/// type.
		/// </summary>
		private static Delegate Crear(IDictionary<Type,IDescriptorTipo> p_tipos,Type p_tipoDelegado,Config p_config,string p_tipoConexion)
		{
			// A delegate type's Invoke method has the delegate's call signature, so its parameters
			// and return type describe the database call.
			MethodInfo v_especificacionMetodo=p_tipoDelegado.GetMethod("Invoke");
			// With false, inherited attributes are ignored; SingleOrDefault throws if more than
			// one NombreAttribute is found.
			NombreAttribute v_nombreFuncionAtt=(NombreAttribute)p_tipoDelegado.GetCustomAttributes(typeof(NombreAttribute),false).SingleOrDefault();
			string v_nombreFuncion=(v_nombreFuncionAtt!=null)?v_nombreFuncionAtt.Nombre:p_tipoDelegado.Name;
			Type v_tipoResultado=v_especificacionMetodo.ReturnType;
			ParameterInfo[] v_parametros=v_especificacionMetodo.GetParameters();
			MetodoDinamico v_metodoDinamico;
			// Only the open IEnumerable<> definition is matched, so a List<T> or IList<T> result
			// goes to the non-query path and needs a descriptor for that type.
			if(v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition()==typeof(IEnumerable<>))
				v_metodoDinamico=CrearMetodoEnumerable(p_tipos,v_nombreFuncion,p_tipoDelegado,v_especificacionMetodo,v_tipoResultado,v_parametros,p_config);
			else
				v_metodoDinamico=CrearMetodoNonQuery(p_tipos,v_nombreFuncion,v_especificacionMetodo,v_parametros,p_config);
			// Turns the generated body into a delegate of the requested type.
			return v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
		}

		/// <summary>
		/// Same closure shape as CrearFactoria, but for delegates whose second argument is SQL text
		/// supplied at call time.
		/// </summary>
		public static Func<Type,Config, Delegate> CrearFactoriaSql(IDictionary<Type,IDescriptorTipo> p_tipos,string p_tipoConexion)
		{
			return (p_tipoDelegado,p_config)=>CrearSql(p_tipos,p_tipoDelegado,p_config,p_tipoConexion);
		}

		/// <summary>
		/// No NombreAttribute is read here, and any result other than IEnumerable&lt;T&gt; throws
		/// NotSupportedException while the delegate is being generated.
		/// </summary>
		private static Delegate CrearSql(IDictionary<Type,IDescriptorTipo> p_tipos,Type p_tipoDelegado,Config p_config,string p_tipoConexion)
		{
			MethodInfo v_especificacionMetodo=p_tipoDelegado.GetMethod("Invoke");
			Type v_tipoResultado=v_especificacionMetodo.ReturnType;
			ParameterInfo[] v_parametros=v_especificacionMetodo.GetParameters();
			MetodoDinamico v_metodoDinamico;
			if(v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition()==typeof(IEnumerable<>))
				v_metodoDinamico=CrearMetodoEnumerableSql(p_tipos,p_tipoDelegado,v_especificacionMetodo,v_tipoResultado,v_parametros,p_config);
			else
				throw new NotSupportedException();
			return v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
		}

		/// <summary>
		/// Returns the descriptor that converts a .NET type to and from database values; ref and
		/// out parameters report a by-ref type, so an out int parameter (type int&amp;) looks up
		/// int; a type missing from the table makes the indexer throw KeyNotFoundException and
		/// generation stops.
		/// </summary>
		private static IDescriptorTipo ObtenerDescriptor(IDictionary<Type,IDescriptorTipo> p_tipos,Type p_tipo)
		{
			if(p_tipo.IsByRef)
				p_tipo=p_tipo.GetElementType();
			return p_tipos[p_tipo];
		}

		/// <summary>
		/// Builds one dynamic assembly holding the item class and the enumerator class, plus a
		/// MetodoDinamico whose body only returns a new enumerator made from the call's arguments,
		/// so invoking the delegate touches no database; the procedure runs only when enumeration
		/// starts.
		/// </summary>
		private static MetodoDinamico CrearMetodoEnumerable(IDictionary<Type,IDescriptorTipo> p_tipos,string p_nombreFuncion,Type p_tipoDelegado,MethodInfo p_especificacionMetodo,Type p_tipoResultado,ParameterInfo[] p_parametros,Config p_config)
		{
			// One assembly and one module per delegate type, named after it;
			// AssemblyBuilderAccess.Run lets the types run but not be saved.
			Ensamblado v_ensamblado=new Ensamblado(p_tipoDelegado.Name+"_Ensamblado",AssemblyBuilderAccess.Run);
			Modulo v_modulo=v_ensamblado.DefinirModulo(p_tipoDelegado.Name+"_Modulo");
			// Assigned inside the innermost callback below; it stays null until both callbacks
			// have run.
			MetodoDinamico v_metodoDinamico=null;
			// The enumerator is defined inside the item type's callback because its MoveNext needs
			// the item Type to build rows, and the delegate body is built inside the enumerator's
			// callback because it constructs that enumerator type.
			CrearTipoElemento(v_modulo,p_tipoDelegado,p_tipoResultado,p_config,p_tipoElemento=>{
				CrearTipoEnumerador(p_tipos,v_modulo,p_nombreFuncion,p_tipoDelegado,p_parametros,p_tipoResultado,p_tipoElemento,p_config,p_tipoEnumerador=>{
					var v_parametroTransaccion=new ParametroTransaccion();
					// DefaultIfEmpty on the empty sequence yields just the transaction parameter,
					// so the argument list is [transaction, p1, p2, ...]: the transaction stands
					// for the first Invoke parameter and the others follow in order, which matches
					// the enumerator constructor, since that takes every delegate parameter.
					IParametro[] v_parametros=Enumerable.Empty<IParametro>().DefaultIfEmpty(v_parametroTransaccion).Concat(p_especificacionMetodo.GetParameters().Skip(1).Select(p_info=>Expresion.Parametro(p_info)).Cast<IParametro>()).ToArray();
					// The generated delegate body is a single return of a new enumerator instance.
					v_metodoDinamico=new MetodoDinamico(p_especificacionMetodo,self=>Sentencia.Return(Expresion.Instancia(p_tipoEnumerador,v_parametros)));
				});
			});
			// Called after the type definitions and their callbacks are registered and before the
			// method is handed to GenerarDelegado.
			v_ensamblado.Generar();
			return v_metodoDinamico;
		}

		/// <summary>
		/// Defines the enumerator class for a procedure that returns rows through a ref cursor. The
		/// class is also its own IEnumerable&lt;T&gt;: the delegate returns an instance, and
		/// GetEnumerator builds a fresh copy from the saved arguments, so each foreach starts in
		/// state 0 and runs the procedure again. Fields hold every delegate argument, with the
		/// transaction first, plus the state flag, the current item, and the command, cursor and
		/// reader that Dispose releases.
		/// </summary>
		private static void CrearTipoEnumerador(IDictionary<Type,IDescriptorTipo> p_tipos,Modulo p_modulo,string p_nombreFuncion,Type p_tipoDelegado,ParameterInfo[] p_parametros,Type p_tipoResultado,Type p_tipoElemento,Config p_config,Action<Type> p_callback)
		{
			Type[] v_argumentosGenericos=p_tipoResultado.GetGenericArguments();
			Type v_tipoEnumeradorGenerico=typeof(IEnumerator<>).MakeGenericType(v_argumentosGenericos);
			Type v_tipoEnumerableGenerico=typeof(IEnumerable<>).MakeGenericType(v_argumentosGenericos);
			// The class is both the sequence and the cursor over it, so both the generic and the
			// non-generic interface pairs are listed, along with IDisposable.
			Type[] v_interfaces=new Type[]{v_tipoEnumeradorGenerico,typeof(IEnumerator),v_tipoEnumerableGenerico,typeof(IEnumerable),typeof(IDisposable)};
			Tipo v_enumerador=p_modulo.DefinirTipo(p_tipoDelegado.Name+"_Enumerador",TypeAttributes.Public|TypeAttributes.Sealed|TypeAttributes.AutoClass,typeof(object),v_interfaces,p_callback);
			// One private field per delegate parameter, named after it with a trailing underscore;
			// index 0 holds the transaction, and from index 1 the fields line up with the
			// procedure parameters, an order MoveNext depends on.
			Campo[] v_campos=p_parametros.Select(p_parametro=>v_enumerador.DefinirCampo(p_parametro.Name+"_",p_parametro.ParameterType,FieldAttributes.Private)).ToArray();
			// 0 until the first MoveNext has run the procedure, 1 afterwards; MoveNext branches on
			// it so the command executes only once per enumerator.
			Campo v_estado=v_enumerador.DefinirCampo("estado_",typeof(int),FieldAttributes.Private);
			Type v_tipoCurrent=p_tipoResultado.GetGenericArguments()[0];
			// Typed as T, the element interface, and returned by both Current getters.
			Campo v_current=v_enumerador.DefinirCampo("current_",v_tipoCurrent,FieldAttributes.Private);
			// Stored as fields because MoveNext's locals do not survive between calls, and Dispose
			// must be able to reach them.
			Campo v_comando=v_enumerador.DefinirCampo("command_",typeof(IDbCommand),FieldAttributes.Private);
			// The ODP.NET managed ref-cursor type is resolved from its assembly-qualified name at
			// generation time; Type.GetType returns null when that assembly cannot be loaded.
			Campo v_oracleRefCursor=v_enumerador.DefinirCampo("oracleRefCursor_",Type.GetType("Oracle.ManagedDataAccess.Types.OracleRefCursor,Oracle.ManagedDataAccess"),FieldAttributes.Private);
			Campo v_dataReader=v_enumerador.DefinirCampo("dataReader_",typeof(IDataReader),FieldAttributes.Private);
			// Copies each argument into its field, reading argument Position+1 because argument 0
			// of an instance constructor is this, then sets the state to 0 and the current item
			// and every database handle to null.
			Constructor v_constructor=new Constructor(MethodAttributes.Public|MethodAttributes.HideBySig,
				CallingConventions.Standard,v_enumerador.builder,p_parametros.Select(p_parametro=>p_parametro.ParameterType).ToArray(),
				self=>Sentencias.Sentencia.Luego(
				Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Nop(),p_parametros.Zip(v_campos,(p_parametro,p_campo)=>Sentencias.Sentencia.Asignacion(Expresion.Campo(self,p_campo),Expresion.Parametro(p_parametro,p_parametro.Position+1)))),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_estado),Expresion.Entero(0))),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_current),Expresion.Nulo)),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_comando),Expresion.Nulo)),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_oracleRefCursor),Expresion.Nulo)),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_dataReader),Expresion.Nulo)),
				Sentencias.Sentencia.Return()));
			// The constructor object is kept in v_constructor because the generic GetEnumerator
			// below calls it to clone the enumerator.
			v_enumerador.Insertar(v_constructor);
			// Private, explicitly mapped implementation of the non-generic IEnumerator.Current
			// getter, returning the same current_ field as the typed getter.
			v_enumerador.Insertar(new Propiedad("Current",System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",MethodAttributes.Private|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot|MethodAttributes.SpecialName,typeof(object),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Return(Expresion.Campo(self,v_current))).Sobrecarga(typeof(IEnumerator).GetProperty("Current").GetGetMethod())));
			// Reset throws NotSupportedException because an IDataReader only moves forward; to
			// start over, enumerate again, which builds a new instance.
			v_enumerador.Insertar(new Metodo("Reset",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(void),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Luego(Sentencias.Sentencia.Throw(typeof(NotSupportedException)),Sentencias.Sentencia.Return())));
			// Typed IEnumerator<T>.Current, mapped to that interface's getter; before the first
			// MoveNext it returns null.
			v_enumerador.Insertar(new Propiedad("Current",System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",MethodAttributes.Private|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot|MethodAttributes.SpecialName,v_tipoCurrent,DefinicionParametroMetodo.ParametrosVacios,
				self=>Sentencias.Sentencia.Return(Expresion.Campo(self,v_current))).Sobrecarga(v_tipoEnumeradorGenerico.GetProperty("Current").GetGetMethod())));
			// Generated separately but given the same field objects, so the constructor, MoveNext
			// and Dispose all work on one shared state.
			CrearMetodo__IEnumerator_MoveNext(p_tipos,p_nombreFuncion,p_tipoResultado,p_parametros,p_tipoElemento,v_enumerador,v_campos,v_estado,v_current,v_comando,v_oracleRefCursor,v_dataReader,p_config);
			// The non-generic GetEnumerator throws NotSupportedException, so only code that
			// enumerates through IEnumerable<T>, such as a typed foreach or LINQ, can read the
			// rows.
			v_enumerador.Insertar(new Metodo("GetEnumerator",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(IEnumerator),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Luego(Sentencias.Sentencia.Throw(typeof(NotSupportedException)),Sentencias.Sentencia.Return())));
			// Returns a new enumerator built from the stored argument fields rather than this, so
			// foreach never advances the instance the delegate returned, and each enumeration runs
			// the procedure anew.
			v_enumerador.Insertar(new Metodo("GetEnumerator",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,v_tipoEnumeradorGenerico,DefinicionParametroMetodo.ParametrosVacios,
				self=>Sentencias.Sentencia.Return(Expresion.Instancia(v_constructor,v_campos.Select(p_campo=>Expresion.Campo(self,p_campo)).ToArray()))).Sobrecarga(v_tipoEnumerableGenerico.GetMethod("GetEnumerator")));
			// Releases the cursor, then the reader, then the command, skipping any that are null
			// and nulling each after disposal, so calling it twice or before any MoveNext disposes
			// nothing extra; it always writes the closing '<<< name()' trace line.
			v_enumerador.Insertar(new Metodo("Dispose",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(void),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(
					Sentencias.Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(self,v_oracleRefCursor),Expresion.Nulo)),
						Sentencias.Sentencia.Luego(Sentencias.Sentencia.Llamada(Expresion.Campo(self,v_oracleRefCursor),"Dispose",typeof(IDisposable)),
						Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_oracleRefCursor),Expresion.Nulo))),
					Sentencias.Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(self,v_dataReader),Expresion.Nulo)),
						Sentencias.Sentencia.Luego(Sentencias.Sentencia.Llamada(Expresion.Campo(self,v_dataReader),"Dispose",typeof(IDisposable)),
						Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_dataReader),Expresion.Nulo)))),
					Sentencias.Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(self,v_comando),Expresion.Nulo)),
						Sentencias.Sentencia.Luego(Sentencias.Sentencia.Llamada(Expresion.Campo(self,v_comando),"Dispose",typeof(IDisposable)),
						Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_comando),Expresion.Nulo)))),
					Sentencias.Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(String.Format("<<< {0}()",p_nombreFuncion)))),
					Sentencias.Sentencia.Return())));
		}

		/// <summary>
		/// Generates MoveNext for the ref-cursor path. The first call creates a command on the
		/// transaction's connection and binds the arguments, then an output ref-cursor parameter.
		/// It executes the command, opens a reader over the cursor and keeps command, cursor and
		/// reader in fields. Every call then reads one row and, if there is one, builds the item
		/// from its columns. Column i of the cursor feeds the i-th property of the item interface,
		/// so the procedure's select list must follow that property order.
		/// </summary>
		private static void CrearMetodo__IEnumerator_MoveNext(IDictionary<Type,IDescriptorTipo> p_tipos,string p_nombreFuncion,Type p_tipoResultado,ParameterInfo[] p_parametros,Type p_tipoElemento,Tipo p_enumerador,Campo[] p_campos,Campo p_estado,Campo p_current,Campo p_comando,Campo p_oracleRefCursor,Campo p_dataReader,Config p_config)
		{
			// Each Variable is a local of the generated MoveNext and is lost when the call
			// returns; whatever later calls need is copied into fields.
			Variable v_transaccion=new Variable(typeof(IDbTransaction));
			Variable v_comando=new Variable(typeof(IDbCommand));
			Variable v_coleccionParametros=new Variable(typeof(IDataParameterCollection));
			Variable v_oracleCursor=new Variable(Type.GetType("Oracle.ManagedDataAccess.Types.OracleRefCursor,Oracle.ManagedDataAccess"));
			Variable v_dataReader=new Variable(typeof(IDataReader));
			Variable v_crono=new Variable(typeof(Stopwatch));
			// Item interface properties in GetProperties order, the same order CrearTipoElemento
			// uses for the item constructor's parameters, which is what allows row values to be
			// passed by position.
			PropertyInfo[] v_propiedades=p_tipoResultado.GetGenericArguments().SelectMany(p_interfazElemento=>p_interfazElemento.GetProperties()).ToArray();
			Variable v_parametroDataReader=new Variable(Type.GetType("Oracle.ManagedDataAccess.Client.OracleParameter,Oracle.ManagedDataAccess"));
			// Pairs each procedure parameter (the delegate parameters after the transaction) with
			// its field, a local for the IDataParameter created for it, and its descriptor;
			// descriptors are looked up here, so an unregistered type fails while the class is
			// being built, not when it is called.
			var v_parametros=p_parametros.Skip(1).Zip(p_campos.Skip(1),(p_parametro,p_campo)=>new {Parametro=p_parametro,Campo=p_campo,ParametroBd=new Variable(typeof(IDataParameter)),Descriptor=ObtenerDescriptor(p_tipos,p_parametro.ParameterType)}).ToArray();
			// For each property, its descriptor for converting the column value and its position,
			// which is also the reader column index.
			var v_propiedades_=v_propiedades.Select((p_propiedad,p_indice)=>new {Descriptor=ObtenerDescriptor(p_tipos,p_propiedad.PropertyType),Posicion=p_indice}).ToArray();
			// Holds the result of IDataReader.Read for the current call.
			Variable v_resultado=new Variable(typeof(bool));
			p_enumerador.Insertar(new Metodo("MoveNext",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(bool),DefinicionParametroMetodo.ParametrosVacios,
				self=>{
					// Preparation, in order: take the transaction from field 0, create a command
					// from its connection and store it in command_ straight away, so Dispose can
					// release it if a later step throws, then attach the connection and
					// transaction and set stored-procedure type and name. Next comes one parameter
					// per argument, with its value converted by the descriptor from the field. The
					// output ref-cursor parameter is added last, after all of them.
					ISentencia v_preparacion=Sentencia.LuegoSi(
						Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
						Sentencia.Asignacion(v_transaccion,Expresion.Campo(self,p_campos[0])),
						Sentencia.Asignacion(v_comando,Expresion.Llamada(Expresion.Propiedad(v_transaccion,"Connection",typeof(IDbTransaction)),"CreateCommand",typeof(IDbConnection)))),
						Sentencia.Asignacion(Expresion.Campo(self,p_comando),v_comando)),
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"Connection",typeof(IDbCommand)),Expresion.Propiedad(v_transaccion,"Connection",typeof(IDbTransaction)))),
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"Transaction",typeof(IDbCommand)),v_transaccion)),
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"CommandType",typeof(IDbCommand)),Expresion.Entero((int)CommandType.StoredProcedure))),
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"CommandText",typeof(IDbCommand)),Expresion.Texto(p_nombreFuncion))),
						Sentencia.Asignacion(v_coleccionParametros,Expresion.Propiedad(v_comando,"Parameters",typeof(IDbCommand)))),
						v_parametros.Select(p_parametro=>Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
							Sentencia.Asignacion(p_parametro.ParametroBd,Expresion.Llamada(v_comando,"CreateParameter",typeof(IDbCommand))),
							Sentencia.Llamada(v_coleccionParametros,"Add",typeof(IList),p_parametro.ParametroBd)),
							DescriptorTipo.InicializacionParametroBd(p_parametro.Descriptor,p_parametro.ParametroBd,p_parametro.Parametro)),
							Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd,"Value",typeof(IDataParameter)),p_parametro.Descriptor.ComoValorBd(Expresion.Campo(self,p_parametro.Campo)))))),
						Sentencia.Asignacion(v_parametroDataReader,Expresion.Llamada(v_comando,"CreateParameter",typeof(IDbCommand)))),
						Sentencia.Asignacion(Expresion.Propiedad(v_parametroDataReader,"OracleDbType",Type.GetType("Oracle.ManagedDataAccess.Client.OracleParameter,Oracle.ManagedDataAccess")),Expresion.Entero(121 /*OracleDbType.RefCursor*/))),
						Sentencia.Asignacion(Expresion.Propiedad(v_parametroDataReader,"Direction",typeof(IDataParameter)),Expresion.Entero((int)ParameterDirection.Output))),
						Sentencia.Llamada(v_coleccionParametros,"Add",typeof(IList),v_parametroDataReader)),
						p_parametros.Skip(1).Any(),
						()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
							Expresion.Propiedad("InvariantCulture",typeof(CultureInfo)),
							Expresion.Texto(string.Format(">>> {0}({1})",p_nombreFuncion,p_parametros.Skip(1).Select((p_parametro,p_indice)=>p_parametro.IsDefined(typeof(OutAttribute),false)?p_parametro.Name:string.Format(ObtenerDescriptor(p_tipos,p_parametro.ParameterType).FormatoLiteral,"{"+p_indice+"}")).Aggregate((p_acumulado,p_texto)=>p_acumulado+", "+p_texto))),
							Expresion.Array<object>(p_campos.Skip(1).Select(p_campo=>Expresion.ComoReferencia(Expresion.Campo(self,p_campo))).ToArray()))));
					// The preparation's call trace, written only when there are arguments, shows
					// out parameters by name and the others as their descriptor's FormatoLiteral
					// around a {i} placeholder filled from the boxed fields. For example, with a
					// format of '{0}' for both, arguments a and b of procedure P give '>>> P({0},
					// {1})'. Without arguments '>>> P()' is written instead, plus '>>> Sin trazas'
					// when Config.Traza is off. Then ExecuteNonQuery runs the procedure, the
					// cursor is taken from the output parameter's Value, and a reader is opened
					// over it.
					ISentencia v_ejecucion=Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
						Sentencia.LuegoSi(Sentencia.LuegoSi(v_preparacion,!p_parametros.Skip(1).Any(),
							()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format(">>> {0}()",p_nombreFuncion)))),
							!p_config.Traza,
							()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(">>> Sin trazas"))),
						Sentencia.Llamada(v_comando,"ExecuteNonQuery",typeof(IDbCommand))),
						Sentencia.Asignacion(v_oracleCursor,Expresion.Propiedad(v_parametroDataReader,"Value",typeof(IDataParameter)))),
						Sentencia.Asignacion(Expresion.Campo(self,p_oracleRefCursor),v_oracleCursor)),
						Sentencia.Asignacion(v_dataReader,Expresion.Llamada(v_oracleCursor,"GetDataReader",Type.GetType("Oracle.ManagedDataAccess.Types.OracleRefCursor,Oracle.ManagedDataAccess")))),
						Sentencia.Asignacion(Expresion.Campo(self,p_dataReader),v_dataReader)),
						Sentencia.Asignacion(v_crono,Expresion.Llamada("StartNew",typeof(Stopwatch))));
					// With Config.Traza on, execution is followed by a header line of the item
					// property names, indented four spaces and separated by tabs.
					ISentencia v_cabecera=Sentencia.LuegoSi(v_ejecucion,p_config.Traza,
						()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format("    {0}",v_propiedades.Select((p_propiedad,p_indice)=>p_propiedad.Name).Aggregate((p_acumulado,p_texto)=>p_acumulado+"\t"+p_texto)))));
					// State 0 runs all the preparation and execution, writes the underline when
					// tracing (one dash per header character, so 'Id\tName' gets '--\t----'), and
					// sets state 1. Later calls skip all of that and only reload command and
					// reader from the fields into the locals that the row code reads. When Read on
					// dataReader_ returns false, MoveNext returns 0 (false) and current_ keeps the
					// last item.
					ISentencia v_lectura=Sentencia.Luego(Sentencia.Luego(
						Sentencia.Si(Expresion.Igual(Expresion.Campo(self,p_estado),Expresion.Entero(0)),
							Sentencia.Luego(
								Sentencia.LuegoSi(v_cabecera,p_config.Traza,
									()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format("    {0}",v_propiedades.Select((p_propiedad,p_indice)=>new string('-',p_propiedad.Name.Length)).Aggregate((p_acumulado,p_texto)=>p_acumulado+"\t"+p_texto))))),
								Sentencia.Asignacion(Expresion.Campo(self,p_estado),Expresion.Entero(1))),
							Sentencia.Luego(
								Sentencia.Asignacion(v_comando,Expresion.Campo(self,p_comando)),
								Sentencia.Asignacion(v_dataReader,Expresion.Campo(self,p_dataReader)))),
						Sentencia.Asignacion(v_resultado,Expresion.Llamada(Expresion.Campo(self,p_dataReader),"Read",typeof(IDataReader)))),
						Sentencia.Si(Expresion.No(v_resultado),Sentencia.Return(Expresion.Entero(0))));
					// For each row: when tracing, write the raw column values, tab-separated; then
					// call the item constructor with reader[0] to reader[n-1], each converted by
					// its property's descriptor through ComoValorNet, store the item in current_
					// and return 1 (true).
					return Sentencia.Luego(Sentencia.Luego(
						Sentencia.LuegoSi(v_lectura,p_config.Traza,
							()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
								Expresion.Propiedad("InvariantCulture",typeof(CultureInfo)),
								Expresion.Texto(string.Format("    {0}",v_propiedades.Select((p_propiedad,p_indice)=>"{"+p_indice+"}").Aggregate((p_acumulado,p_texto)=>p_acumulado+"\t"+p_texto))),
								Expresion.Array<object>(v_propiedades.Select((p_propiedad,p_indice)=>Expresion.Llamada(v_dataReader,"get_Item",typeof(IDataRecord),Expresion.Entero(p_indice))).ToArray())))),
						Sentencia.Asignacion(Expresion.Campo(self,p_current),Expresion.Instancia(p_tipoElemento,v_propiedades_.Select(p_propiedad=>Expresion.ComoValorNet(Expresion.Llamada(v_dataReader,"get_Item",typeof(IDataRecord),Expresion.Entero(p_propiedad.Posicion)),p_propiedad.Descriptor)).ToArray()))),
						Sentencia.Return(Expresion.Entero(1)));
				}));
		}

		/// <summary>
		/// Defines the sealed item class. It implements the element interface T with one private
		/// field per property, named '_' plus the property name. A constructor takes the property
		/// values in GetProperties order, and each property gets a public virtual getter that
		/// returns its field. Only getters are generated, so an item cannot be changed once the
		/// enumerator has built it.
		/// </summary>
		private static void CrearTipoElemento(Modulo p_modulo,Type p_tipoDelegado,Type p_tipoResultado,Config p_config,Action<Type> p_callback)
		{
			// The generic argument of IEnumerable<T>, that is just T, becomes the class's
			// interface list, so T has to be an interface.
			Type[] v_interfaces=p_tipoResultado.GetGenericArguments();
			Tipo v_tipo=p_modulo.DefinirTipo(p_tipoDelegado.Name+"_Item",TypeAttributes.Sealed,typeof(object),v_interfaces,p_callback);
			PropertyInfo[] v_propiedades=v_interfaces.SelectMany(p_tipoElemento=>p_tipoElemento.GetProperties()).ToArray();
			// Field i belongs to property i, and the constructor and getters below rely on that
			// pairing.
			Campo[] v_campos=v_propiedades.Select(p_propiedad=>v_tipo.DefinirCampo("_"+p_propiedad.Name,p_propiedad.PropertyType,FieldAttributes.Private)).ToArray();
			// Argument 0 of the constructor is this, so the value for field i is read from
			// argument i+1.
			v_tipo.Insertar(new Constructor(MethodAttributes.Public|MethodAttributes.HideBySig|MethodAttributes.SpecialName|MethodAttributes.RTSpecialName,
				CallingConventions.HasThis,v_tipo.builder,v_propiedades.Select(p_propiedad=>p_propiedad.PropertyType).ToArray(),
				self=>Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Nop(),
					v_campos.Select((p_campo,p_indice)=>new {Parametro=Expresion.Parametro(p_indice+1,p_campo.Nombre,p_campo.Tipo,Direccion.Entrada,(IDecorable)null),Campo=Expresion.Campo(self,p_campo)})
						.Select(p_par=>Sentencias.Sentencia.Asignacion(p_par.Campo,p_par.Parametro))),
					Sentencias.Sentencia.Return())));
			// Each getter is named get_ plus the property name and marked virtual, so it
			// implements the interface property of the same name.
			v_tipo.Insertar(v_propiedades.Zip(v_campos,(p_info,p_campo)=>new {Nombre=p_info.Name,Campo=p_campo})
				.Select(p_par=>new Propiedad(p_par.Nombre,System.Reflection.PropertyAttributes.None,
					new Metodo("get_"+p_par.Nombre,MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot|MethodAttributes.SpecialName,p_par.Campo.Tipo,DefinicionParametroMetodo.ParametrosVacios,
						self=>Sentencias.Sentencia.Return(Expresion.Campo(self,p_par.Campo))))));
		}

		/// <summary>
		/// SQL-text variant: the first delegate parameter is the transaction, the second the SQL
		/// text, and any further parameters become bound parameters. A delegate with fewer than two
		/// parameters is rejected before anything is generated.
		/// </summary>
		private static MetodoDinamico CrearMetodoEnumerableSql(IDictionary<Type,IDescriptorTipo> p_tipos,Type p_tipoDelegado,MethodInfo p_especificacionMetodo,Type p_tipoResultado,ParameterInfo[] p_parametros,Config p_config)
		{
			if(p_parametros.Length<2)
				throw new InvalidOperationException("No puede crearse función si no tiene al menos los parámetros transacción y sql de tipo IDbTransaction y string respectivamente");
		    // Name used only in traces: a delegate type Q traces as 'Q_Sql', and the SQL text
		    // itself shows up as the first traced argument.
		    string v_nombreFuncion=string.Format("{0}_Sql",p_tipoDelegado.Name);
			Ensamblado v_ensamblado=new Ensamblado(p_tipoDelegado.Name+"_Ensamblado",AssemblyBuilderAccess.Run);
			Modulo v_modulo=v_ensamblado.DefinirModulo(p_tipoDelegado.Name+"_Modulo");
			MetodoDinamico v_metodoDinamico=null;
			// Same nesting as the stored-procedure path: the enumerator is defined inside the item
			// type's callback, and the delegate body inside the enumerator's callback.
			CrearTipoElemento(v_modulo,p_tipoDelegado,p_tipoResultado,p_config,p_tipoElemento=>{
				CrearTipoEnumeradorSql(p_tipos,v_modulo,v_nombreFuncion,p_tipoDelegado,p_parametros,p_tipoResultado,p_tipoElemento,p_config,p_tipoEnumerador=>{
					var v_parametroTransaccion=new ParametroTransaccion();
					// The transaction followed by the remaining Invoke parameters, the SQL text
					// included, in the order the enumerator constructor expects.
					IParametro[] v_parametros=Enumerable.Empty<IParametro>().DefaultIfEmpty(v_parametroTransaccion).Concat(p_especificacionMetodo.GetParameters().Skip(1).Select(p_info=>Expresion.Parametro(p_info)).Cast<IParametro>()).ToArray();
					v_metodoDinamico=new MetodoDinamico(p_especificacionMetodo,self=>Sentencia.Return(Expresion.Instancia(p_tipoEnumerador,v_parametros)));
				});
			});
			v_ensamblado.Generar();
			return v_metodoDinamico;
		}

		/// <summary>
		/// Same enumerator shape as CrearTipoEnumerador, but without the ref-cursor field, because
		/// the reader comes straight from ExecuteReader. Its MoveNext is generated by the SQL-text
		/// variant, and Dispose releases only the reader and the command before writing the closing
		/// trace.
		/// </summary>
		private static void CrearTipoEnumeradorSql(IDictionary<Type,IDescriptorTipo> p_tipos,Modulo p_modulo,string p_nombreFuncion,Type p_tipoDelegado,ParameterInfo[] p_parametros,Type p_tipoResultado,Type p_tipoElemento,Config p_config,Action<Type> p_callback)
		{
			Type[] v_argumentosGenericos=p_tipoResultado.GetGenericArguments();
			Type v_tipoEnumeradorGenerico=typeof(IEnumerator<>).MakeGenericType(v_argumentosGenericos);
			Type v_tipoEnumerableGenerico=typeof(IEnumerable<>).MakeGenericType(v_argumentosGenericos);
			Type[] v_interfaces=new Type[]{v_tipoEnumeradorGenerico,typeof(IEnumerator),v_tipoEnumerableGenerico,typeof(IEnumerable),typeof(IDisposable)};
			Tipo v_enumerador=p_modulo.DefinirTipo(p_tipoDelegado.Name+"_Enumerador",TypeAttributes.Public|TypeAttributes.Sealed|TypeAttributes.AutoClass,typeof(object),v_interfaces,p_callback);
			// Field 0 holds the transaction, field 1 the SQL text, and the rest the values to
			// bind.
			Campo[] v_campos=p_parametros.Select(p_parametro=>v_enumerador.DefinirCampo(p_parametro.Name+"_",p_parametro.ParameterType,FieldAttributes.Private)).ToArray();
			Campo v_estado=v_enumerador.DefinirCampo("estado_",typeof(int),FieldAttributes.Private);
			Type v_tipoCurrent=p_tipoResultado.GetGenericArguments()[0];
			Campo v_current=v_enumerador.DefinirCampo("current_",v_tipoCurrent,FieldAttributes.Private);
			Campo v_comando=v_enumerador.DefinirCampo("command_",typeof(IDbCommand),FieldAttributes.Private);
			Campo v_dataReader=v_enumerador.DefinirCampo("dataReader_",typeof(IDataReader),FieldAttributes.Private);
			// Copies arguments from Position+1 (argument 0 is this), then resets the state to 0
			// and clears the current item, command and reader.
			Constructor v_constructor=new Constructor(MethodAttributes.Public|MethodAttributes.HideBySig,
				CallingConventions.Standard,v_enumerador.builder,p_parametros.Select(p_parametro=>p_parametro.ParameterType).ToArray(),
				self=>Sentencias.Sentencia.Luego(
				Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Nop(),p_parametros.Zip(v_campos,(p_parametro,p_campo)=>Sentencias.Sentencia.Asignacion(Expresion.Campo(self,p_campo),Expresion.Parametro(p_parametro,p_parametro.Position+1)))),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_estado),Expresion.Entero(0))),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_current),Expresion.Nulo)),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_comando),Expresion.Nulo)),
				Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_dataReader),Expresion.Nulo)),
				Sentencias.Sentencia.Return()));
			v_enumerador.Insertar(v_constructor);
			v_enumerador.Insertar(new Propiedad("Current",System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",MethodAttributes.Private|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot|MethodAttributes.SpecialName,typeof(object),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Return(Expresion.Campo(self,v_current))).Sobrecarga(typeof(IEnumerator).GetProperty("Current").GetGetMethod())));
			v_enumerador.Insertar(new Metodo("Reset",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(void),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Luego(Sentencias.Sentencia.Throw(typeof(NotSupportedException)),Sentencias.Sentencia.Return())));
			v_enumerador.Insertar(new Propiedad("Current",System.Reflection.PropertyAttributes.None,
				new Metodo("get_Current",MethodAttributes.Private|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot|MethodAttributes.SpecialName,v_tipoCurrent,DefinicionParametroMetodo.ParametrosVacios,
				self=>Sentencias.Sentencia.Return(Expresion.Campo(self,v_current))).Sobrecarga(v_tipoEnumeradorGenerico.GetProperty("Current").GetGetMethod())));
			CrearMetodo__IEnumerator_MoveNextSql(p_tipos,p_nombreFuncion,p_tipoResultado,p_parametros,p_tipoElemento,v_enumerador,v_campos,v_estado,v_current,v_comando,v_dataReader);
			v_enumerador.Insertar(new Metodo("GetEnumerator",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(IEnumerator),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Luego(Sentencias.Sentencia.Throw(typeof(NotSupportedException)),Sentencias.Sentencia.Return())));
			// A fresh enumerator with the same transaction, SQL text and values, so each foreach
			// runs the query again.
			v_enumerador.Insertar(new Metodo("GetEnumerator",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,v_tipoEnumeradorGenerico,DefinicionParametroMetodo.ParametrosVacios,
				self=>Sentencias.Sentencia.Return(Expresion.Instancia(v_constructor,v_campos.Select(p_campo=>Expresion.Campo(self,p_campo)).ToArray()))).Sobrecarga(v_tipoEnumerableGenerico.GetMethod("GetEnumerator")));
			// The reader is disposed before the command that produced it; null fields are skipped
			// and every field is nulled, so repeated calls release nothing twice.
			v_enumerador.Insertar(new Metodo("Dispose",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(void),DefinicionParametroMetodo.ParametrosVacios,
					self=>Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(Sentencias.Sentencia.Luego(
					Sentencias.Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(self,v_dataReader),Expresion.Nulo)),
						Sentencias.Sentencia.Luego(Sentencias.Sentencia.Llamada(Expresion.Campo(self,v_dataReader),"Dispose",typeof(IDisposable)),
						Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_dataReader),Expresion.Nulo))),
					Sentencias.Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(self,v_comando),Expresion.Nulo)),
						Sentencias.Sentencia.Luego(Sentencias.Sentencia.Llamada(Expresion.Campo(self,v_comando),"Dispose",typeof(IDisposable)),
						Sentencias.Sentencia.Asignacion(Expresion.Campo(self,v_comando),Expresion.Nulo)))),
					Sentencias.Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(String.Format("<<< {0}()",p_nombreFuncion)))),
					Sentencias.Sentencia.Return())));
		}

		/// <summary>
		/// Generates MoveNext for the SQL-text path. On state 0 it builds a Text command from the
		/// SQL in field 1 and binds the arguments after the SQL text by name.
		/// ConvertNamedParametersToPositionalParameters then runs on the command, and ExecuteReader
		/// runs it; command and reader are kept in fields. Every call reads one row. Config is not
		/// passed here, so the call, header and row traces are always written.
		/// </summary>
		private static void CrearMetodo__IEnumerator_MoveNextSql(IDictionary<Type,IDescriptorTipo> p_tipos,string p_nombreFuncion,Type p_tipoResultado,ParameterInfo[] p_parametros,Type p_tipoElemento,Tipo p_enumerador,Campo[] p_campos,Campo p_estado,Campo p_current,Campo p_comando,Campo p_dataReader)
		{
			Variable v_transaccion=new Variable(typeof(IDbTransaction));
			Variable v_sql=new Variable(typeof(string));
			Variable v_comando=new Variable(typeof(IDbCommand));
			Variable v_coleccionParametros=new Variable(typeof(IDataParameterCollection));
			Variable v_crono=new Variable(typeof(Stopwatch));
			PropertyInfo[] v_propiedades=p_tipoResultado.GetGenericArguments().SelectMany(p_interfazElemento=>p_interfazElemento.GetProperties()).ToArray();
			Variable v_dataReader=new Variable(typeof(IDataReader));
			// Only the transaction is skipped here, so element 0 is the SQL-text parameter; the
			// binding loop below skips it once more.
			var v_parametros=p_parametros.Skip(1).Zip(p_campos.Skip(1),(p_parametro,p_campo)=>new {Parametro=p_parametro,Campo=p_campo,ParametroBd=new Variable(typeof(IDataParameter)),Descriptor=ObtenerDescriptor(p_tipos,p_parametro.ParameterType)}).ToArray();
			Variable v_resultado=new Variable(typeof(bool));
			p_enumerador.Insertar(new Metodo("MoveNext",MethodAttributes.Public|MethodAttributes.Final|MethodAttributes.Virtual|MethodAttributes.HideBySig|MethodAttributes.NewSlot,typeof(bool),DefinicionParametroMetodo.ParametrosVacios,
				self=>{
					// First call: set up the command with CommandType.Text and the SQL string,
					// then, from the third delegate parameter on, add one parameter per argument.
					// Each is named after its delegate parameter, initialised by the descriptor
					// and given its converted value. The conversion call runs once all parameters
					// are in the collection and before ExecuteReader. The SQL text is traced as
					// {0}: with '{0}' formats, text t and argument x give '>>> Q_Sql({0}, {1})'.
					// Header and underline follow, then state 1; later calls only reload the
					// locals from the fields.
					ISentencia v_lectura=Sentencia.Luego(Sentencia.Luego(
						Sentencia.Si(Expresion.Igual(Expresion.Campo(self,p_estado),Expresion.Entero(0)),
							Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
							Sentencia.LuegoSi(Sentencia.LuegoSi(
							Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
								Sentencia.Asignacion(v_transaccion,Expresion.Campo(self,p_campos[0])),
								Sentencia.Asignacion(v_sql,Expresion.Campo(self,p_campos[1]))),
								Sentencia.Asignacion(v_comando,Expresion.Llamada(Expresion.Propiedad(v_transaccion,"Connection",typeof(IDbTransaction)),"CreateCommand",typeof(IDbConnection)))),
								Sentencia.Asignacion(Expresion.Campo(self,p_comando),v_comando)),
								Sentencia.Asignacion(Expresion.Propiedad(v_comando,"Connection",typeof(IDbCommand)),Expresion.Propiedad(v_transaccion,"Connection",typeof(IDbTransaction)))),
								Sentencia.Asignacion(Expresion.Propiedad(v_comando,"Transaction",typeof(IDbCommand)),v_transaccion)),
								Sentencia.Asignacion(Expresion.Propiedad(v_comando,"CommandType",typeof(IDbCommand)),Expresion.Entero((int)CommandType.Text))),
								Sentencia.Asignacion(Expresion.Propiedad(v_comando,"CommandText",typeof(IDbCommand)),v_sql)),
								Sentencia.Asignacion(v_coleccionParametros,Expresion.Propiedad(v_comando,"Parameters",typeof(IDbCommand)))),
								v_parametros.Skip(1).Select(p_parametro=>Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
									Sentencia.Asignacion(p_parametro.ParametroBd,Expresion.Llamada(v_comando,"CreateParameter",typeof(IDbCommand))),
									Sentencia.Llamada(v_coleccionParametros,"Add",typeof(IList),p_parametro.ParametroBd)),
									Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd,"ParameterName",typeof(IDataParameter)),Expresion.Texto(p_parametro.Parametro.Name))),
									DescriptorTipo.InicializacionParametroBd(p_parametro.Descriptor,p_parametro.ParametroBd,p_parametro.Parametro)),
									Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd,"Value",typeof(IDataParameter)),p_parametro.Descriptor.ComoValorBd(Expresion.Campo(self,p_parametro.Campo)))))),
								Sentencia.Llamada("ConvertNamedParametersToPositionalParameters",typeof(OleDbCommandExtensions),v_comando)),
							p_parametros.Skip(1).Any(),
							()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
								Expresion.Propiedad("InvariantCulture",typeof(CultureInfo)),
								Expresion.Texto(string.Format(">>> {0}({1})",p_nombreFuncion,p_parametros.Skip(1).Select((p_parametro,p_indice)=>p_parametro.IsDefined(typeof(OutAttribute),false)?p_parametro.Name:string.Format(ObtenerDescriptor(p_tipos,p_parametro.ParameterType).FormatoLiteral,"{"+p_indice+"}")).Aggregate((p_acumulado,p_texto)=>p_acumulado+", "+p_texto))),
								Expresion.Array<object>(p_campos.Skip(1).Select(p_campo=>Expresion.ComoReferencia(Expresion.Campo(self,p_campo))).ToArray())))),
							!p_parametros.Skip(1).Any(),
							()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format(">>> {0}()",p_nombreFuncion)))),
							Sentencia.Asignacion(v_dataReader,Expresion.Llamada(v_comando,"ExecuteReader",typeof(IDbCommand)))),
							Sentencia.Asignacion(Expresion.Campo(self,p_dataReader),v_dataReader)),
							Sentencia.Asignacion(v_crono,Expresion.Llamada("StartNew",typeof(Stopwatch)))),
							Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format("    {0}",v_propiedades.Select((p_propiedad,p_indice)=>p_propiedad.Name).Aggregate((p_acumulado,p_texto)=>p_acumulado+"\t"+p_texto))))),
							Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format("    {0}",v_propiedades.Select((p_propiedad,p_indice)=>new string('-',p_propiedad.Name.Length)).Aggregate((p_acumulado,p_texto)=>p_acumulado+"\t"+p_texto))))),
							Sentencia.Asignacion(Expresion.Campo(self,p_estado),Expresion.Entero(1))),
							Sentencia.Luego(
								Sentencia.Asignacion(v_comando,Expresion.Campo(self,p_comando)),
								Sentencia.Asignacion(v_dataReader,Expresion.Campo(self,p_dataReader)))),
						Sentencia.Asignacion(v_resultado,Expresion.Llamada(Expresion.Campo(self,p_dataReader),"Read",typeof(IDataReader)))),
						Sentencia.Si(Expresion.No(v_resultado),Sentencia.Return(Expresion.Entero(0))));
					// Row handling: the raw column values are always traced. Unless the result is
					// IEnumerable<IProxyDataRecord>, the item is then built from converted column
					// values, as in the stored-procedure path. For IProxyDataRecord, the item
					// constructor receives the reader itself. Both branches return true.
					return Sentencia.Luego(Sentencia.LuegoSi(Sentencia.LuegoSi(Sentencia.Luego(v_lectura,
						Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
							Expresion.Propiedad("InvariantCulture",typeof(CultureInfo)),
							Expresion.Texto(string.Format("    {0}",v_propiedades.Select((p_propiedad,p_indice)=>"{"+p_indice+"}").Aggregate((p_acumulado,p_texto)=>p_acumulado+"\t"+p_texto))),
							Expresion.Array<object>(v_propiedades.Select((p_propiedad,p_indice)=>Expresion.Llamada(v_dataReader,"get_Item",typeof(IDataRecord),Expresion.Entero(p_indice))).ToArray())))),
						p_tipoResultado!=typeof(IEnumerable<IProxyDataRecord>),
						()=>{
							// Descriptors are looked up inside the lambda that builds the typed
							// branch, not when the IProxyDataRecord branch is built.
							var v_propiedades_=v_propiedades.Select((p_propiedad,p_indice)=>new {Descriptor=ObtenerDescriptor(p_tipos,p_propiedad.PropertyType),Posicion=p_indice}).ToArray();
							return Sentencia.Asignacion(Expresion.Campo(self,p_current),Expresion.Instancia(p_tipoElemento,v_propiedades_.Select(p_propiedad=>Expresion.ComoValorNet(Expresion.Llamada(v_dataReader,"get_Item",typeof(IDataRecord),Expresion.Entero(p_propiedad.Posicion)),p_propiedad.Descriptor)).ToArray()));
						}),
						p_tipoResultado==typeof(IEnumerable<IProxyDataRecord>),
						()=>Sentencia.Asignacion(Expresion.Campo(self,p_current),Expresion.Instancia(p_tipoElemento,v_dataReader))),
						Sentencia.Return(Expresion.Entero(1)));
				}));
		}

		/// <summary>
		/// Builds the body for a delegate that does not return IEnumerable&lt;T&gt;: each call runs
		/// the stored procedure once with ExecuteNonQuery. Arguments after the transaction become
		/// named parameters whose direction follows the delegate parameter. A non-void return type
		/// adds a ReturnValue parameter, whose value, converted back by its descriptor, is what the
		/// delegate returns. Parameters flagged DeSalida get their database values written back
		/// after execution.
		/// </summary>
		private static MetodoDinamico CrearMetodoNonQuery(IDictionary<Type,IDescriptorTipo> p_tipos,string p_nombreFuncion,MethodInfo p_metodo,ParameterInfo[] p_parametros,Config p_config)
		{
		    // Stands for the delegate's first argument; the command and its connection come from
		    // this transaction.
		    var v_transaccion=new ParametroTransaccion();
			// One entry per delegate parameter after the transaction: the parameter expression, a
			// local for its IDataParameter, and its descriptor, looked up now so an unregistered
			// type fails while the method is built.
			var v_parametros=p_parametros.Skip(1).Select(p_parametro=>new
			{
				Parametro=Expresion.Parametro(p_parametro),
				ParametroBd=new Variable(typeof(IDataParameter)),
				Descriptor=ObtenerDescriptor(p_tipos,p_parametro.ParameterType)
			}).ToArray();
			// A lazy query over v_parametros, evaluated wherever it is used; it selects the
			// parameters flagged DeSalida, whose values are copied back and traced after the call.
			var v_parametrosDeSalida=v_parametros.Where(p_parametro=>p_parametro.Parametro.DeSalida);
			// These stay null for a void return; each use below is guarded by a ReturnType check,
			// and the final Return receives the null variable.
			Variable v_resultado=null; IDescriptorTipo v_descriptorResultado=null; Variable v_parametroResultado=null;
			// A non-void return type needs its own descriptor, a local for the converted result,
			// and a ReturnValue parameter on the command.
			if(!p_metodo.ReturnType.Equals(typeof(void)))
			{
				v_descriptorResultado=ObtenerDescriptor(p_tipos,p_metodo.ReturnType);
				v_resultado=new Variable(p_metodo.ReturnType);
				v_parametroResultado=new Variable(typeof(IDataParameter));
			}
			// Disposed and nulled in two places: in the outer catch, before rethrowing, and after
			// the try on success, so each path disposes it once.
			var v_comando=new Variable(typeof(IDbCommand));
			// Filled in order: the ReturnValue parameter first when the return type is not void,
			// then one parameter per argument after the transaction. Each gets a name, descriptor
			// initialisation and a direction from ObtenerDireccionParametroBd; in and ref
			// parameters also get a value.
			var v_coleccionParametros=new Variable(typeof(IDataParameterCollection));
			// Started before the command is created and stopped after it is disposed, so the
			// traced elapsed time covers setup, execution and cleanup.
			var v_crono=new Variable(typeof(Stopwatch));
			// Posición en la traza del valor de un parámetro: solo se pasan los valores de los parámetros de entrada.
			Func<int,string> v_marcador=p_indice=>"{"+v_parametros.Take(p_indice).Count(p_anterior=>p_anterior.Parametro.DeEntrada||p_anterior.Parametro.DeEntradaSalida)+"}";
			// The call trace shows input parameters as their descriptor's FormatoLiteral around a
			// v_marcador placeholder, out parameters by name, and ref parameters as 'name:='
			// followed by the literal. Only input and ref values are passed to Format. For
			// example, a (in), b (out), c (in) and d (ref) with '{0}' formats give '>>> P({0}, b,
			// {1}, d:={2})', because one input precedes c and two precede d.
			var v_cuerpo=new Func<This,ISentencia>(self=>Sentencia.Luego(
				Sentencia.LuegoSi(
				Sentencia.LuegoSi(
				Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
				Sentencia.LuegoSi(
				Sentencia.LuegoSi(
				Sentencia.Nop(),v_parametros.Any(),
				()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
					Expresion.Propiedad("InvariantCulture",typeof(CultureInfo)),
					Expresion.Texto(string.Format(">>> {0}({1})",p_nombreFuncion,v_parametros.Select((p_parametro,p_indice)=>
						!p_parametro.Parametro.DeSalida&&!p_parametro.Parametro.DeEntradaSalida
							?string.Format(p_parametro.Descriptor.FormatoLiteral,v_marcador(p_indice))
							:p_parametro.Parametro.Nombre+(p_parametro.Parametro.DeEntradaSalida?":="+string.Format(p_parametro.Descriptor.FormatoLiteral,v_marcador(p_indice)):"")).Aggregate((p_acumulado,p_texto)=>p_acumulado+", "+p_texto))),
					Expresion.Array<object>(v_parametros.Where(p_parametro=>p_parametro.Parametro.DeEntrada||p_parametro.Parametro.DeEntradaSalida).Select(p_parametro=>p_parametro.Descriptor.ComoValorBd(p_parametro.Parametro)).ToArray())))),
				!v_parametros.Any(),
				()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format(">>> {0}()",p_nombreFuncion)))),
				Sentencia.Asignacion(v_crono,Expresion.Llamada("StartNew",typeof(Stopwatch)))),
				Sentencia.Asignacion(v_comando,Expresion.Llamada(Expresion.Propiedad(v_transaccion,"Connection",typeof(IDbTransaction)),"CreateCommand",typeof(IDbConnection)))),
				Sentencia.Try(
					Sentencia.Luego(
					Sentencia.LuegoSi(
					Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
					Sentencia.LuegoSi(
					Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"Connection",typeof(IDbCommand)),Expresion.Propiedad(v_transaccion,"Connection",typeof(IDbTransaction))),
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"Transaction",typeof(IDbCommand)),v_transaccion)),
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"CommandType",typeof(IDbCommand)),Expresion.Entero((int)CommandType.StoredProcedure))),
						Sentencia.Asignacion(Expresion.Propiedad(v_comando,"CommandText",typeof(IDbCommand)),Expresion.Texto(p_nombreFuncion))),
						Sentencia.Asignacion(v_coleccionParametros,Expresion.Propiedad(v_comando,"Parameters",typeof(IDbCommand)))),
					!p_metodo.ReturnType.Equals(typeof(void)),
					()=>Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
						Sentencia.Asignacion(v_parametroResultado,Expresion.Llamada(v_comando,"CreateParameter",typeof(IDbCommand))),
						Sentencia.Llamada(v_coleccionParametros,"Add",typeof(IList),v_parametroResultado)),
						DescriptorTipo.InicializacionParametroBd(v_descriptorResultado,v_parametroResultado,p_metodo.ReturnParameter)),
						Sentencia.Asignacion(Expresion.Propiedad(v_parametroResultado,"Direction",typeof(IDataParameter)),Expresion.Entero((int)ParameterDirection.ReturnValue)))),
					v_parametros.Select(p_parametro=>Sentencia.LuegoSi(
						Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(Sentencia.Luego(
						Sentencia.Asignacion(p_parametro.ParametroBd,Expresion.Llamada(v_comando,"CreateParameter",typeof(IDbCommand))),
						Sentencia.Llamada(v_coleccionParametros,"Add",typeof(IList),p_parametro.ParametroBd)),
						Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd,"ParameterName",typeof(IDataParameter)),Expresion.Texto(p_parametro.Parametro.Nombre))),
						p_parametro.Descriptor.InicializacionParametroBd(p_parametro.ParametroBd,p_parametro.Parametro)),
						Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd,"Direction",typeof(IDataParameter)),Expresion.Entero((int)ObtenerDireccionParametroBd(p_parametro.Parametro)))),
						p_parametro.Parametro.DeEntrada||p_parametro.Parametro.DeEntradaSalida,
						()=>Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd,"Value",typeof(IDataParameter)),p_parametro.Descriptor.ComoValorBd(p_parametro.Parametro))))),
					Sentencia.Try(
						Sentencia.Llamada(v_comando,"ExecuteNonQuery",typeof(IDbCommand)),
						Sentencia.Catch<Exception>(p_excepcion=>Sentencia.Luego(Sentencia.Luego(
							Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
								Expresion.Texto(string.Format("Error {{0}} al ejecutar {0}:\n{{1}}\n{{2}}",p_nombreFuncion)),
								Expresion.Llamada(p_excepcion,"GetType",typeof(object)),
								Expresion.Propiedad(p_excepcion,"Message",typeof(Exception)),
								Expresion.Propiedad(p_excepcion,"StackTrace",typeof(Exception)))),
							Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Texto(string.Format("!!! {0}()",p_nombreFuncion)))),
							Sentencia.Rethrow())))),
					v_parametrosDeSalida.Select(p_parametro=>Sentencia.Asignacion(p_parametro.Parametro,Expresion.ComoValorNet(Expresion.Propiedad(p_parametro.ParametroBd,"Value",typeof(IDataParameter)),p_parametro.Descriptor)))),
					!p_metodo.ReturnType.Equals(typeof(void)),
					()=>Sentencia.Asignacion(v_resultado,Expresion.ComoValorNet(Expresion.Propiedad(v_parametroResultado,"Value",typeof(IDataParameter)),v_descriptorResultado))),
					(ISentencia)Sentencia.Catch<Exception>(p_excepcion=>Sentencia.Luego(Sentencia.Luego(
						Sentencia.Llamada(v_comando,"Dispose",typeof(IDisposable)),
						Sentencia.Asignacion(v_comando,Expresion.Nulo)),
						Sentencia.Rethrow()))))),
				Sentencia.Llamada(v_comando,"Dispose",typeof(IDisposable))),
				Sentencia.Asignacion(v_comando,Expresion.Nulo)),
				Sentencia.Llamada(v_crono,"Stop",typeof(Stopwatch))),
				v_parametrosDeSalida.Select(p_parametro=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
					Expresion.Propiedad("InvariantCulture",typeof(CultureInfo)),
					Expresion.Texto(string.Format("    {0} = {1}",p_parametro.Parametro.Nombre,string.Format(p_parametro.Descriptor.FormatoLiteral,"{0}"))),
					Expresion.Array<object>(Expresion.ComoReferencia(Expresion.ComoValorNet(Expresion.Propiedad(p_parametro.ParametroBd,"Value",typeof(IDataParameter)),p_parametro.Descriptor))))))),
				!p_metodo.ReturnType.Equals(typeof(void)),
				()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
					Expresion.Propiedad("InvariantCulture",typeof(CultureInfo)),
					Expresion.Texto(string.Format("<<< {0}() = {1}   // Tiempo transcurrido: {{1}}",p_nombreFuncion,string.Format(v_descriptorResultado.FormatoLiteral,"{0}"))),
					Expresion.Array<object>(Expresion.ComoReferencia(Expresion.ComoValorNet(Expresion.Propiedad(v_parametroResultado,"Value",typeof(IDataParameter)),v_descriptorResultado)),Expresion.ComoReferencia(Expresion.Propiedad(v_crono,"Elapsed",typeof(Stopwatch))))))),
				p_metodo.ReturnType.Equals(typeof(void)),
				()=>Sentencia.Llamada("WriteLine",typeof(Trace),Expresion.Llamada("Format",typeof(string),
					Expresion.Texto(string.Format("<<< {0}()   // Tiempo transcurrido: {{0}}",p_nombreFuncion)),
					Expresion.ComoReferencia(Expresion.Propiedad(v_crono,"Elapsed",typeof(Stopwatch)))))),
				Sentencia.Return(v_resultado)));
			// If ExecuteNonQuery throws, the inner catch traces 'Error <type> al ejecutar P:' with
			// the message and stack trace, plus '!!! P()', and rethrows. The outer catch then
			// disposes the command and rethrows again. On success, out values and the result are
			// converted with ComoValorNet. Then '    name = value' is traced for each out
			// parameter, and '<<< P() = value   // Tiempo transcurrido: elapsed' last, or the form
			// without a value for void.
			return new MetodoDinamico(p_metodo,v_cuerpo);
		}

		/// <summary>
		/// Maps the parameter's Direccion to ADO.NET: Entrada to Input, Salida to Output, and every
		/// other value to InputOutput.
		/// </summary>
		private static ParameterDirection ObtenerDireccionParametroBd(IParametro p_parametro)
		{
			switch(p_parametro.Direccion)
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
