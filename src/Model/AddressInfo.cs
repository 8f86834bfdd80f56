/*
 * A serializable pair of id and name, filled by Address.Read.
 */
using System;

namespace TuanStu.Model
{
    /// <summary>
    /// 地区（大区或其下的学校）
    /// </summary>
    [Serializable]
    public class AddressInfo
    {
        public int AddressId { get; set; }
        public string Name { get; set; }
    }
}
