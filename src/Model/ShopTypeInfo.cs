/*
 * Filled by ShopType.GetAllType, one object per ShopType row.
 */
using System;

namespace TuanStu.Model
{
    /// <summary>
    /// 商家类型，FlagName为前台页面名称
    /// </summary>
    [Serializable]
    public class ShopTypeInfo
    {
        public int Id { get; set; }
        public string TypeName { get; set; }
        public string FlagName { get; set; }
    }
}
