using System;
using System.Linq;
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

            var v_cliente = v_repositorio.getCliente("01", "V", 100);
            Assert.Equal(100, v_cliente.COD);
            Assert.Equal("Ferretería Norte", v_cliente.NOMBRE);
            Assert.Equal(15000.50m, v_cliente.RIESGOCON);
            Assert.Equal(new DateTime(2020, 3, 1), v_cliente.F_ALTA);
            Assert.Equal(7, v_cliente.GVAGENTE_COD);

            var v_sinDatos = v_repositorio.getCliente("01", "V", 101);
            Assert.Null(v_sinDatos.RIESGOCON);
            Assert.Null(v_sinDatos.GVAGENTE_COD);
            Assert.Null(v_sinDatos.TIPFACTALB);

            Assert.Null(v_repositorio.getCliente("01", "V", null).COD);
        }

        [Fact]
        public void GetAgente_CopiaLaFila()
        {
            var v_agente = new GVAGENTERepository(FuncionTests.Conectar()).getAgente("01", 8);

            Assert.Equal(8, v_agente.COD);
            Assert.Equal("Agente Ocho", v_agente.NOMBRE);
            Assert.Equal(500, v_agente.GGCLIPR_PROV);
            Assert.Equal(2.5, v_agente.PJ_REPJEFE);
            Assert.Equal(100, v_agente.I_LIQFIJA);
        }

        [Fact]
        public void GetUsuario_CopiaLaFila()
        {
            var v_usuario = new USRNOMRepository(FuncionTests.Conectar()).getUsuario("01", "001", "JPEREZ");

            Assert.Equal("JPEREZ", v_usuario.COD);
            Assert.Equal("Juan Pérez", v_usuario.NOMBRE);
            Assert.Equal("jperez@dalrazo.example", v_usuario.E_MAIL);
            Assert.Null(new USRNOMRepository(FuncionTests.Conectar()).getUsuario("01", "001", "").COD);
        }

        [Fact]
        public void ObtenerIdiomas_UnoPorCodigoConCulturaYNombreTraducido()
        {
            var v_idiomas = new IdiomaRepository().ObtenerIdiomas();

            Assert.Equal(new[] { "CAS|es-ES|Castellano", "ING|en-GB|English" }, v_idiomas.Select(i => i.Codigo + "|" + i.Culture + "|" + i.Descripcion));
        }
    }
}
