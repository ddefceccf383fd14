namespace BCb2b
{
    /// <summary>
    /// Línea de una oferta sin guardar, en la sesión.
    /// </summary>
    public class COferta_linOff
    {
    }

    /// <summary>
    /// Línea de un pedido sin guardar, en la sesión.
    /// </summary>
    public class CLineaPedidoOff
    {
    }
}
