/*
 * Data-access contract behind the document-type look-up. It has the same Obtener as
 * ITiposDocumentosB2B, per-kind getters named getTipos* (the invoice one is getTiposFacturas), and
 * getModoVisualizacion, which picks a ModoVisualizacion without language or series arguments.
 */
using System.Collections.Generic;

namespace Dalrazo.TiposDocumentos
{
    public interface ITiposDocumentosB2BRepository
    {
        TiposDocumentosB2B Obtener(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> getTiposOferta(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> getTiposPedido(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> getTiposAlbaran(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        List<IGgxxxtip> getTiposFacturas(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true);
        /// <summary>
        /// Takes only the client, the agent and the all-clients flag, so the mode cannot vary with
        /// language or series filters.
        /// </summary>
        ModoVisualizacion getModoVisualizacion(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes);
    }
}
