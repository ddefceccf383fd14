using System.Configuration;
using Dalrazo.b2b.models;

namespace BCb2b
{
    /// <summary>
    /// Parámetros de la aplicación del grupo, la empresa y el tipo de venta configurados.
    /// </summary>
    public class CParametros
    {
        public string dame_param(string nombre)
        {
            var v_datosAplicacion = new DatosAplicacion();
            v_datosAplicacion.GRUPO = ConfigurationManager.AppSettings["grupo"];
            v_datosAplicacion.EMPRESA = ConfigurationManager.AppSettings["empresa"];
            v_datosAplicacion.TIPO_VC = ConfigurationManager.AppSettings["venta"];
            using (var v_conexion = BdB2b.Conectar(""))
            {
                return new PARAMRepository(v_conexion, v_datosAplicacion).getParam(nombre);
            }
        }
    }
}
