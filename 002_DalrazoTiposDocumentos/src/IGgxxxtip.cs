namespace Dalrazo.TiposDocumentos
{
    /// <summary>
    /// Serie de documento: código y descripción, en este orden (las filas de la consulta se leen
    /// por posición).
    /// </summary>
    public interface IGgxxxtip
    {
        string CODIGO { get; }
        string DESCRIPCION { get; }
    }
}
