/*
 * Looks up one named value in B2B_PARAM for the group, company and sale type held in
 * DatosAplicacion. It uses the connection given to the constructor. CParametros builds both from
 * app settings and disposes the connection after a single getParam.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.BaseController;

namespace Dalrazo.b2b.models
{
    public interface IPARAMRepository
    {
        string getParam(string nombre);
    }

    /// <summary>
    /// Parámetros de la aplicación (tabla B2B_PARAM) del grupo, la empresa y el tipo de venta/compra.
    /// </summary>
    public class PARAMRepository : IPARAMRepository
    {
        public interface IParametro
        {
            /// <summary>
            /// Matches the single VALOR column that the query selects.
            /// </summary>
            string VALOR { get; }
        }

        public delegate IEnumerable<IParametro> ConsultaParametro(IDbTransaction p_transaccion, string p_sql, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_nombre);

        private readonly IDbConnection gConexion;
        private readonly DatosAplicacion gDatosAplicacion;

        public PARAMRepository(IDbConnection v_conexion, DatosAplicacion v_datosAplicacion)
        {
            gConexion = v_conexion;
            gDatosAplicacion = v_datosAplicacion;
        }

        /// <summary>
        /// Valor del parámetro; "" cuando no existe.
        /// </summary>
        public string getParam(string nombre)
        {
            // A new SQL-bound delegate is created on each call. UtilidadesBd.Ejecutar then hands
            // it the transaction to run in.
            var v_consulta = Funcion.CrearSql<ConsultaParametro>(gConexion);
            // There is no ORDER BY, so if the same name appears in several rows, FirstOrDefault
            // takes whichever row comes first.
            var v_valor = UtilidadesBd.Ejecutar(gConexion, p_transaccion => v_consulta(p_transaccion,
                "SELECT VALOR FROM B2B_PARAM WHERE EMPGRUPO_COD = @p_empgrupo_cod AND EMP_COD = @p_emp_cod AND TIP_VC = @p_tip_vc AND NOMBRE = @p_nombre",
                gDatosAplicacion.GRUPO, gDatosAplicacion.EMPRESA, gDatosAplicacion.TIPO_VC, nombre).Select(p => p.VALOR).FirstOrDefault());
            // A missing parameter and a null VALOR both come back as "", so callers cannot tell
            // them apart.
            return v_valor ?? "";
        }
    }
}
