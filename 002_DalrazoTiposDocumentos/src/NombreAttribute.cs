/*
 * Attaches a name, exposed as Nombre, to a delegate type; it is allowed once per delegate and is
 * not inherited.
 */
namespace Dalrazo.TiposDocumentos {
  using System;

  [AttributeUsage(AttributeTargets.Delegate,
              Inherited = false,  AllowMultiple = false)]
  public sealed class NombreAttribute : Attribute {
    public string Nombre { get; private set; }

    public NombreAttribute(string p_nombre) {
      Nombre = p_nombre;
    }
  }
}
