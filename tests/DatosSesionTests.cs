/*
 * Drives DatosSesion through a ContextoPrueba whose query string carries the profile, agent,
 * customer, user and language. Every test runs ConfigurarVariablesSesion on that context before
 * building a DatosSesion on it. The session entries and the returned values are then compared with
 * the demo database, reached through FuncionTests.Conectar.
 */
using BCb2b;
using Xunit;

namespace Dalrazo.Tests
{
    /// <summary>
    /// The session set-up of the request filter and the values the controller puts in the ViewBag
    /// after an action, with the demo data.
    /// </summary>
    public class DatosSesionTests
    {
        /// <summary>
        /// Puts the five query keys on a fresh fake request, with null arguments passed through as
        /// they are. It then runs ConfigurarVariablesSesion, so the context it returns already
        /// holds the session.
        /// </summary>
        private static ContextoPrueba Configurar(string p_perfil, string p_agente, string p_cliente, string p_usuario, string p_idioma = "es-ES")
        {
            var v_contexto = new ContextoPrueba();
            v_contexto.Consulta.Add("perfil", p_perfil);
            v_contexto.Consulta.Add("agente", p_agente);
            v_contexto.Consulta.Add("cliente", p_cliente);
            v_contexto.Consulta.Add("usuario", p_usuario);
            v_contexto.Consulta.Add("idioma", p_idioma);
            DatosSesion.ConfigurarVariablesSesion(v_contexto);
            return v_contexto;
        }

        [Fact]
        public void ConfigurarVariablesSesion_DesdeLaConsulta()
        {
            // The agent and customer codes are resolved to their rows, so the session holds the
            // objects rather than the codes, and the culture en-GB maps to the internal code ING.
            var v_sesion = Configurar("AG", "7", "100", "AGENTE7", "en-GB").Session;

            Assert.Equal("AG", v_sesion["perfil_usuario"]);
            Assert.Equal("AG", v_sesion["tipo_usuario"]);
            Assert.Equal("Agente Siete", ((gvagente)v_sesion["agente"]).prop_NOMBRE);
            Assert.Equal("Ferretería Norte", ((ggclipr)v_sesion["cliente"]).prop_NOMBRE);
            Assert.Equal("en-GB", v_sesion["idioma"]);
            Assert.Equal("ING", v_sesion["idioma_dalrazo"]);
            Assert.Equal("AGENTE7", ((CUsrnom)v_sesion["usuario"]).PROP_COD);

            // With every value null but the profile, the language falls back to es-ES and CAS, and
            // the usuario entry stays null.
            var v_sinIdioma = Configurar("CL", null, null, null, null).Session;
            Assert.Equal("es-ES", v_sinIdioma["idioma"]);
            Assert.Equal("CAS", v_sinIdioma["idioma_dalrazo"]);
            Assert.Null(v_sinIdioma["usuario"]);
        }

        /// <summary>
        /// Each row gives the query profile, agent, customer and user, then the expected name, the
        /// profile left in the session and the ver_clientes flag. AG and DIS report their agent's
        /// name with flag A, and CL reports its customer's name with no flag. SVT reports the user
        /// code with flag T, and it keeps its profile only for user SUPER, turning into ING for any
        /// other user.
        /// </summary>
        [Theory]
        [InlineData("CL", null, "100", "JPEREZ", "Ferretería Norte", "CL", null)]
        [InlineData("AG", "7", "100", "AGENTE7", "Agente Siete", "AG", "A")]
        [InlineData("DIS", "9", "100", "JPEREZ", "Distribuidor Nueve", "DIS", "A")]
        [InlineData("SVT", "7", "100", "SUPER", "SUPER", "SVT", "T")]
        [InlineData("SVT", "7", "100", "JPEREZ", "JPEREZ", "ING", "T")]
        public void ObtenerUsuarioLogueado_SegunElPerfil(string p_perfil, string p_agente, string p_cliente, string p_usuario, string p_nombre, string p_perfilBd, string p_verClientes)
        {
            var v_contexto = Configurar(p_perfil, p_agente, p_cliente, p_usuario);

            using (var v_datos = new DatosSesion(v_contexto))
            {
                Assert.Equal(p_nombre, v_datos.ObtenerUsuarioLogueado(FuncionTests.Conectar()));
            }
            // For the last row Configurar stored SVT but the session ends with ING, so these
            // values are checked after ObtenerUsuarioLogueado has run.
            Assert.Equal(p_perfilBd, v_contexto.Session["perfil_usuario"]);
            Assert.Equal(p_perfilBd, v_contexto.Session["tipo_usuario"]);
            Assert.Equal(p_verClientes, v_contexto.Session["ver_clientes"]);
        }

        [Fact]
        public void ValoresDelViewBag_ClienteTipoAlmacenYMenu()
        {
            var v_conexion = FuncionTests.Conectar();

            using (var v_cliente = new DatosSesion(Configurar("CL", null, "100", "JPEREZ")))
            {
                Assert.Equal("Ferretería Norte", v_cliente.ObtenerClienteSeleccionado());
                // The B2B customer type comes back as a string: 2 for customer 100 here, 1 for
                // customer 101 below.
                Assert.Equal("2", v_cliente.ObtenerTipoClienteB2B());
                Assert.Equal("ALM01", v_cliente.DameAlmacenDefecto(v_conexion));
                // The same menu entry is hidden for this CL session but shown for the AG session
                // below, and an empty option name is not shown.
                Assert.False(v_cliente.VisualizaMenu(v_conexion, "B2B", "VENTAS", "GAMOVI_ALMDEF"));
            }
            using (var v_agente = new DatosSesion(Configurar("AG", "7", "101", "AGENTE7")))
            {
                Assert.Equal("1", v_agente.ObtenerTipoClienteB2B());
                Assert.True(v_agente.VisualizaMenu(v_conexion, "B2B", "VENTAS", "GAMOVI_ALMDEF"));
                Assert.False(v_agente.VisualizaMenu(v_conexion, "B2B", "VENTAS", ""));
            }
            using (var v_sinCliente = new DatosSesion(Configurar("SVT", null, null, "SUPER")))
            {
                // With no customer in the query, the selected customer is the empty string, not
                // null.
                Assert.Equal("", v_sinCliente.ObtenerClienteSeleccionado());
            }
        }
    }
}
