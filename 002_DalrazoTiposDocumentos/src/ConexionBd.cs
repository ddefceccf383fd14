/*
 * Opens an IDbConnection through one of the drivers in a fixed, case-insensitive table, chosen by
 * the "controlador" app setting or, when that setting is empty, by whichever entry the table
 * yields first. Conectar reports each failure through the error callback and returns null, and
 * ConectarOSalir builds on it by ending the process instead of returning null. Calls to the two
 * methods marked Conditional remain only where LLAMADAS_BD is defined; the private one runs ALTER
 * SESSION on a transaction's own connection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace Dalrazo.TiposDocumentos
{
    public static class ConexionBd
    {
        /// <summary>
        /// Each entry takes user, password, database and the error callback; keys ignore case, so a
        /// setting of "oledb" selects the OleDb entry.
        /// </summary>
        private static Dictionary<string, Func<string, string, string, Action<string>, IDbConnection>> controladores =
            new Dictionary<string, Func<string, string, string, Action<string>, IDbConnection>>(StringComparer.OrdinalIgnoreCase)
            {
                { "OleDb", ConexionOleDb.Conectar },
                { "Oracle.ManagedDataAccess", ConexionOracle.Conectar },
            };

        public static IDbConnection Conectar(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            Func<string, string, string, Action<string>, IDbConnection> conector;
            var seleccionado = ConfigurationManager.AppSettings["controlador"];
            // An empty or missing setting is not an error; only an empty driver table is.
            if (string.IsNullOrEmpty(seleccionado))
            {
                conector = controladores.Values.FirstOrDefault();

                if (conector == null)
                {
                    p_error("Ningún controlador disponible");
                    return null;
                }
            }
            else
            {
                if (!controladores.TryGetValue(seleccionado, out conector))
                {
                    p_error(string.Format("\"{0}\" no disponible. Comprueba que esté instalado en tu proyecto.", seleccionado));
                    return null;
                }
            }

            return conector(p_usuario, p_password, p_bd, p_error);
        }

        public static IDbConnection ConectarOSalir(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            var conexion = Conectar(p_usuario, p_password, p_bd, p_error);
            if (conexion == null)
            {
                // Exit code 2 marks a failed connection; Exit does not return, so the null return
                // below is never reached.
                Environment.Exit(2);
                return null;
            }
            return conexion;
        }

        [Conditional("LLAMADAS_BD")]
        public static void ComprobarConfiguracionConexion(IDbConnection p_conexion)
        {
        }

        [Conditional("LLAMADAS_BD")]
        [DebuggerStepThrough]
        private static void DBMS_SESSION__SET_NLS(IDbTransaction p_transaccion, string p_param, string p_value)
        {
            if (p_transaccion == null) throw new ArgumentNullException("p_transaccion", "La transacción no puede ser nula");
            using (var comando = p_transaccion.Connection.CreateCommand()) {
                comando.Connection = p_transaccion.Connection;
                comando.Transaction = p_transaccion;
                comando.CommandType = CommandType.Text;
                // Single quotes in the value are doubled so it stays one literal, e.g. O'X is sent
                // as 'O''X'; a null value becomes ''.
                comando.CommandText = string.Format("ALTER SESSION SET {0}='{1}'", p_param, (p_value ?? "").Replace("'", "''"));
                try
                {
                    comando.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
