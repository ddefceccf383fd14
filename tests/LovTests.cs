/*
 * Checks the LOV lists. A definition built with Lov<Cliente>.Columna and Id is applied to an
 * in-memory customer list through LovView and CriteriosLov. The resulting Lov is taken out of the
 * LovViewResult by reflection. The tests cover paging, the dialog view, search matching and the
 * binder that reads the criteria from a form.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using Dalrazo.Web.Lov;
using Xunit;

namespace Dalrazo.Tests
{
    public class LovTests
    {
        public class Cliente
        {
            public string Cod { get; set; }
            public string Nombre { get; set; }
        }

        /// <summary>
        /// Customers 1 to n with the code i and the name "Cliente i", so 19 gives codes 1 to 19.
        /// </summary>
        private static List<Cliente> Clientes(int p_numero)
        {
            return Enumerable.Range(1, p_numero).Select(i => new Cliente { Cod = i.ToString(), Nombre = "Cliente " + i }).ToList();
        }

        private static IdFilaLov<Cliente> Definicion()
        {
            return Lov<Cliente>.Columna(c => c.Selector(m => m.Cod).Titulo("Código"))
                .Columna(c => c.Selector(m => m.Nombre).Titulo("Nombre"))
                .Id(m => new { m.Cod, m.Nombre });
        }

        /// <summary>
        /// The Lov itself enumerates its rows as Fila&lt;T&gt;.
        /// </summary>
        internal static IEnumerable<Fila<T>> Filas<T>(Lov<T> p_lov)
        {
            return p_lov;
        }

        /// <summary>
        /// The Lov sits in the result's private lov field, so this reflection depends on that field
        /// name.
        /// </summary>
        internal static Lov<T> Contenido<T>(LovViewResult<T> p_resultado)
        {
            return (Lov<T>)typeof(LovViewResult<T>).GetField("lov", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p_resultado);
        }

        [Fact]
        public void Pagina_OchoFilasPorPaginaYFilaResaltadaLimitada()
        {
            // Page 2 with highlighted row 12 over 19 customers. At 8 rows per page there are 3
            // pages (8, 8, 3), page 2 holds codes 9 to 16, and row 12 is limited to 8, the page's
            // last row.
            var v_lov = Contenido(Definicion().LovView(new CriteriosLov(Opcion.ObtenerPagina, "", 2, 12), Clientes(19)));

            Assert.Equal("=Pagina", v_lov.Vista);
            Assert.Equal(3, v_lov.PaginasTotales);
            Assert.Equal(2, v_lov.PaginaActual);
            Assert.Equal(8, v_lov.FilaResaltada);
            Assert.Equal(Enumerable.Range(9, 8).Select(i => i.ToString()), Filas(v_lov).Select(f => f.Modelo.Cod));
            Assert.Equal(new[] { "Código", "Nombre" }, v_lov.Columnas.Select(c => c.Titulo));
            // The row id is the JSON of the anonymous object given to Id, in its property order.
            Assert.Equal("{\"Cod\":\"9\",\"Nombre\":\"Cliente 9\"}", v_lov.ObtenerIdFila(Filas(v_lov).First()));
        }

        [Fact]
        public void Lov_DialogoSinFilas()
        {
            // ObtenerLov gives the dialog view and no rows, even with 5 customers.
            var v_lov = Contenido(Definicion().LovView(new CriteriosLov(Opcion.ObtenerLov, "", 1, 1), Clientes(5)));

            Assert.Equal("=Lov", v_lov.Vista);
            Assert.Empty(Filas(v_lov));
        }

        /// <summary>
        /// Search is Oracle LIKE on any column with case ignored, and an empty string or % keeps
        /// all 19 rows. "cliente 1" matches the names that start with it (1 and 10 to 19), and
        /// "CLIENTE 1_" needs exactly one more character (10 to 19). "%9" and "te%9" match 9 and
        /// 19.
        /// </summary>
        [Theory]
        [InlineData("", 19)]
        [InlineData("%", 19)]
        [InlineData("cliente 1", 11)]
        [InlineData("CLIENTE 1_", 10)]
        [InlineData("te%9", 2)]
        [InlineData("%9", 2)]
        [InlineData("zz", 0)]
        public void Busqueda_OracleLikeEnCualquierColumna(string p_busqueda, int p_esperadas)
        {
            int v_filas = 0;
            int v_paginas = 1;
            // v_paginas starts at 1 so the first request always runs. Each result then gives the
            // real page count, and the rows of every page are added up.
            for (int v_pagina = 1; v_pagina <= v_paginas; v_pagina++)
            {
                var v_lov = Contenido(Definicion().LovView(new CriteriosLov(Opcion.ObtenerPagina, p_busqueda, v_pagina, 1), Clientes(19)));
                v_paginas = v_lov.PaginasTotales;
                v_filas += Filas(v_lov).Count();
            }

            Assert.Equal(p_esperadas, v_filas);
        }

        [Fact]
        public void Binder_LeeLosCamposDelFormulario()
        {
            var v_binder = new CriteriosLovBinder();

            // Reads the fields campo-busqueda, pagina-actual, fila-resaltada and opcion, where the
            // value lov selects ObtenerLov.
            var v_criterios = (CriteriosLov)v_binder.BindModel(Contexto(new NameValueCollection { { "campo-busqueda", "ab" }, { "pagina-actual", "3" }, { "fila-resaltada", "2" }, { "opcion", "lov" } }), null);
            Assert.Equal(Opcion.ObtenerLov, v_criterios.Opcion);
            Assert.Equal("ab", v_criterios.Busqueda);
            Assert.Equal(3, v_criterios.Pagina);
            Assert.Equal(2, v_criterios.Fila);

            // An empty form gives the defaults: a page request, an empty search, page 1 and row 1.
            v_criterios = (CriteriosLov)v_binder.BindModel(Contexto(new NameValueCollection()), null);
            Assert.Equal(Opcion.ObtenerPagina, v_criterios.Opcion);
            Assert.Equal("", v_criterios.Busqueda);
            Assert.Equal(1, v_criterios.Pagina);
            Assert.Equal(1, v_criterios.Fila);
        }

        /// <summary>
        /// BindModel is given null as its binding context below, so the binder has only this
        /// HttpContext's form to read.
        /// </summary>
        private static ControllerContext Contexto(NameValueCollection p_formulario)
        {
            var v_contexto = new ContextoPrueba();
            v_contexto.Formulario.Add(p_formulario);
            return new ControllerContext { HttpContext = v_contexto };
        }
    }
}
