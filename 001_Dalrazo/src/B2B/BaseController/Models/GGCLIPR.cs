/*
 * Holds one GGCLIPR record as a flat set of properties, and both getCliente overloads of
 * IGGCLIPRRepository return it. The class has no behaviour. Its data-annotation attributes state
 * which fields must be present and how long each string may be. They only take effect when
 * something runs DataAnnotations validation over the object, so assigning properties directly
 * checks nothing.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dalrazo.B2B.BaseController.Models
{
    public class GGCLIPR
    {
        /// <summary>
        /// [Required] rejects null and, by default, empty strings. [StringLength(4)] caps the
        /// length at 4 characters but lets null through. Together they demand a non-empty value of
        /// at most four characters; the same pairing applies to every other Required string here.
        /// </summary>
        [Required]
        [StringLength(4)]
        public string EMPGRUPO_COD { get; set; }
        [Required]
        [StringLength(1)]
        public string TIP_VC { get; set; }
        /// <summary>
        /// Declared nullable so that a missing value stays null and [Required] can report it. A
        /// plain int would default to 0 and always pass.
        /// </summary>
        [Required]
        public int? COD { get; set; }
        /// <summary>
        /// Only a maximum length is set, so null or an empty name passes validation.
        /// </summary>
        [StringLength(40)]
        public string NOMBRE { get; set; }
        [Required]
        [StringLength(20)]
        public string RSOCIAL_COD { get; set; }
        [StringLength(20)]
        public string RSOCIAL_OPC { get; set; }
        [StringLength(6)]
        public string RSOCDIR_FAC { get; set; }
        [StringLength(20)]
        public string RSOCIAL_CONDI { get; set; }
        [StringLength(4)]
        public string RSOCCONDI_DEF { get; set; }
        [StringLength(4)]
        public string RSOCVACNOM_COD { get; set; }
        [StringLength(4)]
        public string RSOCDOMIC_COD { get; set; }
        [StringLength(6)]
        public string RSOCDIR_ENV { get; set; }
        [StringLength(6)]
        public string RSOCDIR_PAG { get; set; }
        [StringLength(40)]
        public string WEB { get; set; }
        /// <summary>
        /// No attributes apply here: null, zero and negative values all pass validation.
        /// </summary>
        public decimal? RIESGOCON { get; set; }
        /// <summary>
        /// The limit of 1 plus [Required] means exactly one non-empty character; DETALIVA_SN,
        /// CALIDAD_SN and the other one-character required fields follow the same rule.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string PORTES_PD { get; set; }
        [Required]
        [StringLength(1)]
        public string ALBVAL_SN { get; set; }
        [Required]
        [StringLength(1)]
        public string DETALIVA_SN { get; set; }
        /// <summary>
        /// Nullable and required: only null fails, and any integer, including 0 or a negative,
        /// passes.
        /// </summary>
        [Required]
        public int? TIPFACTALB { get; set; }
        [Required]
        public int? GVFACNIVEL_COD { get; set; }
        [StringLength(20)]
        public string AUTDOC_OPC { get; set; }
        /// <summary>
        /// Optional counts with no range attribute, so null and any integer are accepted.
        /// </summary>
        public int? N_COPFACTU { get; set; }
        public int? N_COPFACCLI { get; set; }
        [Required]
        [StringLength(1)]
        public string CALIDAD_SN { get; set; }
        /// <summary>
        /// Non-nullable DateTime: when unset it holds DateTime.MinValue rather than null, so an
        /// absent date cannot be told apart from that value. F_BAJA and F_ULT_OPE behave the same
        /// way.
        /// </summary>
        public DateTime F_ALTA { get; set; }
        public DateTime F_BAJA { get; set; }
        [StringLength(15)]
        public string NCODPROVE { get; set; }
        [StringLength(2)]
        public string CALIFICACION { get; set; }
        public DateTime F_ULT_OPE { get; set; }
        [StringLength(4)]
        public string GGMENVIO_COD { get; set; }
        [StringLength(10)]
        public string GGVEHICULO_COD { get; set; }
        [StringLength(4)]
        public string EMPGRUPO_OPC { get; set; }
        [Required]
        [StringLength(4)]
        public string MONEDAS_COD { get; set; }
        [Required]
        [StringLength(4)]
        public string GGESTADO_COD { get; set; }
        [StringLength(1)]
        public string CENTRAL_TIP_VC { get; set; }
        public int? CENTRAL_COD { get; set; }
        [StringLength(4)]
        public string EMP_MASTER { get; set; }
        [Required]
        [StringLength(4)]
        public string GATARIFTIP_DEF { get; set; }
        [StringLength(4)]
        public string IDIOMAS_COD { get; set; }
        public int? GVAGENTE_COD { get; set; }
        [StringLength(30)]
        public string USRNOM_MOD_RGO { get; set; }
        /// <summary>
        /// Required int?, so validation fails only when it is left null.
        /// </summary>
        [Required]
        public int? GGCLIPR_FAC { get; set; }
        [StringLength(4)]
        public string GAUNITIP_PR { get; set; }
        [StringLength(6)]
        public string FACTUTIPO_COD { get; set; }
        [StringLength(2)]
        public string CFIVALIBRO_COD { get; set; }
        [StringLength(8)]
        public string GGALBTIP_COD { get; set; }
        [Required]
        [StringLength(1)]
        public string TR_VIAOPC { get; set; }
        [Required]
        [StringLength(10)]
        public string GGFACAGRUP_COD { get; set; }
        [StringLength(6)]
        public string RSOCDIR_COR { get; set; }
        [Required]
        [StringLength(1)]
        public string RGO_ILIMITADO { get; set; }
        [Required]
        [StringLength(1)]
        public string SUBCONTRATA_SN { get; set; }
        [StringLength(4)]
        public string EMPGRUPO_VTA { get; set; }
        [StringLength(4)]
        public string EMP_VTA { get; set; }
        [StringLength(1)]
        public string TIP_VC_VTA { get; set; }
        [StringLength(8)]
        public string GGPEDTIP_VTA { get; set; }
        [StringLength(4)]
        public string GPOFTIP_VTA { get; set; }
        [StringLength(1)]
        public string TIP_VC_GGCLATIP_VTA { get; set; }
        [StringLength(10)]
        public string GGCLATIP_VTA { get; set; }
        [Required]
        [StringLength(1)]
        public string MODO_FIRMA_FACT { get; set; }
        [Required]
        [StringLength(4)]
        public string TIPO_APLIC_IMPU { get; set; }
        [StringLength(4)]
        public string DISPONIBILIDAD_GNE { get; set; }
        /// <summary>
        /// Optional and unconstrained: null or any integer validates.
        /// </summary>
        public int? GVAGENTE_DEL { get; set; }

    }
}
