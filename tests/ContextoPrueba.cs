/*
 * Gives tests a hand-filled HttpContextBase. Consulta and Formulario return the very collections
 * the fake request serves as QueryString and Form, so a test fills them and the code under test
 * reads them back through Request. The session is a dictionary that lives as long as the context.
 * Members not overridden keep the base-class behavior, which throws NotImplementedException.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace Dalrazo.Tests
{
    /// <summary>
    /// An HTTP context for the code that reads only the request's query string, form and languages
    /// and the session.
    /// </summary>
    internal class ContextoPrueba : HttpContextBase
    {
        private readonly PeticionPrueba peticion = new PeticionPrueba();
        private readonly SesionPrueba sesion = new SesionPrueba();

        public override HttpRequestBase Request { get { return peticion; } }

        public override HttpSessionStateBase Session { get { return sesion; } }

        public NameValueCollection Consulta { get { return peticion.QueryString; } }

        public NameValueCollection Formulario { get { return peticion.Form; } }

        private class PeticionPrueba : HttpRequestBase
        {
            private readonly NameValueCollection consulta = new NameValueCollection();
            private readonly NameValueCollection formulario = new NameValueCollection();

            public override NameValueCollection QueryString { get { return consulta; } }

            public override NameValueCollection Form { get { return formulario; } }

            /// <summary>
            /// A new array on every read, always holding only es-ES.
            /// </summary>
            public override string[] UserLanguages { get { return new[] { "es-ES" }; } }
        }

        private class SesionPrueba : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> valores = new Dictionary<string, object>();

            public override object this[string name]
            {
                // A missing key gives null instead of throwing.
                get { object v_valor; return valores.TryGetValue(name, out v_valor) ? v_valor : null; }
                set { valores[name] = value; }
            }

            public override void Add(string name, object value)
            {
                // Replaces an existing value rather than failing on a duplicate key.
                valores[name] = value;
            }
        }
    }
}
