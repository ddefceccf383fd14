/*
 * Read-only view with a string value and an optional integer.
 */
namespace Dalrazo.B2B.BaseController.Models
{
    public interface IGaunitip
    {
        string GAUNITIP { get; }
        int? N_DECIM { get; }
    }
}
