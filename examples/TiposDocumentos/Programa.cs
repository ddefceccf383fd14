// Example: the document-series look-up of the 002 part (TiposDocumentosB2B.Obtener), a library call
// that nothing else in the program makes. Arguments: client code (101 by default) and agent code
// (none by default); settings in App.config.
using System;
using System.Collections.Generic;
using Dalrazo.TiposDocumentos;

static class Programa
{
    static void Main(string[] p_argumentos)
    {
        int? v_cliente = p_argumentos.Length > 0 ? int.Parse(p_argumentos[0]) : 101;
        int? v_agente = p_argumentos.Length > 1 ? int.Parse(p_argumentos[1]) : (int?)null;

        var v_tipos = new TiposDocumentosB2B().Obtener(v_cliente, v_agente, false, "CAS");

        Imprimir("Ofertas", v_tipos.TiposOferta, v_tipos.TiposOfertaStr);
        Imprimir("Pedidos", v_tipos.TiposPedido, v_tipos.TiposPedidoStr);
        Imprimir("Albaranes", v_tipos.TiposAlbaran, v_tipos.TiposAlbaranStr);
        Imprimir("Facturas", v_tipos.TiposFactura, v_tipos.TiposFacturaStr);
    }

    static void Imprimir(string p_titulo, List<IGgxxxtip> p_series, string p_codigos)
    {
        Console.WriteLine("{0}: \"{1}\"", p_titulo, p_codigos);
        foreach (var v_serie in p_series ?? new List<IGgxxxtip>())
        {
            Console.WriteLine("  [{0}] {1}", v_serie.CODIGO, v_serie.DESCRIPCION);
        }
    }
}
