/*
 * Holds one USRNOM record, returned by both getUsuario overloads of IUSRNOMRepository. Required
 * fields and maximum string lengths are declared with data-annotation attributes, which only apply
 * when validation is run.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dalrazo.B2B.BaseController.Models
{
    public class USRNOM
    {
        /// <summary>
        /// Required and at most 30 characters, so null or empty fails validation.
        /// </summary>
        [Required]
        [StringLength(30)]
        public string COD { get; set; }
        [Required]
        [StringLength(30)]
        public string PASSWORD { get; set; }
        [Required]
        [StringLength(1)]
        public string ADMIN_SN { get; set; }
        [StringLength(30)]
        public string NOMBRE { get; set; }
        [Required]
        [StringLength(4)]
        public string IDIOMAS_COD { get; set; }
        [StringLength(1)]
        public string CIER_ADM { get; set; }
        [StringLength(4)]
        public string EMPGRUPO_COD { get; set; }
        [StringLength(4)]
        public string EMP_COD { get; set; }
        [Required]
        [StringLength(1)]
        public string RECURSO_SN { get; set; }
        /// <summary>
        /// Nullable, unlike the dates in GGCLIPR, so an absent date is null rather than
        /// DateTime.MinValue; F_ULT_ACCESO_NOTICIAS behaves the same way.
        /// </summary>
        public DateTime? F_BAJA { get; set; }
        public DateTime? F_ULT_ACCESO_NOTICIAS { get; set; }
        [Required]
        [StringLength(1)]
        public string TIPO_UR { get; set; }
        [StringLength(100)]
        public string E_MAIL { get; set; }
        [StringLength(100)]
        public string USRNOM_MAIL { get; set; }
        [StringLength(30)]
        public string PASSWORD_MAIL { get; set; }
        [StringLength(40)]
        public string TELEFONO { get; set; }
        /// <summary>
        /// Optional, with a maximum of 8 characters.
        /// </summary>
        [StringLength(8)]
        public string X_PASS_B2B { get; set; }
        /// <summary>
        /// Required, with a maximum of three characters, so it must be a non-empty value of one to
        /// three characters.
        /// </summary>
        [Required]
        [StringLength(3)]
        public string TIPO_USR_DALRAZO { get; set; }
        [StringLength(400)]
        public string FIRMA_PATH { get; set; }
        [StringLength(400)]
        public string PIE_MAIL { get; set; }
    }
}
