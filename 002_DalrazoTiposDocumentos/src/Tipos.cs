/*
 * Attributes named after database column types mark parameters and return values. The sized ones
 * derive from SizeAttribute and fix default limits, while DATEAttribute and BOOLEANAttribute carry
 * no data.
 */
namespace Dalrazo.TiposDocumentos {
  using System;

  [AttributeUsage(AttributeTargets.Parameter |
                  AttributeTargets.ReturnValue,
                  Inherited = false,  AllowMultiple = false)]
  public sealed class VARCHAR2Attribute : SizeAttribute {
    /// <summary>
    /// With no length given, StringLength defaults to 32768.
    /// </summary>
    public VARCHAR2Attribute()
      : base(32768) {
    }

    public VARCHAR2Attribute(int p_longitud)
      : base(p_longitud) {
    }
  }

  [AttributeUsage(AttributeTargets.Parameter |
                  AttributeTargets.ReturnValue,
                  Inherited = false,  AllowMultiple = false)]
  public sealed class ROWIDAttribute : SizeAttribute {
    /// <summary>
    /// The length is fixed at 18, and no constructor lets it be changed.
    /// </summary>
    public ROWIDAttribute()
      : base(18) {
    }
  }

  [AttributeUsage(AttributeTargets.Parameter |
                  AttributeTargets.ReturnValue,
                  Inherited = false,  AllowMultiple = false)]
  public sealed class NUMBERAttribute : SizeAttribute {
    /// <summary>
    /// The default is precision 38 and scale 0; NUMBERAttribute(10) gives precision 10 and scale 0,
    /// and NUMBERAttribute(10, 2) gives precision 10 and scale 2.
    /// </summary>
    public NUMBERAttribute()
      : base(38, 0) {
    }

    public NUMBERAttribute(byte p_precision)
      : base(p_precision, 0) {
    }

    public NUMBERAttribute(byte p_precision, byte p_escala)
      : base(p_precision, p_escala) {
    }
  }

  [AttributeUsage(AttributeTargets.Parameter |
                  AttributeTargets.ReturnValue,
                  Inherited = false,  AllowMultiple = false)]
  public sealed class DATEAttribute : Attribute {
    public DATEAttribute() {
    }
  }

  [AttributeUsage(AttributeTargets.Parameter |
                  AttributeTargets.ReturnValue,
                  Inherited = false,  AllowMultiple = false)]
  public sealed class BOOLEANAttribute : Attribute {
    public BOOLEANAttribute() {
    }
  }
}
