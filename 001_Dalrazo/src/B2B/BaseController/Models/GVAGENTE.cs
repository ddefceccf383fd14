/*
 * Holds one GVAGENTE record, returned by both getAgente overloads of IGVAGENTERepository.
 * Data-annotation attributes mark the required fields and the string length limits, and the class
 * has no behaviour of its own.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalrazo.B2B.BaseController.Models
{
    public class GVAGENTE
    {
        [Required]
        [StringLength(4)]
        public string EMPGRUPO_COD { get; set; }
        /// <summary>
        /// Nullable so [Required] can catch a missing value; any non-null integer passes.
        /// </summary>
        [Required]
        public int? COD { get; set; }
        [StringLength(40)]
        public string NOMBRE { get; set; }
        [StringLength(4)]
        public string EMPGRUPO_OPC { get; set; }
        [StringLength(1)]
        public string TIP_VC_OPC { get; set; }
        public int? GGCLIPR_PROV { get; set; }
        [Required]
        [StringLength(1)]
        public string LIQCON_FC { get; set; }
        public int? AGENTE_JEFE { get; set; }
        /// <summary>
        /// No range attribute, so null or any double, negatives included, validates.
        /// </summary>
        public double? PJ_REPJEFE { get; set; }
        [StringLength(40)]
        public string COMENTARIOS { get; set; }
        [StringLength(1)]
        public string TIP_VCAP { get; set; }
        [StringLength(4)]
        public string GGESTADO_COD { get; set; }
        [StringLength(30)]
        public string USRNOM_COD { get; set; }
        [StringLength(10)]
        public string GGCLATIP_COD { get; set; }
        [StringLength(10)]
        public string GGCLASIF_COD { get; set; }
        /// <summary>
        /// Non-nullable double without attributes: unset it reads 0, so a missing amount looks like
        /// zero and always validates.
        /// </summary>
        public double I_LIQFIJA { get; set; }
    }
}
