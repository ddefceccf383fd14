/*
 * Reads the user's profile, language, agent, client and user code from the query string into
 * ASP.NET session, then works out who is logged in and what that user may see. The static
 * ConfigurarVariablesSesion has to run first, because the instance methods read the session keys
 * it writes: "perfil_usuario", "agente", "cliente" and "usuario". ObtenerUsuarioLogueado picks a
 * user code that depends on the profile. IdentificarUsuarioLogueado then fetches credentials, asks
 * the database for the real profile, maps it to a short code and overwrites the profile in
 * session. The other methods read the selected client, the client type, the default warehouse and
 * menu visibility, all scoped by the "grupo", "empresa" and "venta" app settings.
 */
using System;
using System.Web;
using CTI.Utilities.Log;
using Dalrazo.b2b.models;
using BCb2b;
using AMC.B2B.Models;
using Dalrazo.B2B.BaseController.Models;
using Dalrazo.B2B.BaseController.Repository;
using System.Data;
using System.Configuration;

/// <summary>
/// Wraps an HttpContextBase so the instance methods can read and write its Session.
/// </summary>
class DatosSesion : IDisposable
{
    /// <summary>
    /// Session source for every instance method; Dispose sets it to null, so the object must not be
    /// used after disposal.
    /// </summary>
    private HttpContextBase _context;
    private bool disposedValue;

    public DatosSesion(HttpContextBase context)
    {
        _context = context;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Both the explicit path and the finalizer path only clear the context reference;
    /// disposedValue turns repeated calls into no-ops.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            _context = null;
        }
        disposedValue = true;
    }
    ~DatosSesion()
    {
        Dispose(false);
    }
    
    /// <summary>
    /// Each query parameter is handled on its own, so a request can update some keys and leave
    /// values from earlier requests in place. Any exception is logged and rethrown to the caller.
    /// </summary>
    public static void ConfigurarVariablesSesion(HttpContextBase context)
    {
        try
        {
            //Configuraciones básicas de idioma y perfil
            if (!string.IsNullOrEmpty(context.Request.QueryString["perfil"]))
            {
                if (context.Session["perfil_usuario"] == null)
                {
                    context.Session.Add("perfil_usuario", context.Request.QueryString["perfil"]);
                }
                else
                {
                    context.Session["perfil_usuario"] = context.Request.QueryString["perfil"];
                }
            }
            // Copies the profile even when no "perfil" parameter came, so tipo_usuario takes the
            // profile kept from an earlier request, or null.
            context.Session["tipo_usuario"] = context.Session["perfil_usuario"];
            if (!string.IsNullOrEmpty(context.Request.QueryString["agente"]))
            {
                // Only GRUPO from this object is passed on to the agent constructor.
                DatosAplicacion datosAplicacion = new DatosAplicacion();
                datosAplicacion.GRUPO = ConfigurationManager.AppSettings["grupo"];
                datosAplicacion.EMPRESA = ConfigurationManager.AppSettings["empresa"];
                datosAplicacion.TIPO_VC = ConfigurationManager.AppSettings["venta"];
                // int.Parse throws FormatException on a non-numeric code, which the catch below
                // logs and rethrows. The number is turned back into a string, so "007" becomes
                // "7".
                int? codAgente = int.Parse(context.Request.QueryString["agente"]);
                gvagente ag = new gvagente(codAgente.ToString(), datosAplicacion.GRUPO, 0);
                context.Session["agente"] = ag;
            }
            if (!string.IsNullOrEmpty(context.Request.QueryString["cliente"]))
            {
                DatosAplicacion datosAplicacion = new DatosAplicacion();
                datosAplicacion.GRUPO = ConfigurationManager.AppSettings["grupo"];
                datosAplicacion.EMPRESA = ConfigurationManager.AppSettings["empresa"];
                datosAplicacion.TIPO_VC = ConfigurationManager.AppSettings["venta"];
                // Same parsing as for the agent: a client code "0042" is stored as "42", and a
                // non-numeric code throws.
                int? codCliente = int.Parse(context.Request.QueryString["cliente"]);
                ggclipr cl = new ggclipr(codCliente.ToString(), datosAplicacion.GRUPO, datosAplicacion.TIPO_VC, "");
                context.Session["cliente"] = cl;                
            }
            if (!string.IsNullOrEmpty(context.Request.QueryString["idioma"]))
            {
                if (context.Session["idioma"] == null)
                {
                    context.Session.Add("idioma", context.Request.QueryString["idioma"]);
                }
                else
                {
                    context.Session["idioma"] = context.Request.QueryString["idioma"];
                }
            }
            // Fallback when neither this query nor an earlier request set a language: the
            // browser's first preference, or "es-ES" when UserLanguages is null.
            if (context.Session["idioma"] == null)
            {
                var idiomas = context.Request.UserLanguages;
                context.Session.Add("idioma", idiomas != null ? idiomas[0] : "es-ES");
            }
            // Uses the language code, for example "es-ES", as the key of an app setting; the
            // stored value is null when no such key exists.
            context.Session.Add("idioma_dalrazo", ConfigurationManager.AppSettings[context.Session["idioma"].ToString()]);

            //Datos usuario logeado (usuario, agente o cliente según perfil)
            if (!string.IsNullOrEmpty(context.Request.QueryString["usuario"]))
            {
                DatosAplicacion datosAplicacion = new DatosAplicacion();
                datosAplicacion.GRUPO = ConfigurationManager.AppSettings["grupo"];
                datosAplicacion.EMPRESA = ConfigurationManager.AppSettings["empresa"];
                datosAplicacion.TIPO_VC = ConfigurationManager.AppSettings["venta"];
                // Only the user code from the query reaches this constructor; the DatosAplicacion
                // built above is not used by it.
                CUsrnom usr = new CUsrnom(context.Request.QueryString["usuario"]);
                context.Session["usuario"] = usr;
            }
        }
        catch (Exception ex)
        {
            // Only the message is logged before the exception goes back to the caller.
            Log.Error(ex.Message);
            throw ex;
        }
    }

    /// <summary>
    /// Returns "" unless both "usuario" and "perfil_usuario" are in session. For DIS and CL
    /// profiles, the user code is the "ClasifLogin" classification value of the related client
    /// record; for any other profile it is the code of the session user. The call at the end can
    /// change the profile stored in session.
    /// </summary>
    public string ObtenerUsuarioLogueado(IDbConnection conexion)
    {
        string strUsuLogueado = "";
        if (_context.Session["usuario"] != null && _context.Session["perfil_usuario"] != null)
        {
            string strBdGlobal = ConfigurationManager.AppSettings["Conexion_b2b"];
            string tipo_usr = _context.Session["perfil_usuario"].ToString();
            CUsrnom opUsr = new CUsrnom();
            string strCodUsu = "";
            if (tipo_usr == "DIS")
            {
                gvagente agTipoDist = new gvagente();
                agTipoDist = (gvagente)_context.Session["agente"];
                ggclipr opGgclipr = new ggclipr();
                // A distributor's agent code is turned into a client code with DameCliDeRSocial,
                // using the "compra" setting and the database named by Conexion_b2b. That client's
                // login classification then gives the user code.
                string codClipr=opGgclipr.DameCliDeRSocial(ConfigurationManager.AppSettings["grupo"], agTipoDist.prop_COD.ToString(), ConfigurationManager.AppSettings["compra"], strBdGlobal);
                string claveUsu = ConfigurationManager.AppSettings["ClasifLogin"];
                CGGCLICLASI opGgcliclasi = new CGGCLICLASI(ConfigurationManager.AppSettings["grupo"], ConfigurationManager.AppSettings["venta"], codClipr, claveUsu, strBdGlobal);
                strCodUsu = opGgcliclasi.PROP_VALOR;
            }
            else if (tipo_usr == "CL")
            {
                ggclipr opCliente = new ggclipr();
                opCliente = (ggclipr)_context.Session["cliente"];
                string claveUsu = ConfigurationManager.AppSettings["ClasifLogin"];
                CGGCLICLASI opGgcliclasi = new CGGCLICLASI(ConfigurationManager.AppSettings["grupo"], ConfigurationManager.AppSettings["venta"], opCliente.prop_COD.ToString(), claveUsu, strBdGlobal);
                strCodUsu = opGgcliclasi.PROP_VALOR;
            }
            else
            {
                // Example: for an "SVT" profile this is the CUsrnom code that
                // ConfigurarVariablesSesion stored from the "usuario" parameter.
                strCodUsu = ((CUsrnom)_context.Session["usuario"]).PROP_COD;
            }
            strUsuLogueado = IdentificarUsuarioLogueado(conexion, tipo_usr, strCodUsu);
        }
        return strUsuLogueado;
    }

    /// <summary>
    /// Returns the value shown for the logged user: "" when pCodUsu is empty or the profile is
    /// unknown. For known profiles it first gets a user/password pair, from the user table for
    /// SVT/SCP/ING/IND/AG or from client classifications for DIS/CL. It then maps the database
    /// profile and writes it to both profile keys, so the stored profile can differ from
    /// pTipoUsuario.
    /// </summary>
    public string IdentificarUsuarioLogueado(IDbConnection conexion, string pTipoUsuario, string pCodUsu)
    {
        string usuLogueado="";
        string UserUsr = "";
        string PasswordUsr = "";
        USRNOM usr = new USRNOM();
        if (!string.IsNullOrEmpty(pCodUsu))
        {
            try
            {
                switch (pTipoUsuario)
                {
                    case "SVT":
                    case "SCP":
                    case "ING":
                    case "IND":
                        usr = ObtenerUsuPassDeUsrnom(conexion, pCodUsu, out UserUsr, out PasswordUsr);
                        // The database profile replaces the incoming type before the check below.
                        // Example: the caller passes "SVT" but the database says "INGENIERO"; the
                        // profile becomes "ING" and the session agent is cleared.
                        pTipoUsuario = GestionaPerfilBDUsuario(ObtenerPerfilBDUsuario(conexion, pCodUsu, UserUsr, PasswordUsr));
                        // "T" for these internal profiles and "A" for agents and distributors;
                        // clients leave the key as it was.
                        _context.Session["ver_clientes"] = "T";
                        // usr.COD is null when the repository returned a user record without a
                        // code.
                        usuLogueado = usr.COD;
                        if ((pTipoUsuario == "ING") || (pTipoUsuario == "IND"))
                        {
                            _context.Session["agente"] = null;
                        }
                        break;

                    case "DIS":
                        ggclipr opGgclipr = new ggclipr();
                        gvagente agDis = (gvagente)_context.Session["agente"];
                        //se pasa strBaseDatos="" para que coja la base de datos local del b2b y no la del factura
                        string strClipr = opGgclipr.DameCliDeRSocial(ConfigurationManager.AppSettings["grupo"], agDis.prop_COD.ToString(), ConfigurationManager.AppSettings["compra"], "");
                        ObtenerUsuPassDeClasiCli(pCodUsu, strClipr, out UserUsr, out PasswordUsr);
                        pTipoUsuario = GestionaPerfilBDUsuario(ObtenerPerfilBDUsuario(conexion, pCodUsu, UserUsr, PasswordUsr));
                        _context.Session["ver_clientes"] = "A";
                        // A distributor is shown by the agent's name, not by the user code.
                        usuLogueado = agDis.prop_NOMBRE;
                        break;

                    case "AG":
                        usr = ObtenerUsuPassDeUsrnom(conexion, pCodUsu, out UserUsr, out PasswordUsr);
                        _context.Session["ver_clientes"] = "A";
                        pTipoUsuario = GestionaPerfilBDUsuario(ObtenerPerfilBDUsuario(conexion, pCodUsu, UserUsr, PasswordUsr));
                        usuLogueado = ((gvagente)_context.Session["agente"]).prop_NOMBRE;
                        break;

                    case "CL":
                        ggclipr opcl = (ggclipr)_context.Session["cliente"];
                        ObtenerUsuPassDeClasiCli(pCodUsu, opcl.prop_COD.ToString(), out UserUsr, out PasswordUsr);
                        pTipoUsuario = GestionaPerfilBDUsuario(ObtenerPerfilBDUsuario(conexion, pCodUsu, UserUsr, PasswordUsr));
                        //no se asigna el código del cliente a la session ver_clientes ya que siempre se ven sus propios datos
                        usuLogueado = opcl.prop_NOMBRE;
                        break;

                    default:
                        usuLogueado = "";
                        break;
                }
                // The default case also reaches here and stores the incoming type unchanged.
                _context.Session["tipo_usuario"] = pTipoUsuario;
                _context.Session["perfil_usuario"] = pTipoUsuario;                
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw ex;
            }            
        }
        return usuLogueado;
    }

    /// <summary>
    /// Name of the client in session, or "" when there is no client or its code is empty.
    /// </summary>
    public string ObtenerClienteSeleccionado()
    {
        string respuesta = "";
        if (_context.Session["cliente"] != null)
        {
            ggclipr cliente = (ggclipr)_context.Session["cliente"];
            if (!string.IsNullOrEmpty(cliente.prop_COD))
            {
                respuesta = cliente.prop_NOMBRE;
            }
        }
        return respuesta;
    }

    /// <summary>
    /// Same checks as ObtenerClienteSeleccionado, but returns the code as a number; int.Parse
    /// throws on a non-numeric code.
    /// </summary>
    public int? ObtenerCodClienteSeleccionado()
    {
        int? respuesta = null;
        if (_context.Session["cliente"] != null)
        {
            ggclipr cliente = (ggclipr)_context.Session["cliente"];
            if (!string.IsNullOrEmpty(cliente.prop_COD))
            {
                respuesta = int.Parse(cliente.prop_COD);
            }
        }
        return respuesta;
    }

    /// <summary>
    /// Defaults to "1". Only a CL session with a selected client reads the "CLASI_TIPOCLIB2B"
    /// classification, and a non-empty classification code replaces the default. Example: client
    /// 123 classified "2" gives "2", while an AG session always gives "1".
    /// </summary>
    public string ObtenerTipoClienteB2B()
    {
        string respuesta = "1";
        int? codCliente = ObtenerCodClienteSeleccionado();
        if (codCliente != null && Convert.ToString(_context.Session["perfil_usuario"]) == "CL")
        {
            string codClasifyTipoClienteB2B = ConfigurationManager.AppSettings["CLASI_TIPOCLIB2B"];
            string gr = ConfigurationManager.AppSettings["grupo"];
            string tipoVc = ConfigurationManager.AppSettings["venta"];
            string bdconex = ConfigurationManager.AppSettings["Conexion_b2b"];
            CGGCLICLASI clasiTipoClienteB2B = new CGGCLICLASI(gr, tipoVc, codCliente.ToString(), codClasifyTipoClienteB2B, bdconex);
            if (clasiTipoClienteB2B.PROP_GGCLASIF_COD != "")
            {
                respuesta = clasiTipoClienteB2B.PROP_GGCLASIF_COD;
            }
        }
        return respuesta;
    }

    /// <summary>
    /// Reads the parameter named by the "ALMACEN_POR_DEFECTO" setting, through the PARAM repository
    /// scoped to the configured group, company and sales type.
    /// </summary>
    public string DameAlmacenDefecto(IDbConnection conexion)
    {
        string idAlmacen = "";
        var datosAplicacion = new DatosAplicacion();
        datosAplicacion.GRUPO = ConfigurationManager.AppSettings["grupo"];
        datosAplicacion.EMPRESA = ConfigurationManager.AppSettings["empresa"];
        datosAplicacion.TIPO_VC = ConfigurationManager.AppSettings["venta"];
        IPARAMRepository recurso_param = new PARAMRepository(conexion, datosAplicacion);
        idAlmacen = recurso_param.getParam(ConfigurationManager.AppSettings["ALMACEN_POR_DEFECTO"]);
        return idAlmacen;
    }

    /// <summary>
    /// AG, DIS and SVT profiles identify themselves by agent code, CL by client code and any other
    /// profile by user code. Without a session user both values stay "". Returns false without
    /// querying when the process, variant or menu id is empty; otherwise the repository decides,
    /// with ROL always sent empty.
    /// </summary>
    public bool VisualizaMenu(IDbConnection conexion, string pProceso, string pVariante, string pIDMenu)
    {
        string usuLogueado = "";
        string tipoUsu = "";
        if (_context.Session["usuario"] != null && _context.Session["perfil_usuario"] != null)
        {
            tipoUsu = _context.Session["perfil_usuario"].ToString();

            switch (tipoUsu)
            {
                case "AG":
                case "DIS":
                case "SVT":
                    usuLogueado = ((gvagente)_context.Session["agente"]).prop_COD;
                    break;
                case "CL":
                    usuLogueado = ((ggclipr)_context.Session["cliente"]).prop_COD;
                    break;
                default:
                    usuLogueado = ((CUsrnom)_context.Session["usuario"]).PROP_COD;
                    break;
            }
        }
        bool visualiza = false;
        if (!string.IsNullOrEmpty(pProceso) && !string.IsNullOrEmpty(pVariante) && !string.IsNullOrEmpty(pIDMenu))
        {
            IAccesosMenuRepository recursoMenu = new AccesosMenuRepository(conexion);
            AccesosMenu oMenu = new AccesosMenu();
            oMenu.PROCESO = pProceso;
            oMenu.VARIANTE = pVariante;
            oMenu.ID_MENU = pIDMenu;
            oMenu.ROL = "";
            oMenu.TIPO_USU = tipoUsu;
            oMenu.COD_USU = usuLogueado;
            visualiza = recursoMenu.VisualizaMenuSN(oMenu);
        }
        return visualiza;
    }

    /// <summary>
    /// Any unknown or empty name, including the "" that ObtenerPerfilBDUsuario returns for an empty
    /// code, maps to "CL".
    /// </summary>
    private string GestionaPerfilBDUsuario(string pPerfilBD)
    {   
        switch (pPerfilBD)
        {
            case "CLIENTE":
                pPerfilBD = "CL";
                break;
            case "AGENTE":
                pPerfilBD = "AG";
                break;
            case "DISTRIBUIDOR":
                pPerfilBD = "DIS";
                break;
            case "INGENIERO":
                pPerfilBD = "ING";
                break;
            case "INDOOR":
                pPerfilBD = "IND";
                break;
            case "SUPERVENTAS":
                pPerfilBD = "SVT";
                break;
            case "SUPERCOMPRAS":
                pPerfilBD = "SCP";
                break;
            default:
                pPerfilBD = "CL";
                break;
        }
        return pPerfilBD;
    }

    /// <summary>
    /// Looks the user up by group, company and code. The out values stay "" when the record has no
    /// COD, and the record is returned either way.
    /// </summary>
    private USRNOM ObtenerUsuPassDeUsrnom(IDbConnection conexion, string pUsuLogueado, out string pUser, out string pPassword)
    {
        var datosAplicacion = new DatosAplicacion();
        datosAplicacion.GRUPO = ConfigurationManager.AppSettings["grupo"];
        datosAplicacion.EMPRESA = ConfigurationManager.AppSettings["empresa"];
        datosAplicacion.TIPO_VC = ConfigurationManager.AppSettings["venta"];
        IUSRNOMRepository usrNomRepository = new USRNOMRepository(conexion);
        USRNOM usr = usrNomRepository.getUsuario(datosAplicacion.GRUPO, datosAplicacion.EMPRESA, pUsuLogueado);
        pUser = "";
        pPassword = "";
        if (usr.COD != null)
        {
            pUser = usr.COD;
            pPassword = usr.PASSWORD;                
        }
        return usr;
    }

    /// <summary>
    /// Reads two classifications of the given client: "ClasifLogin" holds the user and "ClasifPass"
    /// holds the password.
    /// </summary>
    private void ObtenerUsuPassDeClasiCli(string pUsuLogueado, string pGgcliprCod, out string pUser, out string pPassword)
    {
        CGGCLICLASI cliClasifUser = new CGGCLICLASI(ConfigurationManager.AppSettings["grupo"], ConfigurationManager.AppSettings["venta"], pGgcliprCod, ConfigurationManager.AppSettings["ClasifLogin"],"");
        CGGCLICLASI cliClasifPassword = new CGGCLICLASI(ConfigurationManager.AppSettings["grupo"], ConfigurationManager.AppSettings["venta"], pGgcliprCod, ConfigurationManager.AppSettings["ClasifPass"], "");
        pUser = cliClasifUser.PROP_VALOR;
        pPassword = cliClasifPassword.PROP_VALOR;
    }

    /// <summary>
    /// Returns "" without touching the database when pUsuLogueado is "". Otherwise it opens the
    /// connection itself, so the connection must arrive closed, and the finally block closes it
    /// whatever the outcome.
    /// </summary>
    private string ObtenerPerfilBDUsuario(IDbConnection conexion, string pUsuLogueado, string pUser, string pPassword)
    {
        string respuesta = "";
        if (pUsuLogueado!="")
        {
            conexion.Open();
            IDbTransaction transaction = conexion.BeginTransaction();
            CUsuarios comp_usr = new CUsuarios();
            try
            {
                // Credentials are upper-cased before the package call, and DamePerfilUsuario
                // reduces the returned profile list to a single profile name.
                string perfiles_usr = Amc_b2b_pkg.DAME_PERFILES(transaction, ConfigurationManager.AppSettings["grupo"], pUser.ToUpper(), pPassword.ToUpper());
                respuesta = comp_usr.DamePerfilUsuario(perfiles_usr);
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // On failure the transaction is rolled back and the error is logged with the user
                // name before being rethrown.
                transaction.Rollback();
                Log.Error(ex, "[BaseController.ObtenerPerfilBDUsuario] user = {usr}", pUser);
                throw;
            }
            finally
            {
                transaction.Dispose();
                conexion.Close();
            }
        }
        return respuesta;
    }
}
