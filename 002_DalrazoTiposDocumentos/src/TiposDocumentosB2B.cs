/*
 * Carries four lists of document-type entries (Oferta, Pedido, Albaran, Factura) with a
 * comma-joined code string for each, and offers methods that create a fresh
 * TiposDocumentosB2BRepository per call and pass every argument through unchanged. Obtener returns
 * a new object filled by the repository and leaves the instance it is called on untouched, so any
 * instance serves only as an entry point. Nothing is cached, so each call goes back to the
 * database.
 */
using System;
using System.Collections.Generic;

namespace Dalrazo.TiposDocumentos
{
    public class TiposDocumentosB2B : ITiposDocumentosB2B
    {
        public List<IGgxxxtip> TiposOferta { set; get; }
        public List<IGgxxxtip> TiposPedido { set; get; }
        public List<IGgxxxtip> TiposAlbaran { set; get; }
        public List<IGgxxxtip> TiposFactura { set; get; }
        public string TiposOfertaStr { set; get; }
        public string TiposPedidoStr { set; get; }
        public string TiposAlbaranStr { set; get; }
        public string TiposFacturaStr { set; get; }

        /// <summary>
        /// Lists start as null but strings as empty, which is also the shape the repository returns
        /// when no customer, no agent and no all-clients flag are given, so readers of the lists
        /// must allow for null.
        /// </summary>
        public TiposDocumentosB2B()
        {
            TiposOferta = null;
            TiposPedido = null;
            TiposAlbaran = null;
            TiposFactura = null;
            TiposOfertaStr = "";
            TiposPedidoStr = "";
            TiposAlbaranStr = "";
            TiposFacturaStr = "";
        }

        /// <summary>
        /// Stores the given lists by reference, so later changes to them by the caller show through
        /// here.
        /// </summary>
        public TiposDocumentosB2B(List<IGgxxxtip> pTiposOferta, List<IGgxxxtip> pTiposPedido, List<IGgxxxtip> pTiposAlbaran, List<IGgxxxtip> pTiposFactura,
            String pTiposOfertaStr, String pTiposPedidoStr, String pTiposAlbaranStr, String pTiposFacturaStr)
        {
            TiposOferta = pTiposOferta;
            TiposPedido = pTiposPedido;
            TiposAlbaran = pTiposAlbaran;
            TiposFactura = pTiposFactura;
            TiposOfertaStr = pTiposOfertaStr;
            TiposPedidoStr = pTiposPedidoStr;
            TiposAlbaranStr = pTiposAlbaranStr;
            TiposFacturaStr = pTiposFacturaStr;
        }

        /// <summary>
        /// Fills all four lists and their code strings in one call; with pAnadirItemVacio left true
        /// each list begins with an entry whose code and description are empty, which the code
        /// strings leave out.
        /// </summary>
        public TiposDocumentosB2B Obtener(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            TiposDocumentosB2B vTiposDoc = new TiposDocumentosB2B();
            TiposDocumentosB2BRepository vTgcRep = new TiposDocumentosB2BRepository();
            vTiposDoc = vTgcRep.Obtener(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
            return vTiposDoc;
        }

        /// <summary>
        /// Each of the four single-list methods returns the matching repository list alone, without
        /// the code strings; the repository resolves the display mode again for every list.
        /// </summary>
        public List<IGgxxxtip> ObtenerTiposOferta(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            List<IGgxxxtip> vTiposOferta = new List<IGgxxxtip>();
            TiposDocumentosB2BRepository vTgcRep = new TiposDocumentosB2BRepository();
            vTiposOferta = vTgcRep.getTiposOferta(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
            return vTiposOferta;
        }

        public List<IGgxxxtip> ObtenerTiposPedido(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            List<IGgxxxtip> vTiposPedido = new List<IGgxxxtip>();
            TiposDocumentosB2BRepository vTgcRep = new TiposDocumentosB2BRepository();
            vTiposPedido = vTgcRep.getTiposPedido(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
            return vTiposPedido;
        }

        public List<IGgxxxtip> ObtenerTiposAlbaran(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            List<IGgxxxtip> vTiposAlbaran = new List<IGgxxxtip>();
            TiposDocumentosB2BRepository vTgcRep = new TiposDocumentosB2BRepository();
            vTiposAlbaran = vTgcRep.getTiposAlbaran(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
            return vTiposAlbaran;
        }

        public List<IGgxxxtip> ObtenerTiposFactura(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            List<IGgxxxtip> vTiposFactura = new List<IGgxxxtip>();
            TiposDocumentosB2BRepository vTgcRep = new TiposDocumentosB2BRepository();
            // Invoices map to getTiposFacturas, the only repository list method with a plural
            // name.
            vTiposFactura = vTgcRep.getTiposFacturas(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
            return vTiposFactura;
        }
    }
}
