using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;

namespace Dalrazo.B2B.BaseController
{
    /// <summary>
    /// Excepción personalizada que se lanza en los errores de negocio
    /// </summary>
    [Serializable()]
    public class DalrazoException : Exception
    {
        /// <summary>
        /// Cache of resource managers, keyed by the assembly name and the resource name taken from
        /// the function name. Any read or write holds a lock on it, since Crear may run on several
        /// requests at once.
        /// </summary>
        private static readonly Dictionary<string, ResourceManager> recursos
            = new Dictionary<string, ResourceManager>();

        /// <summary>
        /// Nombre de la función que lanzó esta excepción
        /// </summary>
        public string Funcion { get; private set; }

        /// <summary>
        /// Recurso en el que se buscaron los mensajes
        /// </summary>
        public string Recurso { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DalrazoException(string p_mensaje, string p_funcion)
            : base(p_mensaje)
        {
            // Only the message and the function name are set here; Crear sets Recurso.
            Funcion = p_funcion;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DalrazoException(string p_mensaje, string p_funcion, Exception p_origen)
            : base(p_mensaje, p_origen)
        {
            Funcion = p_funcion;
        }

        /// <summary>
        /// Constructor de deserialización
        /// </summary>
        protected DalrazoException(SerializationInfo p_info, StreamingContext p_contexto)
            : base(p_info, p_contexto)
        {
            Funcion = p_info.GetString("Funcion");
            Recurso = p_info.GetString("Recurso");
        }

        /// <summary>
        /// Serializa también la función y el recurso
        /// </summary>
        public override void GetObjectData(SerializationInfo p_info, StreamingContext p_contexto)
        {
            base.GetObjectData(p_info, p_contexto);
            p_info.AddValue("Funcion", Funcion);
            p_info.AddValue("Recurso", Recurso);
        }

        /// <summary>
        /// Crea una nueva excepción pudiendo scar el texto de un fichero de propiedades
        /// </summary>
        public static DalrazoException Crear(string p_mensaje, string p_funcion, Assembly p_ensamblado)
        {
            string recurso;
            string mensaje;
            // A message in the form "#key:fallback" is split into a resource key and a fallback
            // text. Any other message passes through unchanged, with no key.
            Interpretar(p_mensaje, out recurso, out mensaje);
            // With no key or no assembly, the fallback text is used as is; for "#key" with no
            // colon that fallback is empty.
            if (string.IsNullOrEmpty(recurso) || p_ensamblado == null)
            {
                return new DalrazoException(mensaje, p_funcion);
            }
            // The manifest resource is looked up as "<assembly simple name>.<prefix of p_funcion>",
            // which is also the cache key. For example, assembly "App" and function
            // "Pedidos.Guardar" give "App.Pedidos".
            var nombreRecurso = p_ensamblado.GetName().Name + "." + ObtenerNombreRecurso(p_funcion);
            ResourceManager manejador;
            lock (recursos)
            {
                if (!recursos.TryGetValue(nombreRecurso, out manejador))
                {
                    manejador = new ResourceManager(nombreRecurso, p_ensamblado);
                    recursos.Add(nombreRecurso, manejador);
                }
            }
            try
            {
                // GetString uses the current UI culture and returns null for an unknown key, which
                // leaves the fallback message in place.
                var nuevoMensaje = manejador.GetString(recurso);
                if (!string.IsNullOrEmpty(nuevoMensaje))
                {
                    mensaje = nuevoMensaje;
                }
            }
            catch (MissingManifestResourceException)
            {
            }
            return new DalrazoException(mensaje, p_funcion) { Recurso = nombreRecurso };
        }

        private static string ObtenerNombreRecurso(string p_funcion)
        {
            string resultado;
            // Throws NullReferenceException when p_funcion is null, but only on the resource path.
            if (p_funcion.Contains("."))
            {
                // Keeps the text before the first dot. For example, "A.B.C" gives "A".
                resultado = p_funcion.Substring(0, p_funcion.IndexOf('.'));
            }
            else
            {
                resultado = p_funcion;
            }
            return resultado;
        }

        private static void Interpretar(string p_mensajeRecibido, out string p_recurso, out string p_mensaje)
        {
            // A null or empty message yields no key, and the message returns unchanged, null
            // included.
            if (string.IsNullOrEmpty(p_mensajeRecibido))
            {
                p_recurso = null;
                p_mensaje = p_mensajeRecibido;
                return;
            }
            if (p_mensajeRecibido.StartsWith("#"))
            {
                var indicePuntos = p_mensajeRecibido.IndexOf(':');
                if (indicePuntos == -1)
                {
                    // "#key" with no colon: everything after '#' is the key, and the fallback
                    // message is empty.
                    p_recurso = p_mensajeRecibido.Substring(1);
                    p_mensaje = "";
                }
                else
                {
                    // "#key:text" gives the key between '#' and the first colon, and the text
                    // after that colon. For example, "#E1:Fallo" gives key "E1" and message
                    // "Fallo".
                    p_recurso = p_mensajeRecibido.Substring(1, indicePuntos - 1);
                    p_mensaje = p_mensajeRecibido.Substring(indicePuntos + 1);
                }
            }
            else
            {
                p_recurso = null;
                p_mensaje = p_mensajeRecibido;
            }
        }
    }
}
