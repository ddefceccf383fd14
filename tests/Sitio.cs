/*
 * Starts the site by running web/run.sh servir with its port variables set, and stops it with
 * run.sh stop on Dispose. ColeccionSitio has xUnit share one instance across the tests of the
 * Sitio collection. The constructor climbs from the test binaries' folder until it finds
 * web/run.sh. Cliente gives each caller an HttpClient with its own cookies and no automatic
 * redirects, so a test can check a redirect response itself.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Dalrazo.Tests
{
    /// <summary>
    /// The started site (web/run.sh servir: nginx and fastcgi-mono-server4 on 127.0.0.1), on ports of
    /// its own, for the tests that go through the controller as MVC runs it.
    /// </summary>
    public sealed class Sitio : IDisposable
    {
        /// <summary>
        /// Cliente builds its base address from this value, and Ejecutar passes the same value to
        /// run.sh as DALRAZO_PUERTO, so the two agree.
        /// </summary>
        private const string Puerto = "8181";
        private readonly string script;

        public Sitio()
        {
            var v_carpeta = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(v_carpeta.FullName, "web", "run.sh")))
            {
                v_carpeta = v_carpeta.Parent;
            }
            script = Path.Combine(v_carpeta.FullName, "web", "run.sh");
            Ejecutar("servir");
        }

        public string Carpeta
        {
            get { return Path.GetDirectoryName(script); }
        }

        public void Reiniciar()
        {
            Ejecutar("servir");
        }

        public HttpClient Cliente()
        {
            var v_manejador = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false };
            return new HttpClient(v_manejador) { BaseAddress = new Uri("http://127.0.0.1:" + Puerto) };
        }

        public void Dispose()
        {
            Ejecutar("stop");
        }

        private void Ejecutar(string p_orden)
        {
            // The script path is quoted so a folder with spaces still works.
            var v_inicio = new ProcessStartInfo("bash", "\"" + script + "\" " + p_orden) { UseShellExecute = false };
            v_inicio.EnvironmentVariables["DALRAZO_PUERTO"] = Puerto;
            v_inicio.EnvironmentVariables["DALRAZO_PUERTO_FCGI"] = "9191";
            using (var v_proceso = Process.Start(v_inicio))
            {
                v_proceso.WaitForExit();
                // A non-zero exit code becomes an InvalidOperationException, so a failed servir
                // fails the fixture's construction.
                if (v_proceso.ExitCode != 0)
                {
                    throw new InvalidOperationException("web/run.sh " + p_orden + " terminó con " + v_proceso.ExitCode);
                }
            }
        }
    }

    [CollectionDefinition("Sitio")]
    public class ColeccionSitio : ICollectionFixture<Sitio>
    {
    }
}
