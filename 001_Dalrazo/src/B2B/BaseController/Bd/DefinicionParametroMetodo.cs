#region

using System;

#endregion

namespace Dalrazo.B2B.BaseController.Bd
{
    /// <summary>
    ///     Clase que describe un parametro de un metodo.
    /// </summary>
    internal class DefinicionParametroMetodo
    {
        #region Propiedades

        /// <summary>
        /// Shared empty array for methods without parameters. It avoids passing null, which
        /// Metodo.Generar cannot handle.
        /// </summary>
        public static readonly DefinicionParametroMetodo[] ParametrosVacios = new DefinicionParametroMetodo[0];

        public string Nombre { get; private set; }
        public Type Tipo { get; private set; }

        /// <summary>
        /// Becomes the In flag (1) when the parameter is defined.
        /// </summary>
        public bool DeEntrada { get; private set; }

        /// <summary>
        /// Becomes the Out flag (2). Combined with DeEntrada it gives 3.
        /// </summary>
        public bool DeSalida { get; private set; }

        #endregion

        #region Constructor de la clase

        /// <summary>
        ///     Instancia nueva del parametro, aqui se recibe la informacion del parametro y se crea el objeto.
        /// </summary>
        /// <param name="p_nombre"></param>
        /// <param name="p_tipo"></param>
        /// <param name="p_deEntrada"></param>
        /// <param name="p_deSalida"></param>
        public DefinicionParametroMetodo(string p_nombre, Type p_tipo, bool p_deEntrada, bool p_deSalida)
        {
            this.Nombre = p_nombre;
            this.Tipo = p_tipo;
            this.DeEntrada = p_deEntrada;
            this.DeSalida = p_deSalida;
        }

        #endregion
    }
}
