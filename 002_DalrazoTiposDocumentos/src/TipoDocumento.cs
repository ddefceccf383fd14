namespace Dalrazo.TiposDocumentos
{
    public enum TipoDocumento
    {
        Oferta,
        Pedido,
        Albaran,
        Factura
    }

    /// <summary>
    /// Tipo1: las series de los parámetros; Tipo2: las de los documentos. Ninguno no da series.
    /// </summary>
    public enum ModoVisualizacion
    {
        Ninguno = 0,
        Tipo1 = 1,
        Tipo2 = 2
    }
}
