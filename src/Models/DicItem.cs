using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace CustomForm.Models
{
    /// <summary>
    /// A single dictionary entry with its code, display text and initials for lookup.
    /// </summary>
    public class DicItem
    {
        /// <summary>
        /// 字典项ID,主键
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 值，唯一
        /// </summary>
        [Display(Name="字典项值")]
        public string ItemValue { get; set; }

        /// <summary>
        /// 字典项名称，唯一
        /// </summary>
        [Display(Name="字典项名称")]
        public string ItemText { get; set; }

        /// <summary>
        /// 拼音首码
        /// </summary>
        [Display(Name="拼首码")]
        public string FirstChar { get; set; }

        /// <summary>
        /// 字典类型标识
        /// </summary>
        [Display(Name="类型标识")]
        public string TypeCode { get; set; }
        /// <summary>
        /// Navigation to the owning category; TypeCode holds the category's code.
        /// </summary>
        public DicType Type { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        [Display(Name="排序号")]
        public int SeqNo { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Display(Name="描述")]
        public string Description { get; set; }

        /// <summary>
        /// 更新日期
        /// </summary>
        [Required]
        public DateTime UpdateDate { get; set; }

    }
}
