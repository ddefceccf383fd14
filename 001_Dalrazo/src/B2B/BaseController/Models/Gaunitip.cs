/*
 * Settable data class behind the read-only IGaunitip view, with a nullable integer.
 */
namespace Dalrazo.B2B.BaseController.Models
{
    public class Gaunitip : IGaunitip
    {
        public string GAUNITIP { get; set; }
        public int? N_DECIM { get; set; }
    }
}
