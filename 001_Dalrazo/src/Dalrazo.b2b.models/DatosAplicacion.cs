namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Grupo, empresa y tipo de venta/compra con los que trabaja la aplicación.
    /// </summary>
    public class DatosAplicacion
    {
        public string GRUPO { get; set; }
        public string EMPRESA { get; set; }
        public string TIPO_VC { get; set; }
    }
}
