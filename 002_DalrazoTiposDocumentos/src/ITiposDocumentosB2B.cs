/*
 * Contract for the document-type look-up. For each document kind (Oferta, Pedido, Albaran,
 * Factura) it holds a list of IGgxxxtip and a matching string. Obtener fills all four for a client
 * or agent in a language, and each ObtenerTipos* method returns one list. Obtener returns a
 * TiposDocumentosB2B, so a caller reads both forms from that result, as the example program does.
 */
using System.Collections.Generic;

namespace Dalrazo.TiposDocumentos
{
    public interface ITiposDocumentosB2B
    {
        List<IGgxxxtip> TiposOferta { set; get; }
        List<IGgxxxtip> TiposPedido { set; get; }
        List<IGgxxxtip> TiposAlbaran { set; get; }
        List<IGgxxxtip> TiposFactura { set; get; }
        string TiposOfertaStr { set; get; }
        string TiposPedidoStr { set; get; }
        string TiposAlbaranStr { set; get; }
        string TiposFacturaStr { set; get; }

        /// <summary>
        /// The series filters default to empty strings and pAnadirItemVacio defaults to true. These
        /// defaults apply only to calls made through this interface type; a call through the class
        /// uses the class's own defaults.
        /// </summary>
        TiposDocumentosB2B Obtener(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> ObtenerTiposOferta(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> ObtenerTiposPedido(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> ObtenerTiposAlbaran(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> ObtenerTiposFactura(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
    }
}
