/*
 * Holds one Shop row plus two lists: Schools, the school ids from ShopSchool, and Images. The
 * constructor assigns every argument as given, so the lists are shared with the caller rather than
 * copied. Shop.Read passes new empty lists, Shop.GetShop replaces Schools, and Shop.SaveSchools
 * writes Schools back to the link table.
 */
using System;
using System.Collections.Generic;

namespace TuanStu.Model
{
    /// <summary>
    /// 商家
    /// </summary>
    [Serializable]
    public class ShopInfo
    {
        public ShopInfo(int shopId, int areaId, string name, string description, string image, string phone, string address, bool valid, int bossId, int shopTypeId, int hitCount, int orderCount, IList<int> schools, IList<ShopImageInfo> images, string notice, string couponUrl)
        {
            ShopId = shopId;
            AreaId = areaId;
            Name = name;
            Description = description;
            Image = image;
            Phone = phone;
            Address = address;
            Valid = valid;
            BossId = bossId;
            ShopTypeId = shopTypeId;
            HitCount = hitCount;
            OrderCount = orderCount;
            Schools = schools;
            Images = images;
            Notice = notice;
            CouponUrl = couponUrl;
        }

        /// <summary>
        /// Shop.AddShop overwrites this with the id the database assigns.
        /// </summary>
        public int ShopId { get; set; }
        public int AreaId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public bool Valid { get; set; }
        /// <summary>店主的Profile UserId</summary>
        public int BossId { get; set; }
        public int ShopTypeId { get; set; }
        /// <summary>
        /// Shop.AddShop stores these counters as given, and Shop.ChangeShop never updates them.
        /// </summary>
        public int HitCount { get; set; }
        public int OrderCount { get; set; }
        /// <summary>
        /// Must not be null when the shop is passed to Shop.AddShop or Shop.ChangeShop, because
        /// both iterate it after deleting the old links.
        /// </summary>
        public IList<int> Schools { get; set; }
        public IList<ShopImageInfo> Images { get; set; }
        public string Notice { get; set; }
        public string CouponUrl { get; set; }
    }
}
