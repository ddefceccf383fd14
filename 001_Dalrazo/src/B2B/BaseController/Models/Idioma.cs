/*
 * Plain holder for one language's code, culture and description, filled by IdiomaRepository.
 */
namespace Dalrazo.B2B.BaseController.Models
{
    public class Idioma
    {
        public string Codigo { get; set; }
        public string Culture { get; set; }
        public string Descripcion { get; set; }
    }
}
