/*
 * Base MVC controller for the B2B area that checks the session around every action and offers
 * shared lookup actions to derived controllers. Initialize sets the thread culture from the
 * session language, defaulting to es-ES. OnActionExecuting then splits requests into ajax and
 * normal ones. Normal requests are redirected to the expired page or the client search when the
 * user or a required client is missing; ajax requests get a 401 or 402 status instead. After a
 * normal action, OnActionExecuted fills the ViewBag with languages, user, client and menu data
 * using the shared connection. The remaining actions clear order state, switch language, serve
 * list-of-values popups built with the Lov<T> builder, and return names or descriptions as JSON,
 * with most lookups turning errors into an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using BCb2b;
using CTI.Utilities.Log;
using Dalrazo.b2b.models;
using Dalrazo.B2B.BaseController.Models;
using Dalrazo.B2B.GlobalResources;
using Dalrazo.Web.Lov;
using static Dalrazo.Bd.Cs_b2b_pkg;
using static Dalrazo.Bd.Cs_b2b_descart_pkg;

namespace Dalrazo.B2B.BaseController
{
    public class DalrazoBaseController : CTI.Utilities.Log.MVC.Base.LogBaseController
    {
        /// <summary>
        /// Connection given by the constructor and shared by the ViewBag queries in
        /// OnActionExecuted and by the lookup actions below; only the finalizer closes and disposes
        /// it.
        /// </summary>
        protected readonly IDbConnection _conexion;
        /// <summary>
        /// Menu base URLs read from appSettings when the instance is created; vUrlVentas also
        /// serves as the default section in Principal and as the base of the client-search
        /// redirect.
        /// </summary>
        private string vUrlVentas = System.Configuration.ConfigurationManager.AppSettings["urlBaseMenuAreaVentas"];
        private string vUrlProyectos = System.Configuration.ConfigurationManager.AppSettings["urlBaseMenuAreaProyectos"];

        public DalrazoBaseController(IDbConnection objConexion)
        {
            _conexion = objConexion;
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the controller, closing the connection first
        /// if it is still open and then disposing it.
        /// </summary>
        ~DalrazoBaseController()
        {
            if (_conexion != null)
            {
                if (_conexion.State == ConnectionState.Open)
                    _conexion.Close();

                _conexion.Dispose();
            }
        }

        /// <summary>
        /// Resets offer and order state in the session and then redirects into the chosen section's
        /// menu, keeping the selected client as new_cliente.
        /// </summary>
        public ActionResult Principal(string seccion, string pagina)
        {
            //Limpiar oferta pedido o Limpiar oferta
            var v_lineas_vacia = new List<COferta_linOff>();
            var v_lineas_pedido = new List<CLineaPedidoOff>();
            Session["cabecera"] = null;
            Session["cabeceraPed"] = null;
            Session["calculos"] = null;
            // The same empty list instance is stored under both offer keys, so the two keys refer
            // to one object until either is replaced.
            Session["lineasOferta"] = v_lineas_vacia;
            Session["lineasOfertaTodas"] = v_lineas_vacia;
            Session["lineasPedido"] = v_lineas_pedido;

            Session["new_cliente"] = Session["cliente"];

            var vUrl = "";
            switch (seccion)
            {
                case "Ventas":
                    vUrl = vUrlVentas;
                    break;
                case "Proyectos":
                    vUrl = vUrlProyectos;
                    break;
                // Any unknown or null section goes to sales and ignores the requested page, so the
                // target is always the offers query page.
                default:
                    vUrl = vUrlVentas;
                    pagina = "OfertasConsulta.aspx";
                    break;
            }

            // No separator is inserted, so the configured base URL must end with one; e.g. seccion
            // "Proyectos" with pagina "Alta.aspx" gives urlBaseMenuAreaProyectos followed directly
            // by "Alta.aspx".
            vUrl += pagina;
            return Redirect(vUrl);
        }

        public ActionResult Expirado()
        {
            return View();
        }

        /// <summary>
        /// Treats a request as ajax when X-Requested-With equals XMLHttpRequest, found either
        /// through the combined Request lookup or in the headers.
        /// </summary>
        private bool IsAjaxRequest(HttpApplication httApp)
        {
            return httApp.Request["X-Requested-With"] == "XMLHttpRequest" ||
                   (httApp.Request.Headers != null &&
                    httApp.Request.Headers["X-Requested-With"] == "XMLHttpRequest");
        }

        /// <summary>
        /// Returns false only when "area/controller" appears in the Controladores_cliente_opcional
        /// list. For area "Pedidos" and controller "Lineas" the key is "Pedidos/Lineas"; with no
        /// area it becomes "/Lineas". The match is exact and case-sensitive.
        /// </summary>
        private bool clientRequired(HttpContextBase requestContext)
        {
            var routeData = requestContext.Request.RequestContext.RouteData;
            var area = routeData.DataTokens["area"];
            var controlador = routeData.Values["controller"];

            // Convert.ToChar needs the separator setting to be exactly one character, otherwise it
            // throws.
            var separator = System.Configuration.ConfigurationManager.AppSettings["Controladores_cliente_separator"];
            var controllers_cliente_opcional = System.Configuration.ConfigurationManager.AppSettings["Controladores_cliente_opcional"].Split(Convert.ToChar(separator));
            var cadenaABuscar = area + "/" + controlador;
            return !controllers_cliente_opcional.Contains(cadenaABuscar); 
        }

        /// <summary>
        /// The user check comes first, so a request with neither user nor client gets 401, not 402.
        /// A null result means the action may run.
        /// </summary>
        private HttpStatusCodeResult ErroresAjax(HttpContextBase requestContext)
        {
            if (requestContext.Session["usuario"] == null)
                return new HttpUnauthorizedResult();

            if (requestContext.Session["cliente"] == null && clientRequired(requestContext))
                return new HttpStatusCodeResult(402, "Client not found");

            return null;
        }

        /// <summary>
        /// Same checks as ErroresAjax, but returns a redirect URL instead of a status; an empty
        /// string means no redirect.
        /// </summary>
        private string ErroresHttp(HttpContextBase requestContext)
        {
            if (requestContext.Session["usuario"] == null)
            {
                return "~/Expirado.aspx";
            }

            if (requestContext.Session["cliente"] == null && clientRequired(requestContext))
            {
                return $"{vUrlVentas}BusquedaClientes.aspx";
            }
            return String.Empty;
        }

        /// <summary>
        /// Runs before the action filters, so the session language applies to the whole request,
        /// including localized titles such as those the LOV columns take from general.
        /// </summary>
        protected override void Initialize(RequestContext requestContext)
        {
            var cultura = requestContext.HttpContext.Session["idioma"];

            if (cultura == null)
            {
                cultura = "es-ES";
            }

            if (cultura != null)
            {
                if (cultura.ToString() != Thread.CurrentThread.CurrentCulture.Name)
                {
                    // The CultureInfo constructor throws for an unknown culture name, so an
                    // invalid value saved by CambiarIdioma fails here on the next request.
                    var cultureInfo = new System.Globalization.CultureInfo(cultura.ToString());
                    System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
                }
            }

            base.Initialize(requestContext);
        }

        /// <summary>
        /// Setting filterContext.Result short-circuits the action and returns that result instead.
        /// Any exception while configuring the session or checking it sends a normal request to the
        /// expired page.
        /// </summary>
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (!IsAjaxRequest(filterContext.HttpContext.ApplicationInstance))
            {
                try
                {
                    DatosSesion.ConfigurarVariablesSesion(filterContext.HttpContext);
                    var vUrl = ErroresHttp(filterContext.HttpContext);
                    if (!String.IsNullOrEmpty(vUrl))
                    {
                        // Clearing first discards any output already buffered before the redirect
                        // result is written.
                        filterContext.HttpContext.Response.Clear();
                        filterContext.Result = new RedirectResult(vUrl);
                        filterContext.HttpContext.Response.BufferOutput = false;
                    }
                }
                catch
                {
                    filterContext.HttpContext.Response.Clear();
                    // Redirect with endResponse true ends the response at once, instead of setting
                    // a filter result as the try branch does.
                    filterContext.HttpContext.Response.Redirect("~/Expirado.aspx", true);
                    filterContext.HttpContext.Response.BufferOutput = false;
                }
            }
            else
            {
                // Ajax callers get a status code, not a redirect, so client script can tell an
                // expired session (401) from a missing client (402).
                var vError = ErroresAjax(filterContext.HttpContext);
                if (vError != null)
                {
                    filterContext.HttpContext.Response.Clear();
                    filterContext.Result = vError;
                    filterContext.HttpContext.Response.BufferOutput = false;
                }
            }

            base.OnActionExecuting(filterContext);
        }

        /// <summary>
        /// Filling the ViewBag after the action means the layout data does not depend on what the
        /// action did. Ajax calls skip it because they return no layout.
        /// </summary>
        protected override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            //Cuando no se trata de una llamada ajax
            if (!IsAjaxRequest(filterContext.HttpContext.ApplicationInstance))
            {
                // The using block disposes DatosSesion once every ViewBag value has been read.
                using (DatosSesion ds = new DatosSesion(filterContext.HttpContext))
                {
                    try
                    {
                        filterContext.Controller.ViewBag.Idiomas = new IdiomaRepository().ObtenerIdiomas();
                        filterContext.Controller.ViewBag.UsuarioLogueado = ds.ObtenerUsuarioLogueado(_conexion);
                        filterContext.Controller.ViewBag.ClienteSeleccionado = ds.ObtenerClienteSeleccionado();
                        filterContext.Controller.ViewBag.TIPOCLIB2B = ds.ObtenerTipoClienteB2B();
                        filterContext.Controller.ViewBag.GaalmnomDef = ds.DameAlmacenDefecto(_conexion);
                        // Whether the default-warehouse menu entry is shown depends on the
                        // process, entity and menu ids taken from the three appSettings keys.
                        filterContext.Controller.ViewBag.VisualizaGamoviDef = ds.VisualizaMenu(_conexion, System.Configuration.ConfigurationManager.AppSettings["PROCESO_CONFIG_MENU"], System.Configuration.ConfigurationManager.AppSettings["ENTIDAD_CONFIG_MENU"], System.Configuration.ConfigurationManager.AppSettings["ID_MENU_GAMOVI_ALMDEF"]);
                    }
                    catch(Exception ex)
                    {
                        // Only the message is logged before the redirect, so the stack trace is
                        // lost.
                        Log.Error(ex.Message);  //Log error exception
                        filterContext.HttpContext.Response.Clear();
                        filterContext.HttpContext.Response.Redirect("~/Expirado.aspx", true);
                        filterContext.HttpContext.Response.BufferOutput = false;
                    }
                }
            }
            base.OnActionExecuted(filterContext);
        }

        #region UtilidadesControllerGenerico

        /// <summary>
        /// Saves the culture name for Initialize to use on the next request. It also looks up the
        /// appSettings key whose name is that culture, e.g. value "en-GB" reads setting "en-GB"
        /// into idioma_dalrazo, which is null when that key is missing.
        /// </summary>
        [HttpPost]
        public JsonResult CambiarIdioma(string value)
        {
            try
            {
                Session["idioma"] = value;
                Session["idioma_dalrazo"] = System.Configuration.ConfigurationManager.AppSettings[value];
                return Json(new
                {
                    success = true,
                    message = string.Empty
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    success = false,
                    message = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Popup list of clients. When a page is requested with no search text in the criteria, the
        /// busqueda parameter is used as the search. With group, f or tip missing, no query runs
        /// and the popup shows an empty list.
        /// </summary>
        public ActionResult LovCliente(CriteriosLov p_criterios, string grupo, string tip, string age, string f, string busqueda = "")
        {
            var clientes = new ArrayList();
            var cliente = new ggclipr();

            if (p_criterios.Opcion == Opcion.ObtenerPagina && string.IsNullOrEmpty(p_criterios.Busqueda))
            {
                p_criterios = new CriteriosLov(p_criterios.Opcion, busqueda, p_criterios.Pagina, p_criterios.Fila);
            }

            // An empty or missing agent becomes "0" so OracleNumber.Parse does not fail on it.
            if (age == "" || age == null)
                age = "0";

            if (!string.IsNullOrEmpty(grupo) && !string.IsNullOrEmpty(f) && !string.IsNullOrEmpty(tip))
            {
                clientes = cliente.listado_Clientes_Filtro(grupo, p_criterios.Busqueda, f, tip, OracleNumber.Parse(age), "", "N");
            }

            var v_enum_clientes = clientes.Cast<ggclipr>().ToList();

            // The row id joins code and name with "##" so the caller can split out both values,
            // e.g. "1001##NAME".
            return Lov<ggclipr>.Columna(x => x.Selector(p_cliente => p_cliente.prop_COD).Titulo(general.Codigo))
                               .Columna(x => x.Selector(p_cliente => p_cliente.prop_NOMBRE).Titulo(general.Descripcion))
                               .Id(p_cliente => p_cliente.prop_COD + "##" + p_cliente.prop_NOMBRE)
                               .LovView(p_criterios, v_enum_clientes, false);
        }

        /// <summary>
        /// Same flow as LovCliente for company names, except the agent is passed as raw text and
        /// may be empty.
        /// </summary>
        public ActionResult LovRsocial(CriteriosLov p_criterios, string grupo, string tip, string age, string f, string busqueda = "")
        {
            var rsocial = new ArrayList();
            var v_rsocial = new CRSOCIAL();

            if (p_criterios.Opcion == Opcion.ObtenerPagina && string.IsNullOrEmpty(p_criterios.Busqueda))
            {
                p_criterios = new CriteriosLov(p_criterios.Opcion, busqueda, p_criterios.Pagina, p_criterios.Fila);
            }

            if (!string.IsNullOrEmpty(grupo) && !string.IsNullOrEmpty(f) && !string.IsNullOrEmpty(tip))
            {
                rsocial = v_rsocial.listado_rsocial_lov(grupo, tip, f, age, p_criterios.Busqueda);
            }

            var v_enum = rsocial.Cast<CRSOCIAL>().ToList();

            return Lov<CRSOCIAL>.Columna(x => x.Selector(p_rsoc => p_rsoc.PROP_COD).Titulo(general.Codigo))
                                .Columna(x => x.Selector(p_rsoc => p_rsoc.PROP_NOMBRE).Titulo(general.Nombre))
                                .Id(p_rsoc => p_rsoc.PROP_COD + "##" + p_rsoc.PROP_NOMBRE)
                                .LovView(p_criterios, v_enum, false);
        }

        /// <summary>
        /// Article popup, queried only when group and language are both given. Today's date is used
        /// as both date bounds, formatted as a short date in the thread culture set in Initialize.
        /// </summary>
        public ActionResult LovArticulo(CriteriosLov criterios, string grupo, string idi, string busqueda = "")
        {
            var articulos = new ArrayList();
            var articulo = new gaart();

            if (criterios.Opcion == Opcion.ObtenerPagina && string.IsNullOrEmpty(criterios.Busqueda))
            {
                criterios = new CriteriosLov(criterios.Opcion, busqueda, criterios.Pagina, criterios.Fila);
            }

            if (!string.IsNullOrEmpty(grupo) && !string.IsNullOrEmpty(idi))
            {
                articulos = articulo.ListaArticulosFiltro(grupo, criterios.Busqueda,
                     OracleDateTime.Parse(DateTime.Now.ToShortDateString()), OracleDateTime.Parse(DateTime.Now.ToShortDateString()),
                     "N", "", "", "S", idi, ConfigurationManager.AppSettings["obstip_articulo_idiomas"], 
                     ConfigurationManager.AppSettings["clasif_publico"], ConfigurationManager.AppSettings["clasif_valor"]);
            }

            var v_enum_articulos = articulos.Cast<gaart>().ToList();

            return Lov<gaart>.Columna(x => x.Selector(p_articulo => p_articulo.prop_COD).Titulo(general.Codigo))
                             .Columna(x => x.Selector(p_articulo => p_articulo.prop_DESCRIP).Titulo(general.Descripcion))
                             .Id(p_articulo => p_articulo.prop_COD + "##" + p_articulo.prop_DESCRIP)
                             .LovView(criterios, v_enum_articulos, false);
        }

        /// <summary>
        /// Same article search as LovArticulo, but the client parameters only decide whether the
        /// query runs. The id description comes from DescripArticuloCliente, which starts a
        /// separate database query each time the id selector is evaluated.
        /// </summary>
        public ActionResult LovArticuloCliente(CriteriosLov criterios, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, int? p_ggclipr_cod, string p_idiomas_cod, string busqueda = "")
        {
            var articulos = new ArrayList();
            var articulo = new gaart();

            if (criterios.Opcion == Opcion.ObtenerPagina && string.IsNullOrEmpty(criterios.Busqueda))
            {
                criterios = new CriteriosLov(criterios.Opcion, busqueda, criterios.Pagina, criterios.Fila);
            }

            if (!string.IsNullOrEmpty(p_empgrupo_cod) && !string.IsNullOrEmpty(p_emp_cod) && !string.IsNullOrEmpty(p_tip_vc) && p_ggclipr_cod.HasValue)
            {
                articulos = articulo.ListaArticulosFiltro(p_empgrupo_cod, criterios.Busqueda,
                     OracleDateTime.Parse(DateTime.Now.ToShortDateString()), OracleDateTime.Parse(DateTime.Now.ToShortDateString()),
                     "N", "", "", "S", p_idiomas_cod, ConfigurationManager.AppSettings["obstip_articulo_idiomas"], 
                     ConfigurationManager.AppSettings["clasif_publico"], ConfigurationManager.AppSettings["clasif_valor"]);
            }

            var v_enum_articulos = articulos.Cast<gaart>().ToList();

            return Lov<gaart>.Columna(x => x.Selector(p_articulo => p_articulo.prop_COD).Titulo(general.Codigo))
                             .Columna(x => x.Selector(p_articulo => p_articulo.prop_DESCRIP).Titulo(general.Descripcion))
                             .Id(p_articulo => p_articulo.prop_COD + "##" + this.DescripArticuloCliente(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggclipr_cod, p_articulo.prop_COD))
                             .LovView(criterios, v_enum_articulos, false);
        }

        /// <summary>
        /// With filter "A" the name is returned only if the client exists for the given agent; with
        /// any other filter it is returned directly. Any exception, such as an id or agent code
        /// that cannot be parsed, leaves the result as an empty string.
        /// </summary>
        [HttpPost]
        public ActionResult ObtenerNombreCliente(string id, string gvagente_cod, string filtro_agentes)
        {
            string v_nombre_cliente = "";
            try
            {
                var v_cliente = new ggclipr(id, ConfigurationManager.AppSettings["grupo"], ConfigurationManager.AppSettings["venta"], "");
                if (filtro_agentes == "A")
                {
                    if (v_cliente.comprueba_si_existe_cliente(ConfigurationManager.AppSettings["grupo"], "", "", "", filtro_agentes,
                                                            ConfigurationManager.AppSettings["venta"], OracleNumber.Parse(gvagente_cod),
                                                            OracleNumber.Parse(id), "", "S", "OR"))
                    {
                        v_nombre_cliente = v_cliente.prop_NOMBRE;
                    }
                }
                else
                {
                    v_nombre_cliente = v_cliente.prop_NOMBRE;
                }
            }
            catch (Exception)
            {
            }
            return Json(v_nombre_cliente, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Name lookup for a company name. Any exception, whether from the database or from bad
        /// input, gives an empty string.
        /// </summary>
        [HttpPost]
        public ActionResult ObtenerNombreRsocial(string id, string gvagente_cod, string filtro_agentes)
        {
            string v_nombre_rsocial = "";
            try
            {
                v_nombre_rsocial = new CRSOCIAL(id, "").obtener_rsocial_nombre(ConfigurationManager.AppSettings["grupo"], ConfigurationManager.AppSettings["venta"],
                                                                                filtro_agentes, id, gvagente_cod);
            }
            catch (Exception)
            {
            }
            return Json(v_nombre_rsocial, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns the article description in the requested language, or an empty string for an
        /// empty id.
        /// </summary>
        [HttpPost]
        public ActionResult ObtenerDescripArt(string id, string idioma)
        {
            var vDescrip = "";
            if (!string.IsNullOrEmpty(id))
            {
                Dalrazo.Bd.Cs_b2b_pkg.IDAME_ARTICULO_IDIOMAS vArticuloAux = null;
                if (!string.IsNullOrEmpty(id))
                {
                    try
                    {
                        // The lambda saves the row in the captured variable, which is read after
                        // EjecutarConsulta returns. First throws when no row matches, so an
                        // unknown article yields an empty description through the catch.
                        UtilidadesBd.EjecutarConsulta(_conexion, vTransaccion =>
                        {
                            return vArticuloAux = DAME_ARTICULO_IDIOMAS(vTransaccion, ConfigurationManager.AppSettings["grupo"], "A", id,
                                ConfigurationManager.AppSettings["obstip_articulo_idiomas"], idioma).First();
                        });
                        vDescrip = vArticuloAux.DESCRIP;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return Json(vDescrip, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Ajax wrapper around DescripArticuloCliente with the same parameters.
        /// </summary>
        [HttpPost]
        public ActionResult DameDescripArticuloCliente(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, int? p_ggclipr_cod, string p_gaart_cod)
        {
            var vDescrip = DescripArticuloCliente(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggclipr_cod, p_gaart_cod);
            return Json(vDescrip, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Client-specific article description, shared by LovArticuloCliente and
        /// DameDescripArticuloCliente. An empty article code or any database error gives an empty
        /// string.
        /// </summary>
        private string DescripArticuloCliente(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, int? p_ggclipr_cod, string p_gaart_cod)
        {
            var vDescrip = "";
            if (!string.IsNullOrEmpty(p_gaart_cod))
            {
                try
                {
                    UtilidadesBd.EjecutarConsulta(_conexion, vTransaccion =>
                    {
                        return vDescrip = DAME_DESCRIP(vTransaccion, p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggclipr_cod, p_gaart_cod).ToString();
                    });
                }
                catch (Exception)
                {
                }
            }
            return vDescrip;
        }

        /// <summary>
        /// Returns the number of decimals for a unit type, or 0 when no unit type is given.
        /// </summary>
        public JsonResult ObtenerGaunitipNDecim(string pGaunitip)
        {
            int? v_decim = 0;
            if (!String.IsNullOrEmpty(pGaunitip))
            {
                // Single quotes are doubled because the value is placed inside SQL string
                // literals, e.g. O'B becomes 'O''B'.
                var v_gaunitip = pGaunitip.Replace("'", "''");
                // Selecting from DUAL yields exactly one row, so FirstOrDefault here takes the
                // single result row.
                var v_funcion = Funcion.CrearSql<IEnumerable<IGaunitip>>(_conexion, () => $" SELECT '{v_gaunitip}' AS GAUNITIP, GAUNITIP_PKG.DAME_GAUNITIP_DECIMALES('{v_gaunitip}') AS N_DECIM FROM DUAL ", null);
                v_decim = UtilidadesBd.Ejecutar(_conexion,
                    p_transaccion => v_funcion(p_transaccion).ToArray().FirstOrDefault().N_DECIM);
            }
            return Json(v_decim, JsonRequestBehavior.AllowGet);
        }

        #endregion
    }
}
