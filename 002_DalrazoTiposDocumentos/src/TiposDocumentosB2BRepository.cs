/*
 * Builds the lists of document-type codes for the four document kinds, choosing per call between
 * codes listed in a stored parameter (Tipo1) and the distinct codes found in the document header
 * tables (Tipo2). getTiposDocumento drives each list: it resolves the mode through
 * getModoVisualizacion, fetches the codes, gives each code a translated description with ING and
 * then CAS as fallbacks, and finally applies the include and exclude lists and the optional empty
 * first item. Group, company and sale type come from app settings on each call, while credentials
 * are read once per instance. Each lookup opens its own connection, so one list needs several.
 */
using Dalrazo.B2B.BaseController;
using Dalrazo.Bd;
using Dalrazo.b2b.models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;

namespace Dalrazo.TiposDocumentos
{
    public class TiposDocumentosB2BRepository : ITiposDocumentosB2BRepository
    {
        /// <summary>
        /// Read from app settings when the repository is created and reused for every connection
        /// this instance opens.
        /// </summary>
        private String vUsrBd = ConfigurationManager.AppSettings["usuario"];
        private String vPassBd = ConfigurationManager.AppSettings["pass"];
        private String vDb = ConfigurationManager.AppSettings["bbdd"];


        public TiposDocumentosB2B Obtener(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            TiposDocumentosB2B vTiposDoc = new TiposDocumentosB2B();
            
            // The three conditions are alternatives: any one of a customer code, an agent code or
            // the all-clients flag is enough to fill the lists; with none, the lists stay null and
            // the code strings empty.
            if (pGgcliprCod != null || pGvagenteCod != null || pTodosLosClientes)
            {
                //Obtenemos todos los tipos de documentos
                vTiposDoc.TiposOferta = getTiposOferta(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
                vTiposDoc.TiposPedido = getTiposPedido(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
                vTiposDoc.TiposAlbaran = getTiposAlbaran(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
                vTiposDoc.TiposFactura = getTiposFacturas(pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);


                //Pasamos los valores de la lista a string                       
                vTiposDoc.TiposOfertaStr = string.Join(",", vTiposDoc.TiposOferta.Where(x => x.CODIGO != "").Select(x => x.CODIGO));

                // Like the offer string above, this joins the list's non-empty codes in list
                // order, so the blank first item is left out; e.g. entries "", "A", "B" give
                // "A,B".
                vTiposDoc.TiposPedidoStr = string.Join(",", vTiposDoc.TiposPedido.Where(x => x.CODIGO != "").Select(x => x.CODIGO));

                vTiposDoc.TiposAlbaranStr = string.Join(",", vTiposDoc.TiposAlbaran.Where(x => x.CODIGO != "").Select(x => x.CODIGO));

                vTiposDoc.TiposFacturaStr = string.Join(",", vTiposDoc.TiposFactura.Where(x => x.CODIGO != "").Select(x => x.CODIGO));
            }

            return vTiposDoc;
        }

        /// <summary>
        /// The four public list methods differ only in the TipoDocumento they pass, and each one
        /// resolves the display mode and reads parameters anew.
        /// </summary>
        public List<IGgxxxtip> getTiposOferta(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            return getTiposDocumento(TipoDocumento.Oferta, pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
        }

        public List<IGgxxxtip> getTiposPedido(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            return getTiposDocumento(TipoDocumento.Pedido, pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
        }

        public List<IGgxxxtip> getTiposAlbaran(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            return getTiposDocumento(TipoDocumento.Albaran, pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
        }

        public List<IGgxxxtip> getTiposFacturas(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar = "", string pSeriesExcluir = "", bool pAnadirItemVacio = true)
        {
            return getTiposDocumento(TipoDocumento.Factura, pGgcliprCod, pGvagenteCod, pTodosLosClientes, pIdioma, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);
        }

        /// <summary>
        /// Reads the name of the mode parameter from the PARAM_B2B_SERIES_DOCUM setting, fetches
        /// its stored value for the configured group, company and sale type, and wraps any failure
        /// in an exception carrying the original as its inner exception.
        /// </summary>
        public ModoVisualizacion getModoVisualizacion(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes)
        {
            string vParamModoVisualizacion = ConfigurationManager.AppSettings["PARAM_B2B_SERIES_DOCUM"];

            string vModoVisualizacion = "";

            using (var conn = ConexionBd.Conectar(vUsrBd, vPassBd, vDb))
            {
                try
                {
                    DatosAplicacion vDatosApp = new DatosAplicacion();
                    vDatosApp.GRUPO = ConfigurationManager.AppSettings["grupo"];
                    vDatosApp.EMPRESA = ConfigurationManager.AppSettings["empresa"];
                    vDatosApp.TIPO_VC = ConfigurationManager.AppSettings["venta"];
                    vModoVisualizacion = new PARAMRepository(conn, vDatosApp).getParam(vParamModoVisualizacion);
                }
                catch (Exception ex)
                {
                    throw new Exception("ERROR getModoVisualizacion", ex);
                }
            }

            // The mode is resolved after the connection is closed, so the decision itself needs no
            // database.
            return gestionarModoVisualizacion(pGgcliprCod, pGvagenteCod, pTodosLosClientes, vModoVisualizacion);
        }

        private ModoVisualizacion gestionarModoVisualizacion(int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pModoVisualizacion)
        {
            // Only an empty string falls back to MODO_VISUALIZACION_DEF; a null value is compared
            // with the mode settings as it is.
            if (pModoVisualizacion == "")
            {
                pModoVisualizacion = ConfigurationManager.AppSettings["MODO_VISUALIZACION_DEF"];
            }

            // A value matching neither mode setting gives Ninguno.
            ModoVisualizacion vRetorno = ModoVisualizacion.Ninguno;

            if (pModoVisualizacion == ConfigurationManager.AppSettings["MODO_VISUALIZACION_TIPO1"])
            {
                vRetorno = ModoVisualizacion.Tipo1;
            } else if (pModoVisualizacion == ConfigurationManager.AppSettings["MODO_VISUALIZACION_TIPO2"])
            {
                // The all-clients query filters on GVAGENTE_COD = {3}, which needs an agent code,
                // so listing all clients without an agent uses the Tipo1 parameter list instead;
                // e.g. pTodosLosClientes true with pGvagenteCod null gives Tipo1, while a customer
                // code alone gives Tipo2.
                if (pTodosLosClientes && pGvagenteCod == null)
                {
                    vRetorno = ModoVisualizacion.Tipo1;
                } else
                {
                    vRetorno = ModoVisualizacion.Tipo2;
                }
            }

            return vRetorno;
        }


        /// <summary>
        /// Builds a composite format string, not runnable SQL: {0} group, {1} company, {2} sale
        /// type, {3} agent and {4} customer are filled later by getGgxxxtipDeSql. The pieces are
        /// appended in a fixed order of table, company filter, customer or agent filter, exclusions
        /// and sort, and each piece ends with a space so the next one joins cleanly.
        /// </summary>
        private String getSql(TipoDocumento pTipoDoc, bool pTodosLosClientes, String pIdioma)
        {
            string vSql = "";
            //Especificamos la tabla deseada
            if (pTipoDoc == TipoDocumento.Oferta)
            {
                // Descriptions are selected as empty text because gestionaDescripIdiomas fills
                // them in afterwards; DISTINCT leaves one row per code.
                vSql = " SELECT DISTINCT GGOFETIP_COD AS CODIGO, '' AS DESCRIPCION FROM GGOFECAB ";
            } else if (pTipoDoc == TipoDocumento.Pedido)
            {
                vSql = " SELECT DISTINCT GGPEDTIP_COD AS CODIGO, '' AS DESCRIPCION FROM GGPEDCAB ";
            } else if (pTipoDoc == TipoDocumento.Albaran)
            {
                vSql = " SELECT DISTINCT GGALBTIP_COD AS CODIGO, '' AS DESCRIPCION FROM GGALBCAB ";
            } else if (pTipoDoc == TipoDocumento.Factura)
            {
                vSql = " SELECT DISTINCT FACTUTIPO_COD AS CODIGO, '' AS DESCRIPCION FROM FACTURAS ";
            }

            //Solo ofertas, pedidos y albaranes utilizan EMPGRUPO_COD
            if (pTipoDoc == TipoDocumento.Oferta || pTipoDoc == TipoDocumento.Pedido || pTipoDoc == TipoDocumento.Albaran)
            {
                vSql = vSql + " WHERE EMPGRUPO_COD = '{0}' AND " +
                                   "       EMP_COD = '{1}' AND " +
                                   "       TIP_VC = '{2}' AND ";
            }
            else
            {
                // FACTURAS names its group column EMP_EMPGRUPO_COD, so invoices need this variant
                // of the same filter.
                vSql = vSql + " WHERE EMP_EMPGRUPO_COD = '{0}' AND " +
                                   "       EMP_COD = '{1}' AND " +
                                   "       TIP_VC = '{2}' AND ";
            }

            //Establecemos el condicionante en función de si es todos los clientes o no
            if (pTodosLosClientes)
            {
                // For all clients, the list holds the codes used in documents of agent {3}.
                vSql = vSql + " GVAGENTE_COD = {3} ";
            }
            else
            {
                // For one customer, a row counts when it belongs to customer {4} and that customer
                // has no agent in GGCLIPR, or when its agent is any agent GVCLIAGE links to the
                // customer, whichever customer the row itself has.
                vSql = vSql + " ((GGCLIPR_COD = {4} AND " +
                              "       (SELECT GVAGENTE_COD FROM GGCLIPR " +
                              "               WHERE EMPGRUPO_COD = '{0}' AND " +
                              "                     TIP_VC = '{2}' AND " +
                              "                     COD = {4}) IS NULL) " +
                              "        OR " +
                              "        (GVAGENTE_COD IN (SELECT GVAGENTE_COD FROM GVCLIAGE" +
                              "                          WHERE EMPGRUPO_COD = '{0}' AND " +
                              "                                TIP_VC = '{2}' AND " +
                              "                                COD = {4}))) ";
            }

            //Gestionamos los filtros de parámetros de visualización de documentos concretos
            String vGrupo = ConfigurationManager.AppSettings["grupo"];
            String vEmpresa = ConfigurationManager.AppSettings["empresa"];
            // Each kind reads its own exclusion parameter, one more connection per call; a
            // non-empty value such as A,B becomes AND ... NOT IN ('A','B').
            if (pTipoDoc == TipoDocumento.Oferta)
            {
                string vExcluir = getValorDeParametro(vGrupo, vEmpresa, ConfigurationManager.AppSettings["B2B_OFER_VISUALIZAR_EXC"]);
                if (!string.IsNullOrEmpty(vExcluir))
                {
                    vSql = vSql + " AND GGOFETIP_COD NOT IN (" + convertValorParamToSQL(vExcluir) + ") ";
                }
            } else if (pTipoDoc == TipoDocumento.Pedido)
            {
                string vExcluir = getValorDeParametro(vGrupo, vEmpresa, ConfigurationManager.AppSettings["B2B_PED_VISUALIZAR_EXC"]);
                if (!string.IsNullOrEmpty(vExcluir))
                {
                    vSql = vSql + " AND GGPEDTIP_COD NOT IN (" + convertValorParamToSQL(vExcluir) + ") ";
                }
            } else if (pTipoDoc == TipoDocumento.Albaran)
            {
                string vExcluir = getValorDeParametro(vGrupo, vEmpresa, ConfigurationManager.AppSettings["B2B_ALB_VISUALIZAR_EXC"]);
                if (!string.IsNullOrEmpty(vExcluir))
                {
                    vSql = vSql + " AND GGALBTIP_COD NOT IN (" + convertValorParamToSQL(vExcluir) + ") ";
                }
            } else if (pTipoDoc == TipoDocumento.Factura)
            {
                string vExcluir = getValorDeParametro(vGrupo, vEmpresa, ConfigurationManager.AppSettings["B2B_FAC_VISUALIZAR_EXC"]);
                if (!string.IsNullOrEmpty(vExcluir))
                {
                    vSql = vSql + " AND FACTUTIPO_COD NOT IN (" + convertValorParamToSQL(vExcluir) + ") ";
                }
            }

            //Una vez hecha la gestión de todos los tipos, establecemos el orden
            if (pTipoDoc == TipoDocumento.Oferta)
            {
                vSql = vSql + " ORDER BY GGOFETIP_COD ";
            } else if (pTipoDoc == TipoDocumento.Pedido)
            {
                vSql = vSql + " ORDER BY GGPEDTIP_COD ";
            } else if (pTipoDoc == TipoDocumento.Albaran)
            {
                vSql = vSql + " ORDER BY GGALBTIP_COD ";
            } else if (pTipoDoc == TipoDocumento.Factura)
            {
                // Invoice codes are sorted descending, the other kinds ascending; the order
                // carries through filtering to the returned list.
                vSql = vSql + " ORDER BY FACTUTIPO_COD DESC ";
            }

            return vSql;
        }

        /// <summary>
        /// A Ninguno mode fetches nothing, yet the empty list still passes through translation and
        /// filtering, so the result is only the blank item when pAnadirItemVacio is true and empty
        /// otherwise.
        /// </summary>
        private List<IGgxxxtip> getTiposDocumento(TipoDocumento pTipoDoc, int? pGgcliprCod, int? pGvagenteCod, bool pTodosLosClientes, string pIdioma, string pSeriesVisualizar, string pSeriesExcluir, bool pAnadirItemVacio)
        {
            String vGrupo = ConfigurationManager.AppSettings["grupo"];
            String vEmpresa = ConfigurationManager.AppSettings["empresa"];
            String vTipVc = ConfigurationManager.AppSettings["venta"];
            
            ModoVisualizacion vModoVisualizacion = getModoVisualizacion(pGgcliprCod, pGvagenteCod, pTodosLosClientes);
            List<IGgxxxtip> vSeries = new List<IGgxxxtip>();

            if (vModoVisualizacion == ModoVisualizacion.Tipo1)
            {
                String vParam = getParamSegunTipoDoc(pTipoDoc);
                // The parameter value gives codes in the order they are stored, without sorting or
                // duplicate removal.
                vSeries = getGgxxxtipDeParametro(vGrupo, vEmpresa, vParam);
            }
            else if (vModoVisualizacion == ModoVisualizacion.Tipo2)
            {
                // Without a customer, the series are those of the agent's documents.
                String vSql = getSql(pTipoDoc, pTodosLosClientes || pGgcliprCod == null, pIdioma);
                // Both ids are passed; the format string uses only the one its filter needs.
                vSeries = getGgxxxtipDeSql(vGrupo, vEmpresa, vTipVc, pGvagenteCod, pGgcliprCod, vSql);
            }

            //Gestionamos la descripción del idioma
            vSeries = gestionaDescripIdiomas(vSeries, pTipoDoc, pIdioma);

            //Gestionamos el filtrado
            vSeries = filtrarPorTipoDoc(vSeries, pSeriesVisualizar, pSeriesExcluir, pAnadirItemVacio);

            return vSeries;
        }

        /// <summary>
        /// The blank item is added before the include filter, so that filter never drops it, but
        /// the exclude filter drops it when the exclude list has an empty entry, as in "A,,B".
        /// Matching is exact, with no trimming and case counting, so "A, B" does not match B.
        /// Example: codes A, B, C with pSeriesVisualizar "C,A", pSeriesExcluir "A" and the blank
        /// item on give "", A, C, then "", C.
        /// </summary>
        private List<IGgxxxtip> filtrarPorTipoDoc(List<IGgxxxtip> pTiposDoc, String pSeriesVisualizar, String pSeriesExcluir, bool pAnadirItemVacio)
        {
            List<IGgxxxtip> vFiltrado = new List<IGgxxxtip>();


            //Añadimos ítem vacío
            if (pAnadirItemVacio)
            {
                vFiltrado.Add(new Ggxxxtip("", ""));
            }

            //Eliminamos los que no coinciden, si se ha proporcionado parámetro
            List<IGgxxxtip> vFiltrado2;
            if (pSeriesVisualizar != "" && pSeriesVisualizar != null)
            {                
                var vArraySeriesVis = pSeriesVisualizar.Split(new char[] { ',' });
                // Output keeps the order of the fetched codes, not of the include list, and a code
                // named twice in the include list is added twice.
                foreach(var vTipDocObtenido in pTiposDoc)
                {
                    foreach(var vTipDocParam in vArraySeriesVis)
                    {
                        if (vTipDocParam == vTipDocObtenido.CODIGO)
                        {
                            vFiltrado.Add(vTipDocObtenido);
                        }
                    }
                }
            } else
            {
                vFiltrado.AddRange(pTiposDoc);
            }

            //Eliminamos los que coinciden, si se ha proporcionado parámetro
            vFiltrado2 = new List<IGgxxxtip>();
            if (pSeriesExcluir != "" && pSeriesExcluir != null)
            {                
                var vArraySeriesExc = pSeriesExcluir.Split(new char[] { ',' });
                foreach (var vTipDocObtenido in vFiltrado)
                {
                    if (Array.IndexOf(vArraySeriesExc, vTipDocObtenido.CODIGO) == -1)
                    {
                        vFiltrado2.Add(vTipDocObtenido);
                    }
                }
            } else
            {
                vFiltrado2.AddRange(vFiltrado);
            }

            return vFiltrado2;
        }

        /// <summary>
        /// Returns the name of the include parameter for the kind, taken from app settings, not its
        /// value; any other kind gives an empty name.
        /// </summary>
        private string getParamSegunTipoDoc(TipoDocumento pTipoDoc)
        {
            string vParam = "";
            if (pTipoDoc == TipoDocumento.Oferta)
            {
                vParam = ConfigurationManager.AppSettings["B2B_OFER_VISUALIZAR"];
            }
            else if (pTipoDoc == TipoDocumento.Pedido)
            {
                vParam = ConfigurationManager.AppSettings["B2B_PED_VISUALIZAR"];
            }
            else if (pTipoDoc == TipoDocumento.Albaran)
            {
                vParam = ConfigurationManager.AppSettings["B2B_ALB_VISUALIZAR"];
            }
            else if (pTipoDoc == TipoDocumento.Factura)
            {
                vParam = ConfigurationManager.AppSettings["B2B_FAC_VISUALIZAR"];
            }

            return vParam;
        }

        /// <summary>
        /// Each comma-separated piece becomes a code with an empty description, kept as written;
        /// "A,B" gives A and B, and "A,,B" also yields an empty code, whose translation stays
        /// empty. A null or empty value gives an empty list.
        /// </summary>
        private List<IGgxxxtip> getGgxxxtipDeParametro(String pEmpgrupoCod, String pEmpCod, String pParam)
        {
            List<IGgxxxtip> vDevolver = new List<IGgxxxtip>();

            var vValorParam = getValorDeParametro(pEmpgrupoCod, pEmpCod, pParam);
            if (!string.IsNullOrEmpty(vValorParam))
            {
                var vArray = vValorParam.Split(new char[] { ',' });
                foreach (var vElemento in vArray)
                {
                    vDevolver.Add(new Ggxxxtip(vElemento, ""));
                }
            }
            return vDevolver;
        }

        /// <summary>
        /// Opens its own connection and runs the query inside UtilidadesBd.Ejecutar, wrapping any
        /// failure in an exception whose inner exception is the original.
        /// </summary>
        private List<IGgxxxtip> getGgxxxtipDeSql(String pEmpgrupoCod, String pEmpCod, String pTipVc, int? pGvagenteCod, int? pGgcliprCod, String pSql)
        {
            List<IGgxxxtip> vDevolver = new List<IGgxxxtip>();

            using (var conn = ConexionBd.Conectar(vUsrBd, vPassBd, vDb))
            {
                try
                {
                    var vSqlGgxxxtip = Funcion.CrearSql<IEnumerable<IGgxxxtip>, String, String, String, int?, int?>(conn,
                        (String pGrupo, String pEmpresa, String pVenta, int? pAgente, int? pCliente) =>
                        {
                            // String arguments have single quotes doubled before they go inside
                            // the quoted {0} to {2}; the agent and customer are inserted as
                            // numbers, and a null one becomes empty text.
                            return string.Format(pSql, escaparValorSql(pGrupo), escaparValorSql(pEmpresa), escaparValorSql(pVenta), pAgente, pCliente);
                        });

                    vDevolver = UtilidadesBd.Ejecutar<IGgxxxtip[]>(conn, (vTransaccion) =>
                    {
                        // ToArray reads every row inside the callback, while the transaction is
                        // still open.
                        return vSqlGgxxxtip(vTransaccion, pEmpgrupoCod, pEmpCod, pTipVc, pGvagenteCod, pGgcliprCod).ToArray();
                    }).ToList();
                }
                catch (Exception ex)
                {
                    throw new Exception("ERROR getGgxxxtipDeSql", ex);
                }
            }

            return vDevolver;
        }

        /// <summary>
        /// Opens a connection to read one parameter value through PARAMRepository, using group,
        /// company and sale type from app settings.
        /// </summary>
        private string getValorDeParametro(String pEmpgrupoCod, String pEmpCod, String pParam)
        {
            String vRetorno = "";
            using (var conn = ConexionBd.Conectar(vUsrBd, vPassBd, vDb))
            {
                try
                {                    
                    DatosAplicacion vDatosApp = new DatosAplicacion();
                    vDatosApp.GRUPO = ConfigurationManager.AppSettings["grupo"];
                    vDatosApp.EMPRESA = ConfigurationManager.AppSettings["empresa"];
                    vDatosApp.TIPO_VC = ConfigurationManager.AppSettings["venta"];
                    vRetorno = new PARAMRepository(conn, vDatosApp).getParam(pParam);
                }
                catch (Exception ex)
                {
                    throw new Exception("ERROR getValorDeParametro", ex);
                }
            }

            return vRetorno;
        }

        /// <summary>
        /// Turns a comma-separated value into a quoted SQL list: quotes are doubled first, then
        /// each comma becomes ',' and the whole is wrapped in quotes; e.g. A,B'C gives 'A','B''C'.
        /// Spaces are kept, so "A, B" gives 'A',' B'.
        /// </summary>
        private string convertValorParamToSQL(string pValorParam)
        {
            if (!string.IsNullOrEmpty(pValorParam))
            {
                return "'" + pValorParam.Replace("'", "''").Replace(",", "','")  + "'";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A null value stays null, which string.Format renders as empty text.
        /// </summary>
        private static string escaparValorSql(string pValor)
        {
            return pValor == null ? null : pValor.Replace("'", "''");
        }

        /// <summary>
        /// Creates new entries rather than changing the given ones, keeping each code and its order
        /// and replacing every description with a translation lookup.
        /// </summary>
        private List<IGgxxxtip> gestionaDescripIdiomas(List<IGgxxxtip> pTiposDoc, TipoDocumento pTipo, String pIdioma)
        {
            List<IGgxxxtip> vDevolver = new List<IGgxxxtip>();
            foreach (var wTipoDoc in pTiposDoc)
                vDevolver.Add(new Ggxxxtip(wTipoDoc.CODIGO, getTraduccion(pTipo, wTipoDoc.CODIGO, pIdioma)));

            return vDevolver;
        }

        /// <summary>
        /// An empty code returns an empty description without touching the database; otherwise the
        /// requested language is tried, then ING, then CAS, each lookup with its own connection, so
        /// one code costs one to three connections.
        /// </summary>
        private string getTraduccion(TipoDocumento pTipo, String pSerieDoc, string pIdioma)
        {
            string vDescripcionIdioma = "";
            
            if(!String.IsNullOrEmpty(pSerieDoc))
            {
                vDescripcionIdioma = getTraduccionTipoDoc(pTipo, pSerieDoc, pIdioma);

                //Si no hay descripción en el idioma recibido, buscamos en inglés
                if(String.IsNullOrEmpty(vDescripcionIdioma))
                {
                    vDescripcionIdioma = getTraduccionTipoDoc(pTipo, pSerieDoc, "ING");

                    //Si no hay descripción en inglés probamos en castellano
                    if (String.IsNullOrEmpty(vDescripcionIdioma))
                    {
                        vDescripcionIdioma = getTraduccionTipoDoc(pTipo, pSerieDoc, "CAS");
                    }
                }
            }            

            return vDescripcionIdioma;
        }

        private string getTraduccionTipoDoc(TipoDocumento pTipo, string pSerieDoc, string pIdioma)
        {
            String vEmpgrupoCod = ConfigurationManager.AppSettings["grupo"];
            String vTipVc = ConfigurationManager.AppSettings["venta"];
            string vTraduccion = "";

            using (var conn = ConexionBd.Conectar(vUsrBd, vPassBd, vDb))
            {
                // This check runs before the try block, so a failed connection raises this message
                // unwrapped, while errors inside the try are wrapped with ERROR
                // getTraduccionTipoDoc.
                if (conn == null)
                    throw new Exception("NO SE PUEDE CONECTAR A LA BASE DE DATOS");

                try
                {
                    // Each kind maps to the table whose DESCRIP field is translated; each table
                    // name is the code column of getSql without its _COD suffix.
                    String pTabla = "";
                    if (pTipo == TipoDocumento.Oferta)
                    {
                        pTabla = "GGOFETIP";
                    }
                    else if (pTipo == TipoDocumento.Pedido)
                    {
                        pTabla = "GGPEDTIP";
                    }
                    else if (pTipo == TipoDocumento.Albaran)
                    {
                        pTabla = "GGALBTIP";
                    }
                    else if (pTipo == TipoDocumento.Factura)
                    {
                        pTabla = "FACTUTIPO";
                    }

                    // Invoice types go through the B2B variant, which is passed the sale type and
                    // code without the group; the other kinds pass group, sale type and code.
                    if (pTipo == TipoDocumento.Factura)
                    {
                        UtilidadesBd.Ejecutar(conn, (vTransaccion) =>
                        {
                            vTraduccion = Sptraddatos_pkg.DAME_TRADUC_CAMPO_B2B(vTransaccion, pTabla, "DESCRIP", pIdioma, "N", vTipVc, pSerieDoc, "", "", "", "", "", "", "", "", "");
                        });
                    } else
                    {
                        UtilidadesBd.Ejecutar(conn, (vTransaccion) =>
                        {
                            vTraduccion = Sptraddatos_pkg.DAME_TRADUC_CAMPO(vTransaccion, pTabla, "DESCRIP", pIdioma, "N", vEmpgrupoCod, vTipVc, pSerieDoc, "", "", "", "", "", "", "");
                        });
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("ERROR getTraduccionTipoDoc", ex);
                }
            }

            return vTraduccion;
        }
    }
}
