/*
 * Records the declared size of a parameter or return value, either as a string length or as
 * numeric precision and scale. Each constructor sets only its own values, so the others stay zero.
 */
namespace Dalrazo.TiposDocumentos {
  using System;

  [AttributeUsage(AttributeTargets.Parameter |
                  AttributeTargets.ReturnValue,
                  Inherited = false,  AllowMultiple = false)]
  public class SizeAttribute : Attribute {
    public int StringLength       { get; private set; }
    public byte NumericPrecision  { get; private set; }
    public byte NumericScale      { get; private set; }

    public SizeAttribute(int stringLength) {
      StringLength = stringLength;
    }

    public SizeAttribute(byte numericPrecision, byte numericScale) {
      NumericPrecision = numericPrecision;
      NumericScale = numericScale;
    }
  }
}
