namespace AMC.B2B.Models
{
    /// <summary>
    /// Entrada de menú por proceso y variante, con el tipo y el código del usuario que la consulta.
    /// </summary>
    public class AccesosMenu
    {
        public string PROCESO { get; set; }
        public string VARIANTE { get; set; }
        public string ID_MENU { get; set; }
        public string ROL { get; set; }
        public string TIPO_USU { get; set; }
        public string COD_USU { get; set; }
    }
}
