/*
 * Carries one item type. The constructor sets only Name and Belongs, so Id stays 0 until it is
 * assigned, as ItemType.Read does from the row.
 */
using System;

namespace TuanStu.Model
{
    /// <summary>
    /// 商品类型，Belongs为所属商家类型的FlagName
    /// </summary>
    [Serializable]
    public class ItemTypeInfo
    {
        public ItemTypeInfo(string name, string belongs)
        {
            Name = name;
            Belongs = belongs;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Belongs { get; set; }
    }
}
