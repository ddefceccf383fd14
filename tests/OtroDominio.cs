/*
 * Copies the running configuration file with some appSettings entries replaced, saves it as a
 * temporary file and starts an application domain on it. The action goes in through the domain's
 * accion data slot, and its string comes back through resultado. The domain is unloaded and the
 * temporary file deleted in finally, also when the call throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dalrazo.Tests
{
    /// <summary>
    /// Runs a static method in a new application domain whose configuration is the test's with some
    /// appSettings changed (the running domain's settings cannot be changed under Mono).
    /// </summary>
    internal static class OtroDominio
    {
        public static string Ejecutar(Func<string> p_accion, params string[] p_claveValor)
        {
            var v_documento = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            var v_ajustes = v_documento.Root.Element("appSettings");
            // Arguments come as key/value pairs. Any add element with the same key is removed
            // first, so each key appears once in the copy.
            for (int v_indice = 0; v_indice < p_claveValor.Length; v_indice += 2)
            {
                v_ajustes.Elements("add").Where(e => (string)e.Attribute("key") == p_claveValor[v_indice]).Remove();
                v_ajustes.Add(new XElement("add", new XAttribute("key", p_claveValor[v_indice]), new XAttribute("value", p_claveValor[v_indice + 1])));
            }
            var v_fichero = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            v_documento.Save(v_fichero);
            var v_dominio = AppDomain.CreateDomain("pruebas", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = v_fichero });
            try
            {
                v_dominio.SetData("accion", p_accion);
                // Llamar runs inside the new domain, calls the action stored under accion and
                // stores its string under resultado.
                v_dominio.DoCallBack(Llamar);
                return (string)v_dominio.GetData("resultado");
            }
            finally
            {
                AppDomain.Unload(v_dominio);
                File.Delete(v_fichero);
            }
        }

        private static void Llamar()
        {
            var v_dominio = AppDomain.CurrentDomain;
            v_dominio.SetData("resultado", ((Func<string>)v_dominio.GetData("accion"))());
        }
    }
}
