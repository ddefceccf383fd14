using System.Linq;

namespace BCb2b
{
    /// <summary>
    /// Perfiles de usuario B2B.
    /// </summary>
    public class CUsuarios
    {
        private static readonly string[] perfiles = { "CLIENTE", "AGENTE", "DISTRIBUIDOR", "INGENIERO", "INDOOR", "SUPERVENTAS", "SUPERCOMPRAS" };

        /// <summary>
        /// El primer perfil conocido de la lista separada por comas que da DAME_PERFILES; "" si no hay.
        /// </summary>
        public string DamePerfilUsuario(string p_perfiles)
        {
            return (p_perfiles ?? "").Split(',').Select(p => p.Trim().ToUpperInvariant()).FirstOrDefault(p => perfiles.Contains(p)) ?? "";
        }
    }
}
