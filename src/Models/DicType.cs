using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace CustomForm.Models
{
    /// <summary>
    /// A dictionary category; entries refer to it by TypeCode and by the Type reference.
    /// </summary>
    public class DicType
    {
        /// <summary>
        /// 类型ID，主键
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 类型标识，唯一
        /// </summary>
        [Display(Name="类型标识")]
        public string TypeCode { get; set; }

        /// <summary>
        /// 类型名称，唯一
        /// </summary>
        [Display(Name="类型名称")]
        public string TypeName { get; set; }

        /// <summary>
        /// 是否系统内置，系统内置的不允许修改
        /// </summary>
        [Display(Name="系统类型")]
        public bool IsSystem { get; set; }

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
    }
}
