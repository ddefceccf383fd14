/*
 * Decides whether a menu entry is shown by counting its matching rows in ACCESOS_MENU. The count
 * runs through a SQL-bound delegate built over the connection given to the constructor.
 * UtilidadesBd.Ejecutar hands that delegate its transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace AMC.B2B.Models
{
    public interface IAccesosMenuRepository
    {
        bool VisualizaMenuSN(AccesosMenu p_menu);
    }

    public class AccesosMenuRepository : IAccesosMenuRepository
    {
        public interface IAcceso
        {
            /// <summary>
            /// Read from the COUNT(*) column, which the query aliases as ACCESOS to match this
            /// property.
            /// </summary>
            int ACCESOS { get; }
        }

        public delegate IEnumerable<IAcceso> ConsultaAccesos(IDbTransaction p_transaccion, string p_sql, string p_proceso, string p_variante, string p_id_menu, string p_tipo_usu, string p_cod_usu);

        private readonly IDbConnection gConexion;

        public AccesosMenuRepository(IDbConnection v_conexion)
        {
            gConexion = v_conexion;
        }

        /// <summary>
        /// Visible cuando hay una entrada del menú para el tipo de usuario, para todos sus usuarios
        /// (COD_USU nulo) o para ese usuario.
        /// </summary>
        public bool VisualizaMenuSN(AccesosMenu p_menu)
        {
            var v_consulta = Funcion.CrearSql<ConsultaAccesos>(gConexion);
            // Single() expects exactly the one row that COUNT(*) returns, and any count above zero
            // means visible. For example, one row with COD_USU null counts for every user of that
            // TIPO_USU. The ROL of the entry is not part of the filter.
            return UtilidadesBd.Ejecutar(gConexion, p_transaccion => v_consulta(p_transaccion,
                "SELECT COUNT(*) AS ACCESOS FROM ACCESOS_MENU WHERE PROCESO = @p_proceso AND VARIANTE = @p_variante AND ID_MENU = @p_id_menu " +
                "AND TIPO_USU = @p_tipo_usu AND (COD_USU IS NULL OR COD_USU = @p_cod_usu)",
                p_menu.PROCESO, p_menu.VARIANTE, p_menu.ID_MENU, p_menu.TIPO_USU, p_menu.COD_USU).Single().ACCESOS) > 0;
        }
    }
}
