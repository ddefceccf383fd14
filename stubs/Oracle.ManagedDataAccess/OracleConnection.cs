// Stand-in for Oracle's managed ADO.NET client (assembly Oracle.ManagedDataAccess), which cannot be
// had here. It keeps the names the program uses (by type and by string) and hands every call on to
// Npgsql, against the PostgreSQL stand-in of the Oracle server (stubs/oracle-db):
//  - "User Id=..;Password=..;Data Source=host:port/database" becomes an Npgsql connection string;
//  - a stored procedure PKG.FUNC(args) runs as SELECT * FROM pkg.func(input args): the row's columns
//    are, in order, the return value, the OUT / IN OUT values and a trailing REF CURSOR's name;
//  - SQL text takes its parameters at the '?' markers, in order; as in Oracle, '' binds as NULL;
//  - rows are read whole before the call returns, so several readers may be walked at once.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Npgsql;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Only RefCursor is declared here. ODP.NET's enum has many more members, so code naming any
    /// other Oracle type does not compile against this stub.
    /// </summary>
    public enum OracleDbType
    {
        RefCursor = 121
    }

    public sealed class OracleConnection : IDbConnection
    {
        private string cadenaConexion;

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal NpgsqlConnection Conexion { get; private set; }

        public string ConnectionString
        {
            get { return cadenaConexion; }
            set
            {
                cadenaConexion = value;
                Conexion = new NpgsqlConnection(CadenaPostgres(value));
            }
        }

        public int ConnectionTimeout { get { return Conexion.ConnectionTimeout; } }

        public string Database { get { return Conexion.Database; } }

        public ConnectionState State { get { return Conexion.State; } }

        public IDbTransaction BeginTransaction()
        {
            return new OracleTransaction(this, Conexion.BeginTransaction());
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            return new OracleTransaction(this, Conexion.BeginTransaction(il));
        }

        public void ChangeDatabase(string databaseName)
        {
            Conexion.ChangeDatabase(databaseName);
        }

        public void Open()
        {
            Conexion.Open();
        }

        public void Close()
        {
            Conexion.Close();
        }

        public IDbCommand CreateCommand()
        {
            return new OracleCommand { Connection = this };
        }

        public void Dispose()
        {
            Conexion.Dispose();
        }

        /// <summary>
        /// Data Source is host[:port]/database; the port defaults to PostgreSQL's.
        /// </summary>
        private static string CadenaPostgres(string p_cadenaOracle)
        {
            var v_oracle = new DbConnectionStringBuilder { ConnectionString = p_cadenaOracle ?? "" };
            object v_usuario, v_password, v_origen;
            v_oracle.TryGetValue("User Id", out v_usuario);
            v_oracle.TryGetValue("Password", out v_password);
            v_oracle.TryGetValue("Data Source", out v_origen);
            var v_partes = Convert.ToString(v_origen).Split('/');
            var v_servidor = v_partes[0].Split(':');
            var v_postgres = new NpgsqlConnectionStringBuilder
            {
                Host = v_servidor[0],
                Port = v_servidor.Length > 1 ? int.Parse(v_servidor[1]) : 5432,
                Database = v_partes.Length > 1 ? v_partes[1] : null,
                Username = Convert.ToString(v_usuario),
                Password = Convert.ToString(v_password)
            };
            return v_postgres.ConnectionString;
        }
    }

    public sealed class OracleTransaction : IDbTransaction
    {
        internal OracleTransaction(OracleConnection p_conexion, NpgsqlTransaction p_transaccion)
        {
            Connection = p_conexion;
            Transaccion = p_transaccion;
        }

        internal NpgsqlTransaction Transaccion { get; private set; }

        public IDbConnection Connection { get; private set; }

        public IsolationLevel IsolationLevel { get { return Transaccion.IsolationLevel; } }

        public void Commit()
        {
            Transaccion.Commit();
        }

        public void Rollback()
        {
            Transaccion.Rollback();
        }

        public void Dispose()
        {
            Transaccion.Dispose();
        }
    }

    public sealed class OracleParameter : IDbDataParameter
    {
        private DbType dbType = DbType.String;

        public OracleParameter()
        {
            Direction = ParameterDirection.Input;
            ParameterName = "";
            SourceColumn = "";
        }

        internal bool ConDbType { get; private set; }

        public OracleDbType OracleDbType { get; set; }

        public DbType DbType
        {
            get { return dbType; }
            set
            {
                dbType = value;
                ConDbType = true;
            }
        }

        public ParameterDirection Direction { get; set; }

        public bool IsNullable { get { return true; } }

        public string ParameterName { get; set; }

        public string SourceColumn { get; set; }

        public DataRowVersion SourceVersion { get; set; }

        public object Value { get; set; }

        public byte Precision { get; set; }

        public byte Scale { get; set; }

        public int Size { get; set; }
    }

    public sealed class OracleParameterCollection : ArrayList, IDataParameterCollection
    {
        public object this[string parameterName]
        {
            get { return this[IndexOf(parameterName)]; }
            set { this[IndexOf(parameterName)] = value; }
        }

        public bool Contains(string parameterName)
        {
            return IndexOf(parameterName) >= 0;
        }

        public int IndexOf(string parameterName)
        {
            return FindIndex(p => p.ParameterName == parameterName);
        }

        public void RemoveAt(string parameterName)
        {
            RemoveAt(IndexOf(parameterName));
        }

        private int FindIndex(Func<OracleParameter, bool> p_condicion)
        {
            for (int v_indice = 0; v_indice < Count; v_indice++)
            {
                if (p_condicion((OracleParameter)this[v_indice]))
                {
                    return v_indice;
                }
            }
            return -1;
        }
    }

    public sealed class OracleCommand : IDbCommand
    {
        private readonly OracleParameterCollection parametros = new OracleParameterCollection();

        public OracleCommand()
        {
            CommandType = CommandType.Text;
            CommandText = "";
        }

        public IDbConnection Connection { get; set; }

        public IDbTransaction Transaction { get; set; }

        public string CommandText { get; set; }

        public int CommandTimeout { get; set; }

        public CommandType CommandType { get; set; }

        public IDataParameterCollection Parameters { get { return parametros; } }

        public UpdateRowSource UpdatedRowSource { get; set; }

        public IDbDataParameter CreateParameter()
        {
            return new OracleParameter();
        }

        public void Prepare()
        {
        }

        /// <summary>
        /// Does nothing, where ODP.NET's Cancel tries to stop a running command; here every call
        /// has already finished before it returns.
        /// </summary>
        public void Cancel()
        {
        }

        public int ExecuteNonQuery()
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                EjecutarProcedimiento();
                return -1;
            }
            using (var v_comando = ComandoTexto())
            {
                return v_comando.ExecuteNonQuery();
            }
        }

        public IDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// The behavior argument is ignored, so flags such as CloseConnection have no effect when
        /// the reader is closed, unlike ODP.NET.
        /// </summary>
        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                return EjecutarProcedimiento().CreateDataReader();
            }
            using (var v_comando = ComandoTexto())
            {
                return Lectura.Leer(v_comando).CreateDataReader();
            }
        }

        public object ExecuteScalar()
        {
            using (var v_lector = ExecuteReader())
            {
                return v_lector.Read() ? v_lector.GetValue(0) : null;
            }
        }

        /// <summary>
        /// Releases nothing, unlike ODP.NET's command. Each Npgsql command built here is disposed
        /// where it is used, except the one handed to an OracleRefCursor, which that cursor
        /// disposes.
        /// </summary>
        public void Dispose()
        {
        }

        private NpgsqlCommand Comando(string p_sql)
        {
            return new NpgsqlCommand(p_sql, ((OracleConnection)Connection).Conexion, Transaction == null ? null : ((OracleTransaction)Transaction).Transaccion);
        }

        /// <summary>
        /// As in Oracle, a zero-length string is NULL.
        /// </summary>
        private static void Anadir(NpgsqlCommand p_comando, OracleParameter p_parametro)
        {
            var v_valor = p_parametro.Value == null || "".Equals(p_parametro.Value) ? DBNull.Value : p_parametro.Value;
            var v_parametro = new NpgsqlParameter("p" + p_comando.Parameters.Count, v_valor);
            if (p_parametro.ConDbType)
            {
                v_parametro.DbType = p_parametro.DbType;
            }
            p_comando.Parameters.Add(v_parametro);
        }

        /// <summary>
        /// Each '?' outside a quoted literal takes the next parameter of the collection.
        /// </summary>
        private NpgsqlCommand ComandoTexto()
        {
            var v_sql = new StringBuilder();
            var v_parametros = parametros.Cast<OracleParameter>().ToList();
            int v_siguiente = 0;
            char v_comilla = '\0';
            foreach (char v_caracter in CommandText)
            {
                if (v_comilla != '\0')
                {
                    v_comilla = v_caracter == v_comilla ? '\0' : v_comilla;
                    v_sql.Append(v_caracter);
                }
                else if (v_caracter == '\'' || v_caracter == '"')
                {
                    v_comilla = v_caracter;
                    v_sql.Append(v_caracter);
                }
                else if (v_caracter == '?' && v_siguiente < v_parametros.Count)
                {
                    v_sql.Append("@p").Append(v_siguiente++);
                }
                else
                {
                    v_sql.Append(v_caracter);
                }
            }
            var v_comando = Comando(v_sql.ToString());
            foreach (var v_parametro in v_parametros.Take(v_siguiente))
            {
                Anadir(v_comando, v_parametro);
            }
            return v_comando;
        }

        /// <summary>
        /// Runs the function with the input values, then hands the row's columns back, in order,
        /// to the return value, the output parameters and the cursor.
        /// </summary>
        private DataTable EjecutarProcedimiento()
        {
            var v_parametros = parametros.Cast<OracleParameter>().ToList();
            var v_entradas = v_parametros.Where(p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput).ToList();
            DataTable v_tabla;
            using (var v_comando = Comando("SELECT * FROM " + CommandText + "(" + string.Join(", ", v_entradas.Select((p, i) => "@p" + i)) + ")"))
            {
                v_entradas.ForEach(p => Anadir(v_comando, p));
                v_tabla = Lectura.Leer(v_comando);
            }
            var v_fila = v_tabla.Rows.Count > 0 ? v_tabla.Rows[0] : null;
            int v_columna = 0;
            foreach (var v_parametro in v_parametros.Where(p => p.Direction != ParameterDirection.Input))
            {
                var v_valor = v_fila == null || v_columna >= v_tabla.Columns.Count ? DBNull.Value : v_fila[v_columna];
                v_columna++;
                v_parametro.Value = v_parametro.OracleDbType == OracleDbType.RefCursor && v_valor != DBNull.Value
                    ? new OracleRefCursor(Comando("FETCH ALL FROM \"" + Convert.ToString(v_valor).Replace("\"", "\"\"") + "\""))
                    : v_valor;
            }
            return v_tabla;
        }
    }

    internal static class Lectura
    {
        /// <summary>
        /// Reads every row; a repeated column name gets a numeric suffix.
        /// </summary>
        internal static DataTable Leer(NpgsqlCommand p_comando)
        {
            var v_tabla = new DataTable();
            using (var v_lector = p_comando.ExecuteReader())
            {
                for (int v_indice = 0; v_indice < v_lector.FieldCount; v_indice++)
                {
                    var v_nombre = v_lector.GetName(v_indice);
                    while (v_tabla.Columns.Contains(v_nombre))
                    {
                        v_nombre += v_indice;
                    }
                    v_tabla.Columns.Add(v_nombre, v_lector.GetFieldType(v_indice));
                }
                var v_valores = new object[v_lector.FieldCount];
                while (v_lector.Read())
                {
                    v_lector.GetValues(v_valores);
                    v_tabla.Rows.Add(v_valores);
                }
            }
            return v_tabla;
        }
    }
}
