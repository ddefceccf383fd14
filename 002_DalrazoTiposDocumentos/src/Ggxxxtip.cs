/*
 * Holds one code with its description; the parameterless constructor starts both as empty strings,
 * while the other stores whatever it is given, null included.
 */
namespace Dalrazo.TiposDocumentos
{
    public class Ggxxxtip : IGgxxxtip
    {
        public Ggxxxtip()
        {
            CODIGO = "";
            DESCRIPCION = "";
        }

        public Ggxxxtip(string pCodigo, string pDescripcion)
        {
            CODIGO = pCodigo;
            DESCRIPCION = pDescripcion;
        }

        public string CODIGO { get; set; }
        public string DESCRIPCION { get; set; }
    }
}
