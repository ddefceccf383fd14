/*
 * Exercises Funcion, which turns a delegate type into a call to a database routine. The Nombre
 * attribute names the routine, the first parameter carries the transaction, and out parameters and
 * the return value come back from the call. Calls run inside UtilidadesBd.Ejecutar, which supplies
 * the transaction. On failure it rolls back and rethrows, and it leaves the connection closed.
 * CrearSql runs a SQL text in place of a named routine. The Sentencia and Expresion builders are
 * tested alone, on a DynamicMethod of the tests' own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using Dalrazo.B2B.BaseController;
using Dalrazo.B2B.BaseController.Bd.Expresiones;
using Dalrazo.B2B.BaseController.Bd.Sentencias;
using Dalrazo.B2B.BaseController.Models;
using Dalrazo.TiposDocumentos;
using Xunit;

namespace Dalrazo.Tests
{
    /// <summary>
    /// The attribute names the package routine the delegate is bound to.
    /// </summary>
    [Nombre("PRUEBAS_PKG.SUMAR")]
    public delegate int Sumar(IDbTransaction p_transaccion, int p_a, int p_b);

    [Nombre("PRUEBAS_PKG.DIVIDIR")]
    public delegate int Dividir(IDbTransaction p_transaccion, int p_a, int p_b, out int p_resto);

    /// <summary>
    /// Same routine as Dividir, with the out parameter moved first. With 9 and 2 it still gives
    /// quotient 4 and remainder 1, so arguments are not matched by their position alone.
    /// </summary>
    [Nombre("PRUEBAS_PKG.DIVIDIR")]
    public delegate int DividirRestoPrimero(IDbTransaction p_transaccion, out int p_resto, int p_a, int p_b);

    /// <summary>
    /// A cursor result is declared as IEnumerable of an interface, and each row's COD and CANTIDAD
    /// are read from the columns of those names.
    /// </summary>
    [Nombre("PRUEBAS_PKG.FILAS")]
    public delegate IEnumerable<IFila> Filas(IDbTransaction p_transaccion, string p_desde);

    [Nombre("PRUEBAS_PKG.ANOTAR")]
    public delegate void Anotar(IDbTransaction p_transaccion, string p_texto);

    [Nombre("PRUEBAS_PKG.FALLAR")]
    public delegate void Fallar(IDbTransaction p_transaccion);

    public interface IFila
    {
        string COD { get; }
        decimal? CANTIDAD { get; }
    }

    public class FuncionTests
    {
        /// <summary>
        /// Builds a connection from the appSettings keys usuario, pass and bbdd, and the other test
        /// classes reuse it.
        /// </summary>
        internal static IDbConnection Conectar()
        {
            return ConexionBd.Conectar(ConfigurationManager.AppSettings["usuario"], ConfigurationManager.AppSettings["pass"], ConfigurationManager.AppSettings["bbdd"]);
        }

        [Fact]
        public void Crear_FuncionConValorDeRetornoYSalidas()
        {
            var v_conexion = Conectar();
            int v_resto = 0;

            Assert.Equal(7, UtilidadesBd.Ejecutar(v_conexion, t => Funcion.Crear<Sumar>(v_conexion)(t, 3, 4)));
            // 17 divided by 5 gives 3 as the return value and 2 through the out parameter, which
            // the lambda writes into the captured v_resto.
            Assert.Equal(3, UtilidadesBd.Ejecutar(v_conexion, t => Funcion.Crear<Dividir>(v_conexion)(t, 17, 5, out v_resto)));
            Assert.Equal(2, v_resto);
            Assert.Equal(4, UtilidadesBd.Ejecutar(v_conexion, t => Funcion.Crear<DividirRestoPrimero>(v_conexion)(t, out v_resto, 9, 2)));
            Assert.Equal(1, v_resto);
        }

        [Fact]
        public void Crear_CursorComoFilas()
        {
            var v_conexion = Conectar();

            // ToList runs inside the lambda, so the rows are read during the call to Ejecutar.
            // From B onwards the demo rows are B with a null quantity and C with 3.
            var v_filas = UtilidadesBd.Ejecutar(v_conexion, t => Funcion.Crear<Filas>(v_conexion)(t, "B").ToList());

            Assert.Equal(new[] { "B", "C" }, v_filas.Select(f => f.COD));
            Assert.Equal(new decimal?[] { null, 3m }, v_filas.Select(f => f.CANTIDAD));
            // Only the generic enumerator is supported: the non-generic GetEnumerator throws
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => UtilidadesBd.Ejecutar(v_conexion, t => ((IEnumerable)Funcion.Crear<Filas>(v_conexion)(t, "B")).GetEnumerator()));
        }

        [Fact]
        public void CrearYCrearSql_DelMismoTipoDeDelegado()
        {
            var v_conexion = Conectar();

            // CrearSql on the same delegate type takes the SQL text where Crear takes the
            // routine's string argument.
            Assert.Equal(new[] { "C" }, UtilidadesBd.Ejecutar(v_conexion, t => Funcion.CrearSql<Filas>(v_conexion)(t, "SELECT cod, cantidad FROM pruebas_filas WHERE cod > 'B'").Select(f => f.COD).ToList()));
            Assert.Equal(new[] { "B", "C" }, UtilidadesBd.Ejecutar(v_conexion, t => Funcion.Crear<Filas>(v_conexion)(t, "B").Select(f => f.COD).ToList()));
        }

        [Fact]
        public void Generador_SiNoYValorNuloDeLaBd()
        {
            var v_parametro = Expresion.Parametro(0, "p_valor", typeof(int), Direccion.Entrada, null);
            // Builds "if (p) return 2; return No(p);". An input of 1 gives 2, and 0 falls through
            // to No(0), which is 1.
            var v_si = Generar<int, int>(c => Sentencia.Luego(Sentencia.Si(v_parametro, Sentencia.Return(Expresion.Entero(2))), Sentencia.Return(Expresion.No(v_parametro))).Generar(c));
            Assert.Equal(2, v_si(1));
            Assert.Equal(1, v_si(0));

            // Loads the object argument and has ConvertirValorBd turn it into an int?. DBNull
            // gives null, and any other value goes through Convert.ToInt32, so the decimal 5
            // becomes 5.
            var v_convertir = Generar<object, int?>(c =>
            {
                c.Emit(OpCodes.Ldarg_0);
                Sentencia.ConvertirValorBd<int>(null, typeof(Convert).GetMethod("ToInt32", new[] { typeof(object) })).Generar(c);
                c.Emit(OpCodes.Ret);
            });
            Assert.Null(v_convertir(DBNull.Value));
            Assert.Equal(5, v_convertir(5m));
        }

        /// <summary>
        /// Wraps the emitted IL in a one-argument DynamicMethod of this module so the builders run
        /// without a database. The callback has to emit its own return.
        /// </summary>
        private static Func<T, TResultado> Generar<T, TResultado>(Action<ILGenerator> p_generar)
        {
            var v_metodo = new DynamicMethod("prueba", typeof(TResultado), new[] { typeof(T) }, typeof(FuncionTests).Module);
            p_generar(v_metodo.GetILGenerator());
            return (Func<T, TResultado>)v_metodo.CreateDelegate(typeof(Func<T, TResultado>));
        }

        [Fact]
        public void CrearSql_FilasDeInterfazYRegistros()
        {
            var v_conexion = Conectar();
            // Columns are mapped onto IGaunitip by name. For PRN the routine yields no value, so
            // N_DECIM comes back null.
            var v_unidades = Funcion.CrearSql<IEnumerable<IGaunitip>>(v_conexion, () => " SELECT 'PRU' AS GAUNITIP, GAUNITIP_PKG.DAME_GAUNITIP_DECIMALES('PRU') AS N_DECIM FROM DUAL ", null);
            var v_nulo = Funcion.CrearSql<IEnumerable<IGaunitip>>(v_conexion, () => " SELECT 'PRN' AS GAUNITIP, GAUNITIP_PKG.DAME_GAUNITIP_DECIMALES('PRN') AS N_DECIM FROM DUAL ", null);
            // With IDataRecord as the row type, a row can be read by column name or by index.
            // Ordered by orden, the demo rows give A1, B2 and C3.
            var v_registros = Funcion.CrearSql<IEnumerable<IDataRecord>>(v_conexion, () => "SELECT cod, orden FROM pruebas_filas ORDER BY orden", null);

            var v_unidad = UtilidadesBd.Ejecutar(v_conexion, t => v_unidades(t).Single());
            Assert.Equal("PRU", v_unidad.GAUNITIP);
            Assert.Equal(3, v_unidad.N_DECIM);
            Assert.Null(UtilidadesBd.Ejecutar(v_conexion, t => v_nulo(t).Single()).N_DECIM);
            Assert.Equal(new[] { "A1", "B2", "C3" }, UtilidadesBd.Ejecutar(v_conexion, t => v_registros(t).Select(r => (string)r["COD"] + r.GetValue(1)).ToList()));
            // A one-column query read by index 0.
            var v_correo = Funcion.CrearSql<IEnumerable<IDataRecord>>(v_conexion, () => "SELECT 'ventas@dalrazo.example' AS correo FROM dual", null);
            Assert.Equal("ventas@dalrazo.example", UtilidadesBd.Ejecutar(v_conexion, t => v_correo(t).Select(r => (string)r[0]).Single()));
        }

        [Fact]
        public void Ejecutar_DeshaceLaTransaccionYRelanzaElError()
        {
            var v_conexion = Conectar();
            var v_texto = Guid.NewGuid().ToString();
            // With a second type argument, CrearSql builds the SQL text from a string given at
            // call time.
            var v_contar = Funcion.CrearSql<IEnumerable<IDataRecord>, string>(v_conexion, p => "SELECT count(*) FROM pruebas_anotaciones WHERE texto = '" + p + "'", null);

            // Anotar writes the GUID and Fallar then raises an error in the same transaction, and
            // Ejecutar has to let that error out.
            Assert.ThrowsAny<Exception>(() => UtilidadesBd.Ejecutar(v_conexion, t =>
            {
                Funcion.Crear<Anotar>(v_conexion)(t, v_texto);
                Funcion.Crear<Fallar>(v_conexion)(t);
            }));

            // A count of zero in a new transaction shows the write was undone, and the connection
            // is closed again afterwards.
            Assert.Equal(0, UtilidadesBd.Ejecutar(v_conexion, t => v_contar(t, v_texto).Select(r => Convert.ToInt32(r[0])).Single()));
            Assert.Equal(ConnectionState.Closed, v_conexion.State);
        }

        [Fact]
        public void Conexiones_DeTipoNoSoportadoOControladorDesconocido()
        {
            // A SqlConnection is rejected as soon as the delegate is created.
            Assert.Throws<NotSupportedException>(() => Funcion.Crear<Sumar>(new System.Data.SqlClient.SqlConnection()));

            // The controlador setting is changed only inside another application domain, and the
            // error text names the missing controller.
            Assert.Equal("\"Desconocido\" no disponible. Comprueba que esté instalado en tu proyecto.", OtroDominio.Ejecutar(ConectarSinControlador, "controlador", "Desconocido"));
        }

        private static string ConectarSinControlador()
        {
            var v_errores = new List<string>();
            // Connection errors go to the callback instead of being thrown. A null connection must
            // come with exactly one message, which Single checks.
            var v_conexion = ConexionBd.Conectar("dalrazo", "dalrazo", "127.0.0.1:5432/dalrazo", v_errores.Add);
            return v_conexion == null ? v_errores.Single() : "conectado";
        }
    }
}
