// Stand-in for Oracle.ManagedDataAccess.Types.OracleRefCursor (see OracleConnection.cs): a REF CURSOR
// returned by a PostgreSQL function is a portal name, fetched in the same transaction.
using System;
using System.Data;
using Npgsql;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Types
{
    public sealed class OracleRefCursor : IDisposable
    {
        private NpgsqlCommand lectura;

        internal OracleRefCursor(NpgsqlCommand p_lectura)
        {
            lectura = p_lectura;
        }

        public IDataReader GetDataReader()
        {
            return Lectura.Leer(lectura).CreateDataReader();
        }

        public void Dispose()
        {
            if (lectura != null)
            {
                lectura.Dispose();
                lectura = null;
            }
        }
    }
}
