/*
 * xUnit tests that drive the running site over HTTP through the shared Sitio fixture. Iniciar
 * opens a session by requesting /Inicio/Expirado with the session values in the query string, then
 * returns that client for reuse, so later requests run in that session. Enviar posts form fields.
 * Destino, Texto and Pagina check the status and pull out the redirect path, the body, or the
 * table rows. The filter test uses fresh clients that never call Iniciar, to see what happens
 * without a session.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Dalrazo.Tests
{
    /// <summary>
    /// The actions of DalrazoBaseController through the started site, with the demo data.
    /// </summary>
    [Collection("Sitio")]
    public class ControladorTests
    {
        /// <summary>
        /// A client-profile session for client 100 in es-ES; tests pass a different query to
        /// Iniciar to change user, profile or client.
        /// </summary>
        private const string SesionCliente = "usuario=JPEREZ&perfil=CL&cliente=100&idioma=es-ES";
        private readonly Sitio sitio;

        public ControladorTests(Sitio p_sitio)
        {
            sitio = p_sitio;
        }

        /// <summary>
        /// Asserts 200, so it cannot open a session whose start request redirects. The filter test
        /// calls Cliente directly for that reason.
        /// </summary>
        private HttpClient Iniciar(string p_consulta = SesionCliente)
        {
            var v_cliente = sitio.Cliente();
            Assert.Equal(HttpStatusCode.OK, v_cliente.GetAsync("/Inicio/Expirado?" + p_consulta).Result.StatusCode);
            return v_cliente;
        }

        /// <summary>
        /// p_claveValor alternates key and value. With an odd count the last key has no value, and
        /// reading index v_indice + 1 throws.
        /// </summary>
        private static HttpResponseMessage Enviar(HttpClient p_cliente, string p_url, params string[] p_claveValor)
        {
            var v_campos = new List<KeyValuePair<string, string>>();
            for (int v_indice = 0; v_indice < p_claveValor.Length; v_indice += 2)
            {
                v_campos.Add(new KeyValuePair<string, string>(p_claveValor[v_indice], p_claveValor[v_indice + 1]));
            }
            return p_cliente.PostAsync(p_url, new FormUrlEncodedContent(v_campos)).Result;
        }

        private static string Destino(HttpResponseMessage p_respuesta)
        {
            Assert.Equal(HttpStatusCode.Found, p_respuesta.StatusCode);
            var v_destino = p_respuesta.Headers.Location;
            return v_destino.IsAbsoluteUri ? v_destino.AbsolutePath : v_destino.OriginalString;
        }

        private static string Texto(HttpResponseMessage p_respuesta)
        {
            Assert.Equal(HttpStatusCode.OK, p_respuesta.StatusCode);
            return p_respuesta.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// The cells of the page, row by row ("cod|descripción"), then "Página n de m".
        /// </summary>
        private static string[] Pagina(HttpResponseMessage p_respuesta)
        {
            // Only rows whose tag starts with "<tr data-id" count, and cells are HTML-decoded. For
            // example, <td>207</td><td>Cliente de muestra 7</td> gives "207|Cliente de muestra 7".
            // If the page shows no "Página n de m", the last element is an empty string.
            var v_html = Texto(p_respuesta);
            var v_filas = Regex.Matches(v_html, @"<tr data-id[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(f => string.Join("|", Regex.Matches(f.Groups[1].Value, "<td>(.*?)</td>").Cast<Match>().Select(c => WebUtility.HtmlDecode(c.Groups[1].Value))));
            return v_filas.Concat(new[] { Regex.Match(v_html, "Página [0-9]+ de [0-9]+").Value }).ToArray();
        }

        /// <summary>
        /// The sections Proyectos and Ventas redirect to /section/page. Any other section goes to
        /// /Ventas/OfertasConsulta.aspx, and the page argument is dropped.
        /// </summary>
        [Fact]
        public void Principal_RedirigeALaSeccionYPagina()
        {
            var v_cliente = Iniciar();

            Assert.Equal("/Proyectos/X.aspx", Destino(v_cliente.GetAsync("/Inicio/Principal?seccion=Proyectos&pagina=X.aspx").Result));
            Assert.Equal("/Ventas/X.aspx", Destino(v_cliente.GetAsync("/Inicio/Principal?seccion=Ventas&pagina=X.aspx").Result));
            Assert.Equal("/Ventas/OfertasConsulta.aspx", Destino(v_cliente.GetAsync("/Inicio/Principal?seccion=Otra&pagina=X.aspx").Result));
        }

        [Fact]
        public void Expirado_MuestraLaVista()
        {
            Assert.Contains("La sesión ha expirado", Texto(Iniciar().GetAsync("/Inicio/Expirado").Result));
            // The second session carries no idioma, so the view must render without a language in
            // the session.
            Assert.Contains("La sesión ha expirado", Texto(Iniciar("usuario=JPEREZ&perfil=CL&cliente=100").GetAsync("/Inicio/Expirado").Result));
        }

        [Fact]
        public void CambiarIdioma_RespondeCorrecto()
        {
            Assert.Equal("{\"success\":true,\"message\":\"\"}", Texto(Enviar(Iniciar(), "/Inicio/CambiarIdioma", "value", "en-GB")));
        }

        [Fact]
        public void LovCliente_DialogoPaginasYBusqueda()
        {
            // The same URL serves every step. A post with opcion=lov returns the empty dialog, and
            // any other post returns a page of rows.
            var v_cliente = Iniciar();
            const string v_url = "/Inicio/LovCliente?grupo=01&tip=V&age=7&f=A";

            var v_dialogo = Texto(Enviar(v_cliente, v_url, "opcion", "lov"));
            Assert.Contains("name=\"campo-busqueda\"", v_dialogo);
            Assert.Contains("name=\"opcion\"", v_dialogo);
            Assert.DoesNotContain("<td>", v_dialogo);

            // Page 2 holds the last four of the demo clients matched by this filter.
            Assert.Equal(new[] { "207|Cliente de muestra 7", "208|Cliente de muestra 8", "209|Cliente de muestra 9", "210|Cliente de muestra 10", "Página 2 de 2" },
                Pagina(Enviar(v_cliente, v_url, "pagina-actual", "2")));
            // The search is case-insensitive: NORTE finds "Norte" from the form field, and "este"
            // finds "Este" from the busqueda query parameter.
            Assert.Equal(new[] { "100|Ferretería Norte", "Página 1 de 1" }, Pagina(Enviar(v_cliente, v_url, "campo-busqueda", "NORTE")));
            Assert.Equal(new[] { "102|Construcciones Este", "Página 1 de 1" }, Pagina(Enviar(v_cliente, v_url + "&busqueda=este")));
            // The 0 is StringSplitOptions.None. Part 0 is the HTML before the first row, so part 3
            // is the third row, the one fila-resaltada=3 asks to highlight.
            Assert.Contains("class=\"resaltada\"", Texto(Enviar(v_cliente, v_url, "fila-resaltada", "3")).Split(new[] { "<tr data-id" }, 0)[3]);

            // Puts a view named =Lov.cshtml into the site's Views/Shared and restarts the site.
            // The dialog must still come back with its search field. The finally block deletes the
            // file even when the assertion fails.
            var v_vistaAplicacion = Path.Combine(sitio.Carpeta, "Views", "Shared", "=Lov.cshtml");
            File.WriteAllText(v_vistaAplicacion, "Vista de la aplicación");
            try
            {
                sitio.Reiniciar();
                Assert.Contains("name=\"campo-busqueda\"", Texto(Enviar(Iniciar(), v_url, "opcion", "lov")));
            }
            finally
            {
                File.Delete(v_vistaAplicacion);
            }
        }

        [Fact]
        public void LovRsocial_RazonesDeLosClientesVisibles()
        {
            var v_cliente = Iniciar();

            // With age=7 and f=A, only the three company names tied to that agent's clients are
            // listed. With f=T and no agent, the search "dalrazo" finds R500 regardless of case.
            Assert.Equal(new[] { "R100|Ferretería Norte SL", "R101|Suministros Sur SA", "R102|Construcciones Este SL", "Página 1 de 1" },
                Pagina(Enviar(v_cliente, "/Inicio/LovRsocial?grupo=01&tip=V&age=7&f=A")));
            Assert.Equal(new[] { "R500|Distribuciones Dalrazo SL", "Página 1 de 1" },
                Pagina(Enviar(v_cliente, "/Inicio/LovRsocial?grupo=01&tip=V&f=T", "campo-busqueda", "dalrazo")));
        }

        [Fact]
        public void LovArticulo_PublicosDeAltaEnElIdioma()
        {
            // With idi=ING, A001 and A002 come back in English, while A003 and A004 keep their
            // Spanish descriptions.
            Assert.Equal(new[] { "A001|Hex bolt M6", "A002|Lock nut M6", "A003|Arandela plana M6", "A004|Taco de nailon 8 mm", "Página 1 de 1" },
                Pagina(Enviar(Iniciar(), "/Inicio/LovArticulo?grupo=01&idi=ING")));
        }

        [Fact]
        public void LovArticuloCliente_IdConLaDescripcionDelCliente()
        {
            var v_html = Texto(Enviar(Iniciar(), "/Inicio/LovArticuloCliente?p_empgrupo_cod=01&p_emp_cod=001&p_tip_vc=V&p_ggclipr_cod=100&p_idiomas_cod=CAS", "campo-busqueda", "A00_"));

            // The row id is a JSON string of code, "##" and the client's description, HTML-escaped
            // as &quot;. A001 shows the client-specific text.
            Assert.Contains("data-id=\"&quot;A001##Tornillo cliente norte&quot;\"", v_html);
            Assert.Contains("data-id=\"&quot;A002##Tuerca autoblocante M6&quot;\"", v_html);
            Assert.Contains("Página 1 de 1", v_html);
        }

        [Fact]
        public void ObtenerNombreCliente_SoloLosDelAgenteConFiltroA()
        {
            var v_cliente = Iniciar();

            // With filtro_agentes A, only agent 7's clients resolve: 102 gives its name and 101
            // gives an empty JSON string. With T, 101 resolves too.
            Assert.Equal("\"Construcciones Este\"", Texto(Enviar(v_cliente, "/Inicio/ObtenerNombreCliente", "id", "102", "gvagente_cod", "7", "filtro_agentes", "A")));
            Assert.Equal("\"\"", Texto(Enviar(v_cliente, "/Inicio/ObtenerNombreCliente", "id", "101", "gvagente_cod", "7", "filtro_agentes", "A")));
            Assert.Equal("\"Suministros Sur\"", Texto(Enviar(v_cliente, "/Inicio/ObtenerNombreCliente", "id", "101", "gvagente_cod", "7", "filtro_agentes", "T")));
        }

        [Fact]
        public void ObtenerNombreRsocial_SoloSiEsVisible()
        {
            var v_cliente = Iniciar();

            Assert.Equal("\"Ferretería Norte SL\"", Texto(Enviar(v_cliente, "/Inicio/ObtenerNombreRsocial", "id", "R100", "gvagente_cod", "7", "filtro_agentes", "A")));
            // R500 is not among agent 7's company names under filter A, so the answer is an empty
            // JSON string.
            Assert.Equal("\"\"", Texto(Enviar(v_cliente, "/Inicio/ObtenerNombreRsocial", "id", "R500", "gvagente_cod", "7", "filtro_agentes", "A")));
        }

        [Fact]
        public void ObtenerDescripArt_EnElIdiomaOLaDelArticulo()
        {
            var v_cliente = Iniciar();

            // A001 has an English description. A003 falls back to its own Spanish one.
            Assert.Equal("\"Hex bolt M6\"", Texto(Enviar(v_cliente, "/Inicio/ObtenerDescripArt", "id", "A001", "idioma", "ING")));
            Assert.Equal("\"Arandela plana M6\"", Texto(Enviar(v_cliente, "/Inicio/ObtenerDescripArt", "id", "A003", "idioma", "ING")));
        }

        [Fact]
        public void DameDescripArticuloCliente_LaDelClienteOLaDelArticulo()
        {
            var v_cliente = Iniciar();

            // Client 100 has its own description for A001, while client 101 gets the article's.
            Assert.Equal("\"Tornillo cliente norte\"", Texto(Enviar(v_cliente, "/Inicio/DameDescripArticuloCliente", "p_empgrupo_cod", "01", "p_emp_cod", "001", "p_tip_vc", "V", "p_ggclipr_cod", "100", "p_gaart_cod", "A001")));
            Assert.Equal("\"Tornillo hexagonal M6\"", Texto(Enviar(v_cliente, "/Inicio/DameDescripArticuloCliente", "p_empgrupo_cod", "01", "p_emp_cod", "001", "p_tip_vc", "V", "p_ggclipr_cod", "101", "p_gaart_cod", "A001")));
        }

        [Fact]
        public void ObtenerGaunitipNDecim_DecimalesDeLaUnidad()
        {
            var v_cliente = Iniciar();

            // KG has 3 decimals, and an empty unit code gives 0 rather than an error.
            Assert.Equal("3", Texto(v_cliente.GetAsync("/Inicio/ObtenerGaunitipNDecim?pGaunitip=KG").Result));
            Assert.Equal("0", Texto(v_cliente.GetAsync("/Inicio/ObtenerGaunitipNDecim?pGaunitip=").Result));
        }

        [Fact]
        public void Filtros_SinSesionSinUsuarioOSinCliente()
        {
            var v_sinSesion = sitio.Cliente();
            Assert.Equal("/Expirado.aspx", Destino(v_sinSesion.GetAsync("/Inicio/Expirado").Result));

            var v_ajax = new HttpRequestMessage(HttpMethod.Get, "/Inicio/ObtenerGaunitipNDecim?pGaunitip=KG");
            v_ajax.Headers.Add("X-Requested-With", "XMLHttpRequest");
            Assert.Equal(HttpStatusCode.Unauthorized, v_sinSesion.SendAsync(v_ajax).Result.StatusCode);

            var v_sinCliente = sitio.Cliente();
            // A user with profile SVT and no cliente is sent to the client search, and that user's
            // AJAX calls get 402.
            Assert.Equal("/Ventas/BusquedaClientes.aspx", Destino(v_sinCliente.GetAsync("/Inicio/Expirado?usuario=SUPER&perfil=SVT&idioma=es-ES").Result));
            var v_ajaxSinCliente = new HttpRequestMessage(HttpMethod.Get, "/Inicio/ObtenerGaunitipNDecim?pGaunitip=KG");
            v_ajaxSinCliente.Headers.Add("X-Requested-With", "XMLHttpRequest");
            Assert.Equal(402, (int)v_sinCliente.SendAsync(v_ajaxSinCliente).Result.StatusCode);
        }
    }
}
