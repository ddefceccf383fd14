namespace Dalrazo.TiposDocumentos {
  using System;

  using System.Data;
  using System.Data.Common;
  using Oracle.ManagedDataAccess.Client;


  /// <summary>
  /// Connector of the Oracle managed client, written like ConexionOleDb: opens the connection once
  /// to prove it can be made, then returns it closed.
  /// </summary>
  public static class ConexionOracle
  {
    #region Conectar

    /// <summary>
    /// An empty database name (the Data Source) is reported and gives null without trying to
    /// connect.
    /// </summary>
    public static IDbConnection Conectar(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
    {
      if(p_error == null)
        p_error = Console.WriteLine;

      if(string.IsNullOrEmpty(p_bd))
      {
        p_error("No se indicó base de datos");
        return null;
      }

      var lc_cadenaConexion =
        new DbConnectionStringBuilder
        {
          ["User Id"] = p_usuario,
          ["Password"] = p_password,
          ["Data Source"] = p_bd,
        }
        .ConnectionString;

      var lc_conn = new OracleConnection(lc_cadenaConexion);
      try {
        lc_conn.Open();
      }
      catch(Exception ex) {
        lc_conn.Dispose();
        p_error(ex.Message);
        return null;
      }
      lc_conn.Close();

      return lc_conn;
    }
    #endregion
  }
}
