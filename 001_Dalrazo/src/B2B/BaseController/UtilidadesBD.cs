using System;
using System.Data;
using System.Diagnostics;

namespace Dalrazo.B2B.BaseController {
	/// <summary>
	///     Contiene los métodos helper para utilizar las bases de datos
	/// </summary>
	/// <remarks>
	///     Estos métodos se usan en muchos sitios así que los centralizamos todos aquí
	/// </remarks>
	public static class UtilidadesBd {
		/// <summary>
		///     Define una función que ejecuta una acción a través de una transacción
		/// </summary>
		/// <param name="p_transaccion">
		///     transacción en la que se ejecutarán operaciones
		/// </param>
		public delegate void Accion( IDbTransaction p_transaccion);

		/// <summary>
		///     Define una función que ejecuta una consulta a través de una transacción
		/// </summary>
		/// <typeparam name="TResultado">
		///     Tipo del resultado de ejecutar la consulta
		/// </typeparam>
		/// <param name="p_transaccion">
		///     transacción en la que se ejecutarán operaciones de consulta
		/// </param>
		/// <returns>
		///     Resultado de ejecutar la consulta
		/// </returns>
		public delegate TResultado Consulta<TResultado>( IDbTransaction p_transaccion);

		/// <summary>
		///     Permite utilizar un bloque de código indicado con una transacción
		/// </summary>
		/// <param name="p_conexion">
		///     Conexión que se utilizará para las operaciones
		/// </param>
		/// <param name="p_accion">
		///     Operaciones que se realizarán y que se encuentran dentro de la transacción
		/// </param>
		/// <remarks>
		///     Si en algún momento se produce una excepción la transacción se aborta y se revierten
		///     todos los cambios, si no se produce ninguna excepción los cambios se hacen persistentes
		/// </remarks>
		public static void Ejecutar( this IDbConnection p_conexion,  Accion p_accion) {
			if (p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}
			if (p_accion == null) {
				throw new ArgumentNullException("p_accion");
			}
			// Tests the Open flag, so a connection that is already open (for example with
			// Executing or Fetching set too) belongs to the caller and is not closed here.
			var dejarAbierta = (p_conexion.State & ConnectionState.Open) == ConnectionState.Open;
			if (!dejarAbierta) {
				Trace.WriteLine("Abriendo conexión con la base de datos...");
				p_conexion.Open();
			}
			try {
				Trace.WriteLine("Iniciando nueva transacción...");
				// Only one transaction is begun per call. A nested call on the same already-open
				// connection asks for a second transaction, which many providers reject.
				var transaccion = p_conexion.BeginTransaction();
				try {
					// The action must run its commands with this transaction. Commands that do not
					// use it are outside the rollback.
					p_accion( transaccion);
				} catch {
					// If Rollback itself throws, that exception replaces the original one.
					transaccion.Rollback();
					Trace.WriteLine("Rollback! Se han deshecho los cambios!");
					// The rethrow keeps the original stack trace after the rollback.
					throw;
				}
				// Commit runs outside the inner try, so a failing commit is not rolled back here;
				// the exception still reaches the finally block.
				transaccion.Commit();
				Trace.WriteLine("Commit! Se han hecho permanentes los cambios");
			} finally {
				// The connection is closed only if this method opened it, on both success and
				// failure.
				if (!dejarAbierta) {
					p_conexion.Close();
					Trace.WriteLine("Se ha cerrado la conexión con la base de datos...");
				}
			}
		}

		/// <summary>
		///     Permite utilizar un bloque de código de consulta indicado con una transacción
		/// </summary>
		/// <typeparam name="TResultado">
		///     Tipo del resultado de ejecutar la consulta
		/// </typeparam>
		/// <param name="p_conexion">
		///     Conexión que se utilizará para las operaciones
		/// </param>
		/// <param name="p_consulta">
		///     Operaciones que se realizarán y que se encuentran dentro de la transacción
		/// </param>
		/// <returns>
		///     Resultado retornado por la función sólo si la transacción ha acabado correctamente
		/// </returns>
		/// <remarks>
		///     Si en algún momento se produce una excepción la transacción se aborta y se revierten
		///     todos los cambios, si no se produce ninguna excepción los cambios se hacen persistentes
		/// </remarks>
		public static TResultado EjecutarConsulta<TResultado>( this IDbConnection p_conexion,  Consulta<TResultado> p_consulta) {
			// Plain forwarding to the generic Ejecutar overload, which has the same behaviour.
			return Ejecutar(p_conexion, p_consulta);
		}

		/// <summary>
		///     Permite utilizar un bloque de código de consulta indicado con una transacción
		/// </summary>
		/// <typeparam name="TResultado">
		///     Tipo del resultado de ejecutar la consulta
		/// </typeparam>
		/// <param name="p_conexion">
		///     Conexión que se utilizará para las operaciones
		/// </param>
		/// <param name="p_consulta">
		///     Operaciones que se realizarán y que se encuentran dentro de la transacción
		/// </param>
		/// <returns>
		///     Resultado retornado por la función sólo si la transacción ha acabado correctamente
		/// </returns>
		/// <remarks>
		///     Si en algún momento se produce una excepción la transacción se aborta y se revierten
		///     todos los cambios, si no se produce ninguna excepción los cambios se hacen persistentes
		/// </remarks>
		public static TResultado Ejecutar<TResultado>( this IDbConnection p_conexion,  Consulta<TResultado> p_consulta) {
			if (p_conexion == null) {
				throw new ArgumentNullException("p_conexion");
			}
			if (p_consulta == null) {
				throw new ArgumentNullException("p_consulta");
			}
			// Same ownership rule as Ejecutar(Accion): an already-open connection is left open.
			var dejarAbierta = (p_conexion.State & ConnectionState.Open) == ConnectionState.Open;
			if (!dejarAbierta) {
				p_conexion.Open();
				Trace.WriteLine("Abriendo conexión con la base de datos...");
			}
			// The result is only assigned when the query succeeds; on every failure path the
			// method throws before returning it.
			TResultado resultado;
			try {
				var transaccion = p_conexion.BeginTransaction();
				Trace.WriteLine("Iniciando nueva transacción...");
				try {
					// The query result is captured before Commit, but it is returned only if
					// Commit succeeds.
					resultado = p_consulta( transaccion);
				} catch {
					transaccion.Rollback();
					Trace.WriteLine("Rollback! Se han deshecho los cambios!");
					throw;
				}
				// If Commit throws, the computed result is discarded and the exception propagates.
				transaccion.Commit();
				Trace.WriteLine("Commit! Se han hecho permanentes los cambios");
			} finally {
				if (!dejarAbierta) {
					p_conexion.Close();
					Trace.WriteLine("Se ha cerrado la conexión con la base de datos...");
				}
			}
			return resultado;
		}
	}
}
