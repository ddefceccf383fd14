/*
 * Reads single rows through the customer, agent and user repositories and lists the languages,
 * checking the copied fields against the demo database. Numbers, dates and nulls are all checked.
 * Each repository also has an overload that takes the code from the request's query string, and
 * Peticion builds that request. A missing or non-numeric code gives an object whose COD is null
 * instead of an exception.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Dalrazo.B2B.BaseController.Models;
using Dalrazo.B2B.BaseController.Repository;
using Xunit;

namespace Dalrazo.Tests
{
    public class RepositorioTests
    {
        [Fact]
        public void GetCliente_CopiaLaFilaConNumerosFechasYNulos()
        {
            var v_repositorio = new GGCLIPRRepository(FuncionTests.Conectar());

            // Customer 100 has every checked field filled.
            var v_cliente = v_repositorio.getCliente("01", "V", 100);
            Assert.Equal(100, v_cliente.COD);
            Assert.Equal("Ferretería Norte", v_cliente.NOMBRE);
            Assert.Equal(15000.50m, v_cliente.RIESGOCON);
            Assert.Equal(new DateTime(2020, 3, 1), v_cliente.F_ALTA);
            Assert.Equal(7, v_cliente.GVAGENTE_COD);

            // Customer 101 has nulls in these columns, and they come back as null rather than
            // default values.
            var v_sinDatos = v_repositorio.getCliente("01", "V", 101);
            Assert.Null(v_sinDatos.RIESGOCON);
            Assert.Null(v_sinDatos.GVAGENTE_COD);
            Assert.Null(v_sinDatos.TIPFACTALB);

            // A null code, a non-numeric query value and a missing query key each give an object
            // with COD null.
            Assert.Null(v_repositorio.getCliente("01", "V", null).COD);
            Assert.Equal(100, v_repositorio.getCliente(Peticion("cliente", "100"), "01", "V").COD);
            Assert.Null(v_repositorio.getCliente(Peticion("cliente", "X"), "01", "V").COD);
            Assert.Null(v_repositorio.getCliente(Peticion(), "01", "V").COD);
        }

        /// <summary>
        /// Adds the arguments to the query string as key/value pairs.
        /// </summary>
        private static ActionExecutedContext Peticion(params string[] p_claveValor)
        {
            var v_contexto = new ContextoPrueba();
            for (int v_indice = 0; v_indice < p_claveValor.Length; v_indice += 2)
            {
                v_contexto.Consulta.Add(p_claveValor[v_indice], p_claveValor[v_indice + 1]);
            }
            return new ActionExecutedContext { HttpContext = v_contexto };
        }

        [Fact]
        public void GetAgente_CopiaLaFila()
        {
            var v_agente = new GVAGENTERepository(FuncionTests.Conectar()).getAgente("01", 8);

            Assert.Equal(8, v_agente.COD);
            Assert.Equal("Agente Ocho", v_agente.NOMBRE);
            Assert.Equal(500, v_agente.GGCLIPR_PROV);
            // The percentage and the fixed amount come back as their plain numbers, 2.5 and 100.
            Assert.Equal(2.5, v_agente.PJ_REPJEFE);
            Assert.Equal(100, v_agente.I_LIQFIJA);
            Assert.Null(new GVAGENTERepository(FuncionTests.Conectar()).getAgente(Peticion("agente", "X"), "01").COD);
            Assert.Null(new GVAGENTERepository(FuncionTests.Conectar()).getAgente(Peticion(), "01").COD);
        }

        [Fact]
        public void GetUsuario_CopiaLaFila()
        {
            var v_usuario = new USRNOMRepository(FuncionTests.Conectar()).getUsuario("01", "001", "JPEREZ");

            Assert.Equal("JPEREZ", v_usuario.COD);
            Assert.Equal("Juan Pérez", v_usuario.NOMBRE);
            Assert.Equal("jperez@dalrazo.example", v_usuario.E_MAIL);
            // An empty user code gives an object with COD null, as does a request without the
            // usuario key.
            Assert.Null(new USRNOMRepository(FuncionTests.Conectar()).getUsuario("01", "001", "").COD);
            Assert.Null(new USRNOMRepository(FuncionTests.Conectar()).getUsuario(Peticion(), "01", "001").COD);
        }

        [Fact]
        public void ObtenerIdiomas_UnoPorCodigoConCulturaYNombreTraducido()
        {
            var v_idiomas = new IdiomaRepository().ObtenerIdiomas();

            // One entry per language code, each with its culture and its name in that language.
            Assert.Equal(new[] { "CAS|es-ES|Castellano", "ING|en-GB|English" }, v_idiomas.Select(i => i.Codigo + "|" + i.Culture + "|" + i.Descripcion));
        }
    }
}
