/*
 * Builds delegates that run database work and caches them, choosing a factory by the connection's
 * runtime type, plus the provider name for OleDb. It keeps each delegate in one shared cache
 * guarded by cacheLock. Crear draws its factories from factoriasMetodos and the CrearSql family
 * from factoriasMetodosSql, and the key's Sql flag keeps the two apart. The public CrearSql
 * overloads take a function that turns zero to nine arguments into SQL text. Each fetches a cached
 * delegate taking a transaction and a SQL string, and returns a wrapper that builds the SQL on
 * every call and passes it on with the transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection.Emit;

namespace Dalrazo.B2B.BaseController {
	public static partial class Funcion {

		#region Métodos públicos

		/// <summary>
		/// Returns the delegate of type T for the connection's kind, building it once through
		/// factoriasMetodos and reusing it afterwards; the connection is only inspected for its
		/// type and is not passed on or kept.
		/// </summary>
		public static T Crear<T>(IDbConnection p_conexion, Config p_config = null) {
			// Only the exact type System.Delegate is refused: Crear<Delegate> throws here, while
			// any concrete delegate type passes and is checked by the final cast.
			if(typeof(T) == typeof(Delegate)) {
				throw new NotSupportedException();
			}

			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			// A null config falls back to Config.Predeterminada; its Traza flag is part of the key.
			p_config = p_config ?? Config.Predeterminada;
			// The lookup key is the connection's full type name; for OleDb the provider is
			// appended after a semicolon, so Provider P gives
			// "System.Data.OleDb.OleDbConnection;P", letting one connection class map to several
			// factories. The string must match a factory table key exactly.
			string v_tipoConexion;
			if(p_conexion.GetType() == typeof(System.Data.OleDb.OleDbConnection)) {
				v_tipoConexion = p_conexion.GetType().FullName + ";" + ((System.Data.OleDb.OleDbConnection)p_conexion).Provider;
			} else {
				v_tipoConexion = p_conexion.GetType().FullName;
			}

			Delegate v_delegado;
			// Lookup, build and insert all happen under cacheLock, so concurrent callers for the
			// same key wait and the factory runs once per key; a factory that throws leaves
			// nothing cached, and the next call tries again.
			lock(cacheLock) {
				// Only Traza is taken from the config, so two configs that agree on Traza get
				// whichever delegate was built first, whatever their other settings; Sql is left
				// unset here, unlike in CrearSql.
				ClaveCache v_clave = new ClaveCache() {
					TipoConexion = v_tipoConexion,
					TipoDelegado = typeof(T),
					Traza = p_config.Traza
				};

				if(!cache.TryGetValue(v_clave, out v_delegado)) {
					Func<Type, Config, Delegate> v_factoriaMetodos;
					// A connection kind with no registered factory throws NotSupportedException
					// quoting the computed key string, OleDb provider part included.
					if(!factoriasMetodos.TryGetValue(v_clave.TipoConexion, out v_factoriaMetodos)) {
						throw new NotSupportedException(string.Format("No se soportan las conexiones de tipo \"{0}\"", v_tipoConexion));
					}

					// The factory gets the requested delegate type and the config, not the
					// connection.
					v_delegado = v_factoriaMetodos(v_clave.TipoDelegado, p_config);
					// Crear and CrearSql share one cache but draw on different factory tables; the
					// key's Sql flag keeps their delegates apart.
					cache.Add(v_clave, v_delegado);
				}
			}

			// A Delegate cannot be cast straight to a type parameter, hence the step through
			// Object; if the factory returned a delegate of another type this throws
			// InvalidCastException.
			return (T)(Object)v_delegado;
		}

		/// <summary>
		/// Same steps as Crear, but with Sql set in the key and factories taken from
		/// factoriasMetodosSql, so one T and connection kind can hold a delegate from each table
		/// side by side.
		/// </summary>
		public static T CrearSql<T>(IDbConnection p_conexion, Config p_config = null) {
			if(typeof(T) == typeof(Delegate)) {
				throw new NotSupportedException();
			}

			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			string v_tipoConexion;
			if(p_conexion.GetType() == typeof(System.Data.OleDb.OleDbConnection)) {
				v_tipoConexion = p_conexion.GetType().FullName + ";" + ((System.Data.OleDb.OleDbConnection)p_conexion).Provider;
			} else {
				v_tipoConexion = p_conexion.GetType().FullName;
			}

			Delegate v_delegado;
			lock(cacheLock) {
				ClaveCache v_clave = new ClaveCache() {
					TipoConexion = v_tipoConexion,
					TipoDelegado = typeof(T),
					Traza = p_config.Traza,
					Sql = true
				};

				if(!cache.TryGetValue(v_clave, out v_delegado)) {
					Func<Type, Config, Delegate> v_factoriaMetodos;
					// Only the SQL table is consulted; a kind registered just for Crear still
					// throws here.
					if(!factoriasMetodosSql.TryGetValue(v_clave.TipoConexion, out v_factoriaMetodos)) {
						throw new NotSupportedException(string.Format("No se soportan las conexiones de tipo \"{0}\"", v_tipoConexion));
					}

					v_delegado = v_factoriaMetodos(v_clave.TipoDelegado, p_config);
					cache.Add(v_clave, v_delegado);
				}
			}

			return (T)(Object)v_delegado;
		}

		/// <summary>
		/// Shared by the wrapper overloads below; the delegate type comes in as a value, so the
		/// wrappers can ask for a _Func type built from their own TResultado. It checks nothing
		/// itself: callers have already rejected a null connection and replaced a null config, and
		/// p_config.Traza is read directly.
		/// </summary>
		private static Delegate CrearSql<TResultado>(IDbConnection p_conexion, Type p_tipoDelegado, Config p_config) {
			string v_tipoConexion;
			if(p_conexion.GetType() == typeof(System.Data.OleDb.OleDbConnection)) {
				v_tipoConexion = p_conexion.GetType().FullName + ";" + ((System.Data.OleDb.OleDbConnection)p_conexion).Provider;
			} else {
				v_tipoConexion = p_conexion.GetType().FullName;
			}

			Delegate v_delegado;
			lock(cacheLock) {
				// The key holds the connection kind, the delegate type, the config's Traza flag and
				// the SQL factory table, so each config gets its own cached delegate.
				ClaveCache v_clave = new ClaveCache() {
					TipoConexion = v_tipoConexion,
					TipoDelegado = p_tipoDelegado,
					Traza = p_config.Traza,
					Sql = true
				};

				if(!cache.TryGetValue(v_clave, out v_delegado)) {
					Func<Type, Config, Delegate> v_factoriaMetodos;
					if(!factoriasMetodosSql.TryGetValue(v_clave.TipoConexion, out v_factoriaMetodos)) {
						throw new NotSupportedException(string.Format("No se soportan las conexiones de tipo \"{0}\"", v_tipoConexion));
					}

					v_delegado = v_factoriaMetodos(v_clave.TipoDelegado, p_config);
					cache.Add(v_clave, v_delegado);
				}
			}

			// Returned untyped; each caller casts it to the _Func type it asked for.
			return v_delegado;
		}

		#region Sql

		/// <summary>
		/// The delegate lookup runs now, so an unsupported connection fails when this is called,
		/// while p_sql runs on every call of the returned function, so the SQL text can differ
		/// between calls; a null p_sql shows up only at that later call.
		/// </summary>
		public static _Func<IDbTransaction, TResultado> CrearSql<TResultado>(IDbConnection p_conexion, _Func<string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			// Only an exact IEnumerable<IDataRecord> takes this branch; any other sequence type
			// goes through the general path.
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				// The key here uses the IProxyDataRecord delegate type, so it is the same cache
				// entry a caller gets by asking directly for IEnumerable<IProxyDataRecord>.
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TResultado>((p_transaccion) => {
					String v_sql = p_sql();
					// Select is lazy, so each item is mapped to its DataRecord only as the caller
					// enumerates; the cast through Object is needed because the compiler cannot
					// know TResultado is that sequence type in this branch.
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				// General path: the delegate's result type is TResultado itself and its value is
				// handed back unchanged.
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TResultado>((p_transaccion) => {
					String v_sql = p_sql();
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// One argument: calling the result with (t, a) runs p_sql(a) and hands (t, that string) to
		/// the cached delegate, which never sees a itself.
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TResultado> CrearSql<TResultado, TArg1>(IDbConnection p_conexion, _Func<TArg1, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TResultado>((p_transaccion, p_arg1) => {
					// The SQL is built before the delegate runs, so an exception from p_sql means
					// the delegate is not invoked at all.
					String v_sql = p_sql(p_arg1);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				// For a given TResultado and connection kind every arity ends in this same cache
				// entry, since the key does not depend on the number of arguments.
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TResultado>((p_transaccion, p_arg1) => {
					String v_sql = p_sql(p_arg1);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Two arguments, same scheme: (t, a, b) becomes p_sql(a, b) and then delegate(t, sql).
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TResultado> CrearSql<TResultado, TArg1, TArg2>(IDbConnection p_conexion, _Func<TArg1, TArg2, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			// Same sequence special case as the other arities: records come back through their
			// DataRecord, mapped lazily.
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TResultado>((p_transaccion, p_arg1, p_arg2) => {
					String v_sql = p_sql(p_arg1, p_arg2);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TResultado>((p_transaccion, p_arg1, p_arg2) => {
					String v_sql = p_sql(p_arg1, p_arg2);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Three arguments: (t, a, b, c) becomes p_sql(a, b, c), and the resulting string goes to
		/// the delegate with t.
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3>(IDbConnection p_conexion, _Func<TArg1, TArg2, TArg3, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				// The arguments are captured only by the lambda below; nothing about them reaches
				// the cache key or the factory.
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Four arguments: (t, a, b, c, d) becomes p_sql(a, b, c, d), then delegate(t, sql).
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4>(IDbConnection p_conexion, _Func<TArg1, TArg2, TArg3, TArg4, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Five arguments, same scheme; the transaction is passed through untouched and is never
		/// inspected here.
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4, TArg5>(IDbConnection p_conexion, _Func<TArg1, TArg2, TArg3, TArg4, TArg5, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Six arguments: the six values feed p_sql only, and the delegate receives the transaction
		/// and the SQL text.
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(IDbConnection p_conexion, _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Seven arguments: built the same way, so a change to the wrapping in one arity has to be
		/// repeated in every other.
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7>(IDbConnection p_conexion, _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Eight arguments: (t, a1 … a8) becomes p_sql(a1 … a8), then delegate(t, sql).
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8>(IDbConnection p_conexion, _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8);
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		/// <summary>
		/// Nine arguments, the largest arity offered; beyond this the values must be combined
		/// before they reach p_sql.
		/// </summary>
		public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9>(IDbConnection p_conexion, _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, string> p_sql, Config p_config = null) {
			if(p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}

			p_config = p_config ?? Config.Predeterminada;
			Delegate v_delegado;
			if(typeof(TResultado) == typeof(IEnumerable<IDataRecord>)) {
				v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9);
					// Here too the returned sequence is not read until the caller enumerates it,
					// so records are mapped on demand.
					return (TResultado)(Object)((_Func<IDbTransaction, String, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select((p) => p.DataRecord);
				});
			} else {
				v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, String, TResultado>), p_config);
				return new _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TResultado>((p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9) => {
					String v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9);
					return ((_Func<IDbTransaction, String, TResultado>)v_delegado)(p_transaccion, v_sql);
				});
			}
		}

		#endregion

		#endregion
	}
}
