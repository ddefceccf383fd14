using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.TiposDocumentos.Bd.OleDb;
using Dalrazo.TiposDocumentos.Bd.OleDb.Descriptores;

namespace Dalrazo.TiposDocumentos
{
	/// <summary>
	/// Funcionalidad
	/// </summary>
	public static partial class Funcion
	{
		/// <summary>
		/// Descriptores de tipo usados con el proveedor MSDAORA.
		/// </summary>
		private static readonly IDictionary<Type, Bd.IDescriptorTipo> tiposMsdaora = new Dictionary<Type, Bd.IDescriptorTipo> {
			{ typeof( Boolean )	, new DescriptorBoolean() },
			{ typeof( Int16 )	, new DescriptorInt16() },
			{ typeof( Int32 )	, new DescriptorInt32() },
			{ typeof( Int64 )	, new DescriptorInt64() },
			{ typeof( Double )	, new DescriptorDouble() },
			{ typeof( Single )	, new DescriptorSingle() },
			{ typeof( UInt16 )	, new DescriptorUInt16() },
			{ typeof( UInt32 )	, new DescriptorUInt32() },
			{ typeof( UInt64 )	, new DescriptorUInt64() },
			{ typeof( Decimal )	, new DescriptorDecimal() },
			{ typeof( DateTime ), new DescriptorDateTime() },
			{ typeof( String )	, new Bd.Msdaora.Descriptores.DescriptorMsdaoraString() },
			{ typeof( Boolean? ), new DescriptorBooleanNulable() },
			{ typeof( Int16? )	, new DescriptorInt16Nulable() },
			{ typeof( Int32? )	, new DescriptorInt32Nulable() },
			{ typeof( Int64? )	, new DescriptorInt64Nulable() },
			{ typeof( Double? )	, new DescriptorDoubleNulable() },
			{ typeof( Single? )	, new DescriptorSingleNulable() },
			{ typeof( UInt16? )	, new DescriptorUInt16Nulable() },
			{ typeof( UInt32? )	, new DescriptorUInt32Nulable() },
			{ typeof( UInt64? )	, new DescriptorUInt64Nulable() },
			{ typeof( Decimal? ), new DescriptorDecimalNulable() },
			{ typeof( DateTime? ), new DescriptorDateTimeNulable() },
		};

		/// <summary>
		/// Descriptores de tipo usados con los proveedores OleDb y el cliente Oracle.
		/// </summary>
		private static readonly IDictionary<Type, Bd.IDescriptorTipo> tiposOleDb = new Dictionary<Type, Bd.IDescriptorTipo> {
			{ typeof( Boolean )	, new DescriptorBoolean() },
			{ typeof( Int16 )	, new DescriptorInt16() },
			{ typeof( Int32 )	, new DescriptorInt32() },
			{ typeof( Int64 )	, new DescriptorInt64() },
			{ typeof( Double )	, new DescriptorDouble() },
			{ typeof( Single )	, new DescriptorSingle() },
			{ typeof( UInt16 )	, new DescriptorUInt16() },
			{ typeof( UInt32 )	, new DescriptorUInt32() },
			{ typeof( UInt64 )	, new DescriptorUInt64() },
			{ typeof( Decimal )	, new DescriptorDecimal() },
			{ typeof( DateTime ), new DescriptorDateTime() },
			{ typeof( String )	, new DescriptorString() },
			{ typeof( Boolean? ), new DescriptorBooleanNulable() },
			{ typeof( Int16? )	, new DescriptorInt16Nulable() },
			{ typeof( Int32? )	, new DescriptorInt32Nulable() },
			{ typeof( Int64? )	, new DescriptorInt64Nulable() },
			{ typeof( Double? )	, new DescriptorDoubleNulable() },
			{ typeof( Single? )	, new DescriptorSingleNulable() },
			{ typeof( UInt16? )	, new DescriptorUInt16Nulable() },
			{ typeof( UInt32? )	, new DescriptorUInt32Nulable() },
			{ typeof( UInt64? )	, new DescriptorUInt64Nulable() },
			{ typeof( Decimal? ), new DescriptorDecimalNulable() },
			{ typeof( DateTime? ), new DescriptorDateTimeNulable() },
		};

		/// <summary>
		/// La clave es el nombre del tipo de la conexión, junto al proveedor OleDb si lo hay, y el valor es la factoría.
		/// </summary>
		private static Dictionary<string, Func<Type, Config, Delegate>> factoriasMetodos = new Dictionary<string, Func<Type, Config, Delegate>> {
			{
				typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "MSDAORA.1",
				FactoriaMetodosOleDb.CrearFactoria( tiposMsdaora, typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "MSDAORA.1" )
			},
			{
				typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "OraOLEDB.Oracle",
				FactoriaMetodosOleDb.CrearFactoria( tiposOleDb, typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "OraOLEDB.Oracle" )
			},
			{
				"Oracle.ManagedDataAccess.Client.OracleConnection",
				Bd.OracleClient.FactoriaMetodosOracleClient.CrearFactoria( tiposOleDb, "Oracle.ManagedDataAccess.Client.OracleConnection" )
			}
		};

		/// <summary>
		/// La clave es el nombre del tipo de la conexión, junto al proveedor OleDb si lo hay, y el valor es la factoría de sentencias.
		/// </summary>
		private static Dictionary<string, Func<Type, Config, Delegate>> factoriasMetodosSql = new Dictionary<string, Func<Type, Config, Delegate>> {
			{
				typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "MSDAORA.1",
				FactoriaMetodosOleDb.CrearFactoriaSql( tiposMsdaora, typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "MSDAORA.1" )
			},
			{
				typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "OraOLEDB.Oracle",
				FactoriaMetodosOleDb.CrearFactoriaSql( tiposOleDb, typeof( System.Data.OleDb.OleDbConnection ).FullName + ";" + "OraOLEDB.Oracle" )
			},
			{
				"Oracle.ManagedDataAccess.Client.OracleConnection",
				Bd.OracleClient.FactoriaMetodosOracleClient.CrearFactoriaSql( tiposOleDb, "Oracle.ManagedDataAccess.Client.OracleConnection" )
			}
		};

		/// <summary>
		/// Candado
		/// </summary>
		private static Object cacheLock = new Object();

		/// <summary>
		/// Caché con métodos implementados.
		/// </summary>
		private static Dictionary<ClaveCache, Delegate> cache = new Dictionary<ClaveCache, Delegate>();

		/// <summary>
		/// Obtiene un <see cref="_Func{System.Data.IDbTransaction,TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TArg15,TArg16,TArg17,TArg18,TArg19,TArg20,TArg21,TArg22,TArg23,TArg24,TArg25,TArg26,TArg27,TArg28,TArg29,TArg30,TArg31,TArg32,TArg33,TArg34,TArg35,TArg36,TArg37,TArg38,TArg39,TArg40,TArg41,TArg42,TArg43,TArg44,TArg45,TArg46,TArg47,TArg48,TArg49,TArg50,TArg51,TArg52,TArg53,TArg54,TArg55,TArg56,TArg57,TArg58,TArg59,TArg60,TArg61,TArg62,TArg63,TResultado}" /> que envuelve la llamada a la sentencia.
		/// </summary>
		/// <typeparam name="TResultado">Tipo del resultado de la función parametrizada.</typeparam>
		/// <param name="p_conexion">Conexión con el esquema de la función parametrizada.</param>
		/// <param name="p_sql">Función parametrizada.</param>
		/// <param name="p_config">Configuración. Si no se especifica se toma la configuración predeterminada.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public static _Func<System.Data.IDbTransaction,TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TArg15,TArg16,TArg17,TArg18,TArg19,TArg20,TArg21,TArg22,TArg23,TArg24,TArg25,TArg26,TArg27,TArg28,TArg29,TArg30,TArg31,TArg32,TArg33,TArg34,TArg35,TArg36,TArg37,TArg38,TArg39,TArg40,TArg41,TArg42,TArg43,TArg44,TArg45,TArg46,TArg47,TArg48,TArg49,TArg50,TArg51,TArg52,TArg53,TArg54,TArg55,TArg56,TArg57,TArg58,TArg59,TArg60,TArg61,TArg62,TArg63,TResultado> CrearSql<TResultado,TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TArg15,TArg16,TArg17,TArg18,TArg19,TArg20,TArg21,TArg22,TArg23,TArg24,TArg25,TArg26,TArg27,TArg28,TArg29,TArg30,TArg31,TArg32,TArg33,TArg34,TArg35,TArg36,TArg37,TArg38,TArg39,TArg40,TArg41,TArg42,TArg43,TArg44,TArg45,TArg46,TArg47,TArg48,TArg49,TArg50,TArg51,TArg52,TArg53,TArg54,TArg55,TArg56,TArg57,TArg58,TArg59,TArg60,TArg61,TArg62,TArg63>(System.Data.IDbConnection p_conexion, _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TArg15,TArg16,TArg17,TArg18,TArg19,TArg20,TArg21,TArg22,TArg23,TArg24,TArg25,TArg26,TArg27,TArg28,TArg29,TArg30,TArg31,TArg32,TArg33,TArg34,TArg35,TArg36,TArg37,TArg38,TArg39,TArg40,TArg41,TArg42,TArg43,TArg44,TArg45,TArg46,TArg47,TArg48,TArg49,TArg50,TArg51,TArg52,TArg53,TArg54,TArg55,TArg56,TArg57,TArg58,TArg59,TArg60,TArg61,TArg62,TArg63,string> p_sql, Config p_config = null) {
			// Each branch assigns this before use. It holds the untyped delegate that the returned
			// closure casts back on every call.
			Delegate delegado;

			// The connection is checked here, at creation time, before any delegate is requested.
			// A null connection therefore fails at once instead of on the first call.
			if (p_conexion == null) {
				// The parameter name given to the exception matches the argument name, so callers
				// can see which argument was null.
				throw new ArgumentNullException("p_conexion");
			}
			// A null configuration falls back to Config.Predeterminada, which has tracing enabled.
			// Callers that want no tracing must pass Config.SinTraza explicitly.
			p_config = p_config ?? Config.Predeterminada;
			// The match is exact type equality. A TResultado of IEnumerable<IDataRecord> takes
			// this branch. A derived or related sequence type, such as List<IDataRecord> or
			// IEnumerable<IDataReader>, falls through to the general path on line 145 and is
			// requested from the factory under its own type.
			if (typeof( TResultado ) == typeof( IEnumerable<IDataRecord> )) {
				// The inner delegate is built for IEnumerable<IProxyDataRecord>, not for the type
				// the caller asked for. The delegate type passed here must match the cast on line
				// 142, or that cast fails on every call.
				delegado = CrearSql<IEnumerable<IProxyDataRecord>>( p_conexion, typeof( _Func<System.Data.IDbTransaction,String,IEnumerable<IProxyDataRecord>> ), p_config );
				// The returned lambda captures delegado and p_sql. The transaction is forwarded
				// unchanged as the first argument of the inner delegate.
				return ( System.Data.IDbTransaction p_transaccion,TArg1 p_arg1,TArg2 p_arg2,TArg3 p_arg3,TArg4 p_arg4,TArg5 p_arg5,TArg6 p_arg6,TArg7 p_arg7,TArg8 p_arg8,TArg9 p_arg9,TArg10 p_arg10,TArg11 p_arg11,TArg12 p_arg12,TArg13 p_arg13,TArg14 p_arg14,TArg15 p_arg15,TArg16 p_arg16,TArg17 p_arg17,TArg18 p_arg18,TArg19 p_arg19,TArg20 p_arg20,TArg21 p_arg21,TArg22 p_arg22,TArg23 p_arg23,TArg24 p_arg24,TArg25 p_arg25,TArg26 p_arg26,TArg27 p_arg27,TArg28 p_arg28,TArg29 p_arg29,TArg30 p_arg30,TArg31 p_arg31,TArg32 p_arg32,TArg33 p_arg33,TArg34 p_arg34,TArg35 p_arg35,TArg36 p_arg36,TArg37 p_arg37,TArg38 p_arg38,TArg39 p_arg39,TArg40 p_arg40,TArg41 p_arg41,TArg42 p_arg42,TArg43 p_arg43,TArg44 p_arg44,TArg45 p_arg45,TArg46 p_arg46,TArg47 p_arg47,TArg48 p_arg48,TArg49 p_arg49,TArg50 p_arg50,TArg51 p_arg51,TArg52 p_arg52,TArg53 p_arg53,TArg54 p_arg54,TArg55 p_arg55,TArg56 p_arg56,TArg57 p_arg57,TArg58 p_arg58,TArg59 p_arg59,TArg60 p_arg60,TArg61 p_arg61,TArg62 p_arg62,TArg63 p_arg63) => {
					// p_sql is not checked when the callable is created. It runs again on every
					// call, so the SQL text is rebuilt from the current arguments each time. A
					// null p_sql only fails when the callable is first invoked.
					String sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9, p_arg10, p_arg11, p_arg12, p_arg13, p_arg14, p_arg15, p_arg16, p_arg17, p_arg18, p_arg19, p_arg20, p_arg21, p_arg22, p_arg23, p_arg24, p_arg25, p_arg26, p_arg27, p_arg28, p_arg29, p_arg30, p_arg31, p_arg32, p_arg33, p_arg34, p_arg35, p_arg36, p_arg37, p_arg38, p_arg39, p_arg40, p_arg41, p_arg42, p_arg43, p_arg44, p_arg45, p_arg46, p_arg47, p_arg48, p_arg49, p_arg50, p_arg51, p_arg52, p_arg53, p_arg54, p_arg55, p_arg56, p_arg57, p_arg58, p_arg59, p_arg60, p_arg61, p_arg62, p_arg63);
					// The double cast through object is needed because the compiler cannot convert
					// the sequence type to the generic TResultado directly. It succeeds at run
					// time only because line 138 has already proved that TResultado is exactly
					// IEnumerable<IDataRecord>, which the result of Select implements. The query
					// delegate runs as soon as the callable is invoked. Select is deferred,
					// though, so each proxy is only unwrapped to its DataRecord while the caller
					// enumerates.
					return (TResultado) (object) ((_Func<System.Data.IDbTransaction,string,System.Collections.Generic.IEnumerable<IProxyDataRecord>>) (object) delegado)(p_transaccion,sql).Select( p => p.DataRecord );
				};
			}
			// The delegate is obtained once, when the callable is created. Every later call reuses
			// it with the configuration fixed at this point. The delegate type passed here must
			// match the cast on line 148.
			delegado = CrearSql<TResultado>( p_conexion, typeof( _Func<System.Data.IDbTransaction,String,TResultado> ), p_config );
			// This closure is returned for every result type except IEnumerable<IDataRecord>. It
			// captures the delegate built on line 145.
			return ( System.Data.IDbTransaction p_transaccion,TArg1 p_arg1,TArg2 p_arg2,TArg3 p_arg3,TArg4 p_arg4,TArg5 p_arg5,TArg6 p_arg6,TArg7 p_arg7,TArg8 p_arg8,TArg9 p_arg9,TArg10 p_arg10,TArg11 p_arg11,TArg12 p_arg12,TArg13 p_arg13,TArg14 p_arg14,TArg15 p_arg15,TArg16 p_arg16,TArg17 p_arg17,TArg18 p_arg18,TArg19 p_arg19,TArg20 p_arg20,TArg21 p_arg21,TArg22 p_arg22,TArg23 p_arg23,TArg24 p_arg24,TArg25 p_arg25,TArg26 p_arg26,TArg27 p_arg27,TArg28 p_arg28,TArg29 p_arg29,TArg30 p_arg30,TArg31 p_arg31,TArg32 p_arg32,TArg33 p_arg33,TArg34 p_arg34,TArg35 p_arg35,TArg36 p_arg36,TArg37 p_arg37,TArg38 p_arg38,TArg39 p_arg39,TArg40 p_arg40,TArg41 p_arg41,TArg42 p_arg42,TArg43 p_arg43,TArg44 p_arg44,TArg45 p_arg45,TArg46 p_arg46,TArg47 p_arg47,TArg48 p_arg48,TArg49 p_arg49,TArg50 p_arg50,TArg51 p_arg51,TArg52 p_arg52,TArg53 p_arg53,TArg54 p_arg54,TArg55 p_arg55,TArg56 p_arg56,TArg57 p_arg57,TArg58 p_arg58,TArg59 p_arg59,TArg60 p_arg60,TArg61 p_arg61,TArg62 p_arg62,TArg63 p_arg63) => {
				// The SQL text comes from the caller's function on every call. Any exception it
				// throws reaches the caller before the inner delegate is invoked.
				String sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9, p_arg10, p_arg11, p_arg12, p_arg13, p_arg14, p_arg15, p_arg16, p_arg17, p_arg18, p_arg19, p_arg20, p_arg21, p_arg22, p_arg23, p_arg24, p_arg25, p_arg26, p_arg27, p_arg28, p_arg29, p_arg30, p_arg31, p_arg32, p_arg33, p_arg34, p_arg35, p_arg36, p_arg37, p_arg38, p_arg39, p_arg40, p_arg41, p_arg42, p_arg43, p_arg44, p_arg45, p_arg46, p_arg47, p_arg48, p_arg49, p_arg50, p_arg51, p_arg52, p_arg53, p_arg54, p_arg55, p_arg56, p_arg57, p_arg58, p_arg59, p_arg60, p_arg61, p_arg62, p_arg63);
				// The cast through object matches the delegate type requested on line 145. The
				// transaction is passed through unchanged, and any commit or rollback remains the
				// caller's responsibility.
				return ((_Func<System.Data.IDbTransaction,string,TResultado>)(object)delegado)(p_transaccion,sql);
			};
		}

		/// <summary>
		/// Clave de la caché de métodos implementados.
		/// </summary>
		private struct ClaveCache
		{
			/// <summary>
			/// Nombre del tipo de la conexión.
			/// </summary>
			public string TipoConexion;

			/// <summary>
			/// Tipo del delegado.
			/// </summary>
			public Type TipoDelegado;

			/// <summary>
			/// Compara con otra clave.
			/// </summary>
			/// <param name="p_otro">Objeto con el que comparar.</param>
			/// <returns>Si son iguales.</returns>
			public override bool Equals(object p_otro) {
				// A boxed value of another type, or null, is never equal to this key. The type
				// check must run before the unboxing cast on line 176, which would otherwise
				// throw.
				if (p_otro == null || GetType() != p_otro.GetType()) {
					return false;
				}
				// Unboxing gives a copy of the other key. Only its fields are read afterwards.
				ClaveCache otra = (ClaveCache) p_otro;
				// Equality requires the same connection type name under ordinal string comparison
				// and the same delegate Type. The same connection type asked for with a different
				// delegate type is therefore a separate cache entry.
				return string.Equals( TipoConexion, otra.TipoConexion ) && Object.Equals( TipoDelegado, otra.TipoDelegado );
			}

			/// <summary>
			/// Código hash de la clave.
			/// </summary>
			/// <returns>El código hash.</returns>
			public override int GetHashCode() {
				// Both fields must be set before a key is hashed. A null TipoConexion or
				// TipoDelegado makes GetHashCode throw, while Equals would still accept the same
				// key. XOR is symmetric, so it would give one hash for two keys with their values
				// swapped, but the fields have different types, so such keys cannot collide.
				return TipoConexion.GetHashCode() ^ TipoDelegado.GetHashCode();
			}
		}

		/// <summary>
		/// Proxy de <see cref="IDataRecord" />.
		/// </summary>
		public interface IProxyDataRecord
		{
			/// <summary>
			/// El <see cref="IDataRecord"/>.
			/// </summary>
			IDataRecord DataRecord {
				// Only a getter is declared. The record is read once per row by the Select on line
				// 142.
				get;
			}
		}

		/// <summary>
		/// Configuración.
		/// </summary>
		public class Config
		{
			/// <summary>
			/// La configuración con los valores predeterminados.
			/// </summary>
			public static readonly Config Predeterminada = new Config( true );

			/// <summary>
			/// La configuración sin traza.
			/// </summary>
			public static readonly Config SinTraza = new Config( false );

			/// <summary>
			/// Indica si la traza de la ejecución está habilitada.
			/// </summary>
			public bool Traza {
				// Only the private constructor sets this value, so it is fixed for the life of
				// each instance.
				get;

				// The private setter, together with the private constructor, means Predeterminada
				// and SinTraza are the only instances. Their tracing flag never changes after they
				// are created.
				private set;
			}

			/// <summary>
			/// Constructor privado.
			/// </summary>
			/// <param name="p_traza">Indica si la traza de la ejecución está habilitada.</param>
			private Config(bool p_traza) {
				// Predeterminada passes true and SinTraza passes false. Those two are the only
				// callers.
				Traza = p_traza;
			}
		}

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TResultado>();

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9);

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10);

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg11">Tipo del undécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <param name="p_arg11">Undécimo parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11);

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg11">Tipo del undécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg12">Tipo del duodécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <param name="p_arg11">Undécimo parámetro de la llamada.</param>
		/// <param name="p_arg12">Duodécimo parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12);

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg11">Tipo del undécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg12">Tipo del duodécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg13">Tipo del decimotercero parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <param name="p_arg11">Undécimo parámetro de la llamada.</param>
		/// <param name="p_arg12">Duodécimo parámetro de la llamada.</param>
		/// <param name="p_arg13">Decimotercero parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13);

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg11">Tipo del undécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg12">Tipo del duodécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg13">Tipo del decimotercero parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg14">Tipo del decimocuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <param name="p_arg11">Undécimo parámetro de la llamada.</param>
		/// <param name="p_arg12">Duodécimo parámetro de la llamada.</param>
		/// <param name="p_arg13">Decimotercero parámetro de la llamada.</param>
		/// <param name="p_arg14">Decimocuarto parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14);

		/// <summary>
		/// Implementa una función con los parámetros indicados.
		/// </summary>
		/// <typeparam name="TArg1">Tipo del primer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg2">Tipo del segundo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg3">Tipo del tercer parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg4">Tipo del cuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg5">Tipo del quinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg6">Tipo del sexto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg7">Tipo del séptimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg8">Tipo del octavo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg9">Tipo del noveno parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg10">Tipo del décimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg11">Tipo del undécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg12">Tipo del duodécimo parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg13">Tipo del decimotercero parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg14">Tipo del decimocuarto parámetro de la llamada.</typeparam>
		/// <typeparam name="TArg15">Tipo del decimoquinto parámetro de la llamada.</typeparam>
		/// <typeparam name="TResultado">Tipo del resultado.</typeparam>
		/// <param name="p_arg1">Primer parámetro de la llamada.</param>
		/// <param name="p_arg2">Segundo parámetro de la llamada.</param>
		/// <param name="p_arg3">Tercer parámetro de la llamada.</param>
		/// <param name="p_arg4">Cuarto parámetro de la llamada.</param>
		/// <param name="p_arg5">Quinto parámetro de la llamada.</param>
		/// <param name="p_arg6">Sexto parámetro de la llamada.</param>
		/// <param name="p_arg7">Séptimo parámetro de la llamada.</param>
		/// <param name="p_arg8">Octavo parámetro de la llamada.</param>
		/// <param name="p_arg9">Noveno parámetro de la llamada.</param>
		/// <param name="p_arg10">Décimo parámetro de la llamada.</param>
		/// <param name="p_arg11">Undécimo parámetro de la llamada.</param>
		/// <param name="p_arg12">Duodécimo parámetro de la llamada.</param>
		/// <param name="p_arg13">Decimotercero parámetro de la llamada.</param>
		/// <param name="p_arg14">Decimocuarto parámetro de la llamada.</param>
		/// <param name="p_arg15">Decimoquinto parámetro de la llamada.</param>
		/// <returns>Resultado.</returns>
		public delegate TResultado _Func<TArg1,TArg2,TArg3,TArg4,TArg5,TArg6,TArg7,TArg8,TArg9,TArg10,TArg11,TArg12,TArg13,TArg14,TArg15,TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15);
	}
}
