/*
 * Checks how DalrazoException.Crear picks its message. A "#code:text" message is looked up as a
 * resource of the given assembly for that code and function, and the text after the colon is used
 * when no resource matches. A message without that form is kept as it is, and the function name is
 * kept in Funcion.
 */
using Dalrazo.B2B.BaseController;
using Xunit;

namespace Dalrazo.Tests
{
    public class DalrazoExceptionTests
    {
        [Fact]
        public void Crear_TomaElTextoDelRecursoOElAlternativo()
        {
            var v_ensamblado = typeof(DalrazoExceptionTests).Assembly;

            Assert.Equal("Texto del recurso", DalrazoException.Crear("#E1:Fallo", "Errores.Guardar", v_ensamblado).Message);
            Assert.Equal("Fallo", DalrazoException.Crear("#E2:Fallo", "Errores.Guardar", v_ensamblado).Message);
            // The same code under a function of another prefix finds no resource either, so the
            // text after the colon is used.
            Assert.Equal("Fallo", DalrazoException.Crear("#E1:Fallo", "Otros.Guardar", v_ensamblado).Message);
            Assert.Equal("Mensaje llano", DalrazoException.Crear("Mensaje llano", "Errores.Guardar", v_ensamblado).Message);
            Assert.Equal("Errores.Guardar", DalrazoException.Crear("Mensaje llano", "Errores.Guardar", v_ensamblado).Funcion);
        }
    }
}
