/*
 * Each test first writes the B2B_SERIES_DOCUM value in B2B_PARAM through Modo, which opens its own
 * connection. It then asks TiposDocumentosB2B for the document series of a customer or agent in a
 * given language. The lists are shown as code=description pairs, and the Str properties join only
 * the codes. The lists start with an empty item unless that is turned off.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrazo.TiposDocumentos;
using Xunit;

namespace Dalrazo.Tests
{
    /// <summary>
    /// The document-series look-up on the demo data; each test sets the display mode parameter it needs.
    /// </summary>
    public class TiposDocumentosTests
    {
        private static void Modo(string p_valor)
        {
            using (var v_conexion = FuncionTests.Conectar())
            {
                v_conexion.Open();
                using (var v_comando = v_conexion.CreateCommand())
                {
                    // The single ? placeholder takes one unnamed parameter, and Modo(null) is used
                    // below for the no-value case.
                    v_comando.CommandText = "UPDATE B2B_PARAM SET VALOR = ? WHERE NOMBRE = 'B2B_SERIES_DOCUM'";
                    var v_parametro = v_comando.CreateParameter();
                    v_parametro.Value = p_valor;
                    v_comando.Parameters.Add(v_parametro);
                    v_comando.ExecuteNonQuery();
                }
            }
        }

        private static string Series(List<IGgxxxtip> p_series)
        {
            // Joins CODIGO=DESCRIPCION with commas, so the empty first item shows as "=".
            return string.Join(",", p_series.Select(s => s.CODIGO + "=" + s.DESCRIPCION));
        }

        [Fact]
        public void Obtener_Tipo2_DocumentosDelClienteSinAgente()
        {
            Modo("2");

            var v_tipos = new TiposDocumentosB2B().Obtener(101, null, false, "CAS");

            // Mode 2 for customer 101 with no agent gives the empty item, then OF1 and OF2. The
            // invoice list has FB before FA.
            Assert.Equal("=,OF1=Oferta serie 1,OF2=Oferta serie 2", Series(v_tipos.TiposOferta));
            Assert.Equal("OF1,OF2", v_tipos.TiposOfertaStr);
            Assert.Equal("PE1", v_tipos.TiposPedidoStr);
            Assert.Equal("AL1", v_tipos.TiposAlbaranStr);
            Assert.Equal("=,FB=Factura B,FA=Factura A", Series(v_tipos.TiposFactura));
        }

        [Fact]
        public void Obtener_Tipo2_AgentesEnlazadosYTodosLosClientes()
        {
            Modo("2");
            var v_tipos = new TiposDocumentosB2B();

            // Customer 102 gets OF3, and agent 8 gets OF4 with or without the flag. With neither
            // customer nor agent, the flag gives OF1, OF2 and OF3.
            Assert.Equal("OF3", v_tipos.Obtener(102, null, false, "CAS").TiposOfertaStr);
            Assert.Equal("OF4", v_tipos.Obtener(null, 8, true, "CAS").TiposOfertaStr);
            Assert.Equal("OF4", v_tipos.Obtener(null, 8, false, "CAS").TiposOfertaStr);
            Assert.Equal("OF1,OF2,OF3", v_tipos.Obtener(null, null, true, "CAS").TiposOfertaStr);
        }

        [Fact]
        public void Obtener_Tipo1_CodigosDelParametroTraducidosConRespaldo()
        {
            Modo("1");

            // In mode 1 each description uses the ING text where one exists and otherwise the
            // Spanish one, as for OF2.
            var v_tipos = new TiposDocumentosB2B().Obtener(102, null, false, "ING");

            Assert.Equal("=,OF1=Offer series 1,OF2=Oferta serie 2,OF3=Offer series 3", Series(v_tipos.TiposOferta));
            Assert.Equal("FA,FB", v_tipos.TiposFacturaStr);
        }

        [Fact]
        public void Obtener_ModoSinValorODesconocido()
        {
            // With no value the customer gets all three offer series. An unknown mode gives only
            // the empty item and an empty code string.
            Modo(null);
            Assert.Equal("OF1,OF2,OF3", new TiposDocumentosB2B().Obtener(101, null, false, "CAS").TiposOfertaStr);

            Modo("X");
            var v_tipos = new TiposDocumentosB2B().Obtener(101, null, false, "CAS");
            Assert.Equal("=", Series(v_tipos.TiposOferta));
            Assert.Equal("", v_tipos.TiposOfertaStr);
        }

        [Fact]
        public void ObtenerTipos_IncluirExcluirYItemVacio()
        {
            Modo("2");
            var v_tipos = new TiposDocumentosB2B();

            // The last two arguments include OF2 and OF1 and exclude OF1, which leaves OF2.
            Assert.Equal("=,OF2=Oferta serie 2", Series(v_tipos.ObtenerTiposOferta(101, null, false, "CAS", "OF2,OF1", "OF1")));
            // Passing false as the last argument drops the leading empty item, and the code string
            // stays the same.
            var v_sinVacio = v_tipos.Obtener(101, null, false, "CAS", "", "", false);
            Assert.Equal("OF1=Oferta serie 1,OF2=Oferta serie 2", Series(v_sinVacio.TiposOferta));
            Assert.Equal("OF1,OF2", v_sinVacio.TiposOfertaStr);
        }

        [Fact]
        public void Obtener_SinClienteNiAgente_Vacio()
        {
            // With no customer or agent and the flag off, the lists are null but the code strings
            // are empty.
            var v_tipos = new TiposDocumentosB2B().Obtener(null, null, false, "CAS");

            Assert.Null(v_tipos.TiposOferta);
            Assert.Equal("", v_tipos.TiposOfertaStr);
        }
    }
}
