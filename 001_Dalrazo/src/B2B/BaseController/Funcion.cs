/*
 * Builds typed delegates that run database calls over Oracle connections, reached either through
 * an OLE DB provider (MSDAORA.1 or OraOLEDB.Oracle) or through the managed Oracle client. Two
 * static tables map a connection-kind string to a factory. Each factory was given a catalog of
 * per-type descriptors, and it turns a requested delegate type plus a Config into a delegate. A
 * dictionary keyed by connection kind, delegate type, trace flag and factory table, with its own
 * lock object, is kept for built delegates. CrearSql wraps a 63-argument SQL text builder: it
 * takes a delegate that accepts a transaction and SQL text, then returns one that builds the text
 * from its arguments on each call and forwards it.
 */
using Dalrazo.B2B.BaseController.Bd;
using Dalrazo.B2B.BaseController.Bd.OleDb;
using Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores;
using Dalrazo.B2B.BaseController.Bd.OracleClient;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.OleDb;

namespace Dalrazo.B2B.BaseController
{
    /// <summary>
    /// Clase responsable de proporcionar un contexto de base de datos y proveedor, y que contiene el método principal
    /// para la creación de una función.
    /// </summary>
    public static partial class Funcion
    {
        #region Propiedades de Configuración 

        /// <summary>
        /// Clase que representa la configuración de una ejecución de una función,
        /// permite configurar con los valores que permiten su funcionamiento óptimo.
        /// Encapsula en un objeto propio dichos valores.
        /// </summary>
        public class Config
        {
            /// <summary>
            /// Only the private constructor assigns this, so a Config never changes after it is
            /// created; the cache key copies this bool rather than keeping the Config object.
            /// </summary>
            public bool Traza { get; private set; }

            /// <summary>
            /// Being private, this constructor limits the instances to the two static fields below,
            /// so Traza can only be on (Predeterminada) or off (SinTraza).
            /// </summary>
            private Config(bool p_traza)
            {
                Traza = p_traza;
            }

            /// <summary>
            /// Configuración predeterminada, con la traza de ejecución activada.
            /// </summary>
            public static readonly Config Predeterminada = new Config(p_traza: true);

            /// <summary>
            /// Configuración con la traza de ejecución desactivada.
            /// </summary>
            public static readonly Config SinTraza = new Config(p_traza: false);
        }

        #endregion

        #region Proxies de tipo DataReader

        /// <summary>
        /// Interfaz para serializar a través de la frontera de transacciones DataReaders.
        /// </summary>
        public interface IProxyDataRecord
        {
            /// <summary>
            /// CrearSql asks the built delegates for IEnumerable&lt;IProxyDataRecord&gt; and reads
            /// this property for each item, so callers only ever see plain IDataRecord values.
            /// </summary>
            IDataRecord DataRecord { get; }
        }

        #endregion

        #region Tipos de delegado

        // Delegados de función
        public delegate TResultado _Func<TResultado>();

        /// <summary>
        /// System.Func stops at 16 inputs, so this family of delegates is used instead; CrearSql
        /// below needs a 63-input builder and a 64-input result whose first input is
        /// IDbTransaction.
        /// </summary>
        public delegate TResultado _Func<TArg1, TResultado>(TArg1 p_arg1);

        public delegate TResultado _Func<TArg1, TArg2, TResultado>(TArg1 p_arg1, TArg2 p_arg2);

        public delegate TResultado _Func<TArg1, TArg2, TArg3, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3);

        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TResultado>(TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4);

        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TResultado>(
            TArg1 p_arg1,
            TArg2 p_arg2,
            TArg3 p_arg3,
            TArg4 p_arg4,
            TArg5 p_arg5,
            TArg6 p_arg6,
            TArg7 p_arg7,
            TArg8 p_arg8,
            TArg9 p_arg9);

        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TResultado>(
            TArg1 p_arg1,
            TArg2 p_arg2,
            TArg3 p_arg3,
            TArg4 p_arg4,
            TArg5 p_arg5,
            TArg6 p_arg6,
            TArg7 p_arg7,
            TArg8 p_arg8,
            TArg9 p_arg9,
            TArg10 p_arg10);

        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TResultado>(TArg1 p_arg1,
            TArg2 p_arg2,
            TArg3 p_arg3,
            TArg4 p_arg4,
            TArg5 p_arg5,
            TArg6 p_arg6,
            TArg7 p_arg7,
            TArg8 p_arg8,
            TArg9 p_arg9,
            TArg10 p_arg10,
            TArg11 p_arg11);

        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TResultado>(
            TArg1 p_arg1,
            TArg2 p_arg2,
            TArg3 p_arg3,
            TArg4 p_arg4,
            TArg5 p_arg5,
            TArg6 p_arg6,
            TArg7 p_arg7,
            TArg8 p_arg8,
            TArg9 p_arg9,
            TArg10 p_arg10,
            TArg11 p_arg11,
            TArg12 p_arg12);

        public delegate TResultado _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TResultado>(
            TArg1 p_arg1,
            TArg2 p_arg2,
            TArg3 p_arg3,
            TArg4 p_arg4,
            TArg5 p_arg5,
            TArg6 p_arg6,
            TArg7 p_arg7,
            TArg8 p_arg8,
            TArg9 p_arg9,
            TArg10 p_arg10,
            TArg11 p_arg11,
            TArg12 p_arg12,
            TArg13 p_arg13);
        #endregion

        // Objetos para el caché
        private static object cacheLock = new object();
        /// <summary>
        /// Because Dictionary is not safe for concurrent writes, any use from several threads has
        /// to be serialized, and cacheLock is the object available for that.
        /// </summary>
        private static Dictionary<ClaveCache, Delegate> cache = new Dictionary<ClaveCache, Delegate>();

        /// <summary>
        /// Clave para el caché
        /// </summary>
        private struct ClaveCache
        {
            /// <summary>
            /// This is the same string used as a key in factoriasMetodos and factoriasMetodosSql,
            /// for example the OleDbConnection full name, a semicolon and "MSDAORA.1".
            /// </summary>
            public string TipoConexion;
            /// <summary>
            /// This is the full delegate type requested, so two signatures that differ only in one
            /// argument or result type get separate entries.
            /// </summary>
            public Type TipoDelegado;
            /// <summary>
            /// This copies Config.Traza, so Predeterminada and SinTraza produce two distinct
            /// entries for the same connection kind and delegate type.
            /// </summary>
            public bool Traza;
            /// <summary>
            /// True for the delegates built from factoriasMetodosSql, so that Crear and CrearSql
            /// never hand out each other's delegate for the same connection kind and delegate type.
            /// </summary>
            public bool Sql;

            /// <summary>
            /// Compara esta clave con otra
            /// </summary>
            /// <param name="p_otro"></param>
            /// <returns></returns>
            public override bool Equals(object p_otro)
            {
                // Since the key is a struct, the comparison arrives boxed; a null or any other
                // type cannot be a match, so it is rejected before the unboxing cast.
                if (p_otro == null || GetType() != p_otro.GetType())
                {
                    return false;
                }

                // Unboxing gives a copy, and only its fields are compared, so key identity depends
                // only on field values.
                ClaveCache v_otro = (ClaveCache)p_otro;

                // Keys are equal only when the connection kind, the delegate type, the trace flag
                // and the factory table all match. The same delegate type can therefore be cached
                // once with tracing and once without.
                return string.Equals(TipoConexion, v_otro.TipoConexion) && (TipoDelegado == v_otro.TipoDelegado || object.Equals(TipoDelegado, v_otro.TipoDelegado)) && Traza == v_otro.Traza && Sql == v_otro.Sql;
            }

            /// <summary>
            /// Obtiene el código hash de esta clave
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // bool.GetHashCode gives 1 for true and 0 for false. A key with Traza and Sql both
                // true therefore XORs to the same hash as one with both false (1^1 = 0^0 = 0), and
                // Equals is what tells them apart.
                return TipoConexion.GetHashCode() ^ TipoDelegado.GetHashCode() ^ Traza.GetHashCode() ^ Sql.GetHashCode();
            }
        }

        // Catálogos de tipos
        private static readonly IDictionary<Type, IDescriptorTipo> tiposMsdaora = new Dictionary<Type, IDescriptorTipo>()
            {
                { typeof(bool), new Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores.DescriptorBoolean() },
                { typeof(short), new DescriptorInt16() },
                { typeof(int), new DescriptorInt32() },
                { typeof(long), new DescriptorInt64() },
                { typeof(double), new DescriptorDouble() },
                { typeof(float), new DescriptorSingle() },                
                { typeof(ushort), new DescriptorUInt16() },
                { typeof(uint), new DescriptorUInt32() },
                { typeof(ulong), new DescriptorUInt64() },
                { typeof(decimal), new DescriptorDecimal() },
                { typeof(DateTime), new DescriptorDateTime() },
                { typeof(string), new Dalrazo.B2B.BaseController.Bd.Msdaora.Descriptores.DescriptorMsdaoraString() },
                { typeof(bool?), new Dalrazo.B2B.BaseController.Bd.OleDb.Descriptores.DescriptorBooleanNulable() },
                { typeof(short?), new DescriptorInt16Nulable() },
                { typeof(int?), new DescriptorInt32Nulable() },
                { typeof(long?), new DescriptorInt64Nulable() },
                { typeof(double?), new DescriptorDoubleNulable() },
                { typeof(float?), new DescriptorSingleNulable() },
                { typeof(ushort?), new DescriptorUInt16Nulable() },
                { typeof(uint?), new DescriptorUInt32Nulable() },
                { typeof(ulong?), new DescriptorUInt64Nulable() },
                { typeof(decimal?), new DescriptorDecimalNulable() },
                { typeof(DateTime?), new DescriptorDateTimeNulable() }
            };

        /// <summary>
        /// Descriptor catalog for OraOLEDB.Oracle and the managed Oracle client. It covers the same
        /// 23 CLR types as tiposMsdaora but uses the OleDb DescriptorString for string. It must
        /// stay declared above the factory tables, because static field initializers run in text
        /// order and the factories receive it at type initialization.
        /// </summary>
        private static readonly IDictionary<Type, IDescriptorTipo> tiposOleDb = new Dictionary<Type, IDescriptorTipo>()
            {
                { typeof(bool), new DescriptorBoolean() },
                { typeof(short), new DescriptorInt16() },
                { typeof(int), new DescriptorInt32() },
                { typeof(long), new DescriptorInt64() },
                { typeof(double), new DescriptorDouble() },
                { typeof(float), new DescriptorSingle() },                
                { typeof(ushort), new DescriptorUInt16() },
                { typeof(uint), new DescriptorUInt32() },
                { typeof(ulong), new DescriptorUInt64() },
                { typeof(decimal), new DescriptorDecimal() },
                { typeof(DateTime), new DescriptorDateTime() },
                { typeof(string), new DescriptorString() },
                { typeof(bool?), new DescriptorBooleanNulable() },
                { typeof(short?), new DescriptorInt16Nulable() },
                { typeof(int?), new DescriptorInt32Nulable() },
                { typeof(long?), new DescriptorInt64Nulable() },
                { typeof(double?), new DescriptorDoubleNulable() },
                { typeof(float?), new DescriptorSingleNulable() },
                { typeof(ushort?), new DescriptorUInt16Nulable() },
                { typeof(uint?), new DescriptorUInt32Nulable() },
                { typeof(ulong?), new DescriptorUInt64Nulable() },
                { typeof(decimal?), new DescriptorDecimalNulable() },
                { typeof(DateTime?), new DescriptorDateTimeNulable() }
            };

        // Factorias
        private static Dictionary<string, Func<Type, Config, Delegate>> factoriasMetodos
            = new Dictionary<string, Func<Type, Config, Delegate>>()
            {
                {
                    typeof(OleDbConnection).FullName + ";" + "MSDAORA.1",
                    FactoriaMetodosOleDb.CrearFactoria(
                        tiposMsdaora,
                        typeof(OleDbConnection).FullName + ";" + "MSDAORA.1")
                },
                {
                    typeof(OleDbConnection).FullName + ";" + "OraOLEDB.Oracle",
                    FactoriaMetodosOleDb.CrearFactoria(
                        tiposOleDb,
                        typeof(OleDbConnection).FullName + ";" + "OraOLEDB.Oracle")
                },
                {
                    "Oracle.ManagedDataAccess.Client.OracleConnection",
                    FactoriaMetodosOracleClient.CrearFactoria(
                        tiposOleDb,
                        "Oracle.ManagedDataAccess.Client.OracleConnection")
                }
            };

        /// <summary>
        /// This table holds the same three keys, but its factories come from CrearFactoriaSql.
        /// CrearSql asks them for delegates of the form (IDbTransaction, string) -&gt; result,
        /// where the string is SQL text supplied at call time. Cache entries built from this table
        /// are kept apart by ClaveCache.Sql.
        /// </summary>
        private static Dictionary<string, Func<Type, Config, Delegate>> factoriasMetodosSql
            = new Dictionary<string, Func<Type, Config, Delegate>>()
            {
                {
                    typeof(OleDbConnection).FullName + ";" + "MSDAORA.1",
                    FactoriaMetodosOleDb.CrearFactoriaSql(
                        tiposMsdaora,
                        typeof(OleDbConnection).FullName + ";" + "MSDAORA.1")
                },
                {
                    typeof(OleDbConnection).FullName + ";" + "OraOLEDB.Oracle",
                    FactoriaMetodosOleDb.CrearFactoriaSql(
                        tiposOleDb,
                        typeof(OleDbConnection).FullName + ";" + "OraOLEDB.Oracle")
                },
                {
                    "Oracle.ManagedDataAccess.Client.OracleConnection",
                    FactoriaMetodosOracleClient.CrearFactoriaSql(
                        tiposOleDb,
                        "Oracle.ManagedDataAccess.Client.OracleConnection")
                }
            };

        /// <summary>
        /// Returns a delegate that takes a transaction and 63 typed arguments. On each call it
        /// passes the arguments to p_sql to get SQL text, then runs that text through a delegate
        /// obtained from a two-argument CrearSql overload for this connection. Only the transaction
        /// and the generated text are passed on. p_sql is not checked here, so a null builder fails
        /// only when the returned delegate is invoked.
        /// </summary>
        public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63>(
            IDbConnection p_conexion,
            _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63, string> p_sql,
            Funcion.Config p_config = null)
        {
            // The connection is checked up front so a null fails at creation time, before any
            // delegate lookup.
            if (p_conexion == null)
            {
                throw new ArgumentNullException("p_conexion");
            }

            // When no Config is given, tracing is on, since Predeterminada has Traza set to true.
            p_config = p_config ?? Config.Predeterminada;

            // This is an exact type match. With TResultado = IEnumerable<IDataRecord> the proxy
            // path is taken. With TResultado = int, or with List<IDataRecord>, the else branch
            // asks the factory for that result type directly.
            if (typeof(TResultado) == typeof(IEnumerable<IDataRecord>))
            {
                // The inner delegate is resolved once, here, and captured by the lambda. Later
                // calls reuse it, so the connection and Config are fixed when CrearSql runs. It
                // returns proxies instead of raw records.
                var v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, string, IEnumerable<IProxyDataRecord>>), p_config);

                // The returned lambda mirrors the 63 typed inputs of p_sql and adds the
                // transaction in front; the transaction goes only to the inner delegate, never to
                // p_sql.
                return (p_transaccion,
                p_arg1,
                p_arg2,
                p_arg3,
                p_arg4,
                p_arg5,
                p_arg6,
                p_arg7,
                p_arg8,
                p_arg9,
                p_arg10,
                p_arg11,
                p_arg12,
                p_arg13,
                p_arg14,
                p_arg15,
                p_arg16,
                p_arg17,
                p_arg18,
                p_arg19,
                p_arg20,
                p_arg21,
                p_arg22,
                p_arg23,
                p_arg24,
                p_arg25,
                p_arg26,
                p_arg27,
                p_arg28,
                p_arg29,
                p_arg30,
                p_arg31,
                p_arg32,
                p_arg33,
                p_arg34,
                p_arg35,
                p_arg36,
                p_arg37,
                p_arg38,
                p_arg39,
                p_arg40,
                p_arg41,
                p_arg42,
                p_arg43,
                p_arg44,
                p_arg45,
                p_arg46,
                p_arg47,
                p_arg48,
                p_arg49,
                p_arg50,
                p_arg51,
                p_arg52,
                p_arg53,
                p_arg54,
                p_arg55,
                p_arg56,
                p_arg57,
                p_arg58,
                p_arg59,
                p_arg60,
                p_arg61,
                p_arg62,
                p_arg63              ) =>
                {
                    // The SQL text is rebuilt on every invocation from that call's arguments, so
                    // the same returned delegate can issue different statements.
                    var v_sql = p_sql(
                        p_arg1,
                        p_arg2,
                        p_arg3,
                        p_arg4,
                        p_arg5,
                        p_arg6,
                        p_arg7,
                        p_arg8,
                        p_arg9,
                        p_arg10,
                        p_arg11,
                        p_arg12,
                        p_arg13,
                        p_arg14,
                        p_arg15,
                        p_arg16,
                        p_arg17,
                        p_arg18,
                        p_arg19,
                        p_arg20,
                        p_arg21,
                        p_arg22,
                        p_arg23,
                        p_arg24,
                        p_arg25,
                        p_arg26,
                        p_arg27,
                        p_arg28,
                        p_arg29,
                        p_arg30,
                        p_arg31,
                        p_arg32,
                        p_arg33,
                        p_arg34,
                        p_arg35,
                        p_arg36,
                        p_arg37,
                        p_arg38,
                        p_arg39,
                        p_arg40,
                        p_arg41,
                        p_arg42,
                        p_arg43,
                        p_arg44,
                        p_arg45,
                        p_arg46,
                        p_arg47,
                        p_arg48,
                        p_arg49,
                        p_arg50,
                        p_arg51,
                        p_arg52,
                        p_arg53,
                        p_arg54,
                        p_arg55,
                        p_arg56,
                        p_arg57,
                        p_arg58,
                        p_arg59,
                        p_arg60,
                        p_arg61,
                        p_arg62,
                        p_arg63
                    );

                    // Select is deferred, so DataRecord is read from each proxy only as the caller
                    // enumerates. The cast goes through object because the compiler cannot convert
                    // IEnumerable<IDataRecord> to TResultado. It succeeds at run time because the
                    // check above guarantees that TResultado is exactly that type.
                    return (TResultado)(object)((_Func<IDbTransaction, string, IEnumerable<IProxyDataRecord>>)v_delegado)(p_transaccion, v_sql).Select(p => p.DataRecord);
                };
            }
            else
            {
                // Same as the proxy branch, but the factory is asked for a delegate returning
                // TResultado itself, so no unwrapping is needed.
                var v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, string, TResultado>), p_config);

                // The shape matches the proxy branch: the transaction comes first and is followed
                // by the 63 typed arguments that feed p_sql.
                return (p_transaccion, p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9, p_arg10, p_arg11, p_arg12, p_arg13, p_arg14, p_arg15, p_arg16, p_arg17, p_arg18, p_arg19, p_arg20, p_arg21, p_arg22, p_arg23, p_arg24, p_arg25, p_arg26, p_arg27, p_arg28, p_arg29, p_arg30, p_arg31, p_arg32, p_arg33, p_arg34, p_arg35, p_arg36, p_arg37, p_arg38, p_arg39, p_arg40, p_arg41, p_arg42, p_arg43, p_arg44, p_arg45, p_arg46, p_arg47, p_arg48, p_arg49, p_arg50, p_arg51, p_arg52, p_arg53, p_arg54, p_arg55, p_arg56, p_arg57, p_arg58, p_arg59, p_arg60, p_arg61, p_arg62, p_arg63) =>
                {
                    // p_sql runs before the inner delegate, so an exception from the builder is
                    // raised before anything is sent through the transaction.
                    var v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9, p_arg10, p_arg11, p_arg12, p_arg13, p_arg14, p_arg15, p_arg16, p_arg17, p_arg18, p_arg19, p_arg20, p_arg21, p_arg22, p_arg23, p_arg24, p_arg25, p_arg26, p_arg27, p_arg28, p_arg29, p_arg30, p_arg31, p_arg32, p_arg33, p_arg34, p_arg35, p_arg36, p_arg37, p_arg38, p_arg39, p_arg40, p_arg41, p_arg42, p_arg43, p_arg44, p_arg45, p_arg46, p_arg47, p_arg48, p_arg49, p_arg50, p_arg51, p_arg52, p_arg53, p_arg54, p_arg55, p_arg56, p_arg57, p_arg58, p_arg59, p_arg60, p_arg61, p_arg62, p_arg63);

                    // The captured delegate is stored as Delegate and cast back to the exact type
                    // requested at creation. That cast matches because v_delegado was obtained
                    // with this same delegate type.
                    return ((_Func<IDbTransaction, string, TResultado>)v_delegado)(p_transaccion, v_sql);
                };
            }
        }
    }
}
