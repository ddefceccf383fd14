/*
 * Checks that a database connection can be opened and hands back a closed connection that is ready
 * to be reopened. The public overloads build a connection string in one of two ways: from the
 * MSDAORA.1 provider with user, password and data source, or from a caller template filled in with
 * string.Format. Every overload goes through the private Conectar, which opens and then closes the
 * connection. Errors go to p_error, which falls back to Console.WriteLine. The ConectarOSalir
 * variants end the process with exit code 2 when Conectar returns null.
 */
namespace Dalrazo.TiposDocumentos {
  using System;

  using System.Data;
  using System.Data.SqlClient;
  using System.Data.OleDb;


  public static class ConexionOleDb
  {
    #region Conectar

    public static IDbConnection Conectar(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
    {
      if(p_error == null)
        p_error = Console.WriteLine;

      
      // An empty database name is reported and rejected before any connection string is built, so
      // the caller gets null.
      if(string.IsNullOrEmpty(p_bd))
      {
        p_error("No se indicó base de datos");
        return null;
      }

      var lc_cadenaConexion = 
        new OleDbConnectionStringBuilder
        {
          Provider = "MSDAORA.1",
          ["user id"] = p_usuario,
          ["password"] = p_password, 
          DataSource = p_bd, 
        }
        .ConnectionString;

      return Conectar(lc_cadenaConexion, p_error);
    }

    public static IDbConnection Conectar(string p_cadenaConexion, string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
    {
      if(p_error == null)
        p_error = Console.WriteLine;

      // The template receives user as {0}, password as {1} and database as {2}; string.Format
      // throws FormatException on a higher index or malformed braces, and that is not caught here.
      var lc_cadenaConexion = string.Format(p_cadenaConexion, p_usuario, p_password, p_bd);

      return Conectar(lc_cadenaConexion, p_error);
    }

    public static IDbConnection ConectarOSalir(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
    {
      if(p_error == null)
        p_error = Console.WriteLine;

      var lc_conn = Conectar(p_usuario, p_password, p_bd, p_error);
      if(lc_conn == null) {
        // Exit does not return, so the null return below is never reached.
        Environment.Exit(2);
        return null;
      }
      return lc_conn;
    }

    public static IDbConnection ConectarOSalir(string p_cadenaConexion, string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
    {
      if(p_error == null)
        p_error = Console.WriteLine;

      var lc_conn = Conectar(p_cadenaConexion, p_usuario, p_password, p_bd, p_error);
      if(lc_conn == null) {
        Environment.Exit(2);
        return null;
      }
      return lc_conn;
    }

    private static IDbConnection Conectar(string p_cadenaConexion, Action<string> p_error)
    {
      var lc_conn = new OleDbConnection(p_cadenaConexion);
      try {
        // The Open call is only a connectivity and credential test.
        lc_conn.Open();
      }
      catch(Exception ex) {
        // A connection that fails to open is disposed and its exception message is passed to
        // p_error.
        lc_conn.Dispose();
        p_error(ex.Message);
        return null;
      }
      // The connection is returned closed, so callers must call Open before using it.
      lc_conn.Close();

      return lc_conn;
    }
    #endregion
  }
}
