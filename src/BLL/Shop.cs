/*
 * Reads and writes shops and the ShopSchool link table through SqlHelper. Read fills each ShopInfo
 * with empty Schools and Images lists. Only GetShop then loads the school ids, so shops from the
 * list queries carry no schools, and Images is never filled here. AddShop and ChangeShop both
 * finish with SaveSchools, which replaces a shop's links with the contents of shop.Schools.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TuanStu.Model;

namespace TuanStu.BLL
{
    /// <summary>
    /// 商家
    /// </summary>
    public class Shop
    {
        private static ShopInfo Read(IDataRecord r)
        {
            return new ShopInfo(Convert.ToInt32(r["ShopId"]), Convert.ToInt32(r["AreaId"]), (string)r["Name"], (string)r["Description"],
                (string)r["Image"], (string)r["Phone"], (string)r["Address"], Convert.ToBoolean(r["Valid"]), Convert.ToInt32(r["BossId"]),
                Convert.ToInt32(r["ShopTypeId"]), Convert.ToInt32(r["HitCount"]), Convert.ToInt32(r["OrderCount"]),
                new List<int>(), new List<ShopImageInfo>(), (string)r["Notice"], (string)r["CouponUrl"]);
        }

        private IList<ShopInfo> GetShops(string where, params object[] args)
        {
            // Because rows are ordered by ShopId, the first row taken by GetShop and
            // GetShopByBossId is the one with the lowest id.
            return SqlHelper.Query("SELECT * FROM Shop WHERE " + where + " ORDER BY ShopId", Read, args);
        }

        //商家及其活动学校
        public ShopInfo GetShop(int shopId)
        {
            ShopInfo shop = GetShops("ShopId = @p0", shopId).FirstOrDefault();
            if (shop != null)
            {
                // Each ShopSchool row gives one school id from its first column; a shop with no
                // rows gets an empty list, not null.
                shop.Schools = SqlHelper.Query("SELECT SchoolId FROM ShopSchool WHERE ShopId = @p0", r => Convert.ToInt32(r[0]), shopId);
            }
            return shop;
        }

        public IList<ShopInfo> GetShopsByAreaAndType(int areaId, int shopTypeId)
        {
            return GetShops("AreaId = @p0 AND ShopTypeId = @p1", areaId, shopTypeId);
        }

        public IList<ShopInfo> GetShopsByArea(int areaId)
        {
            return GetShops("AreaId = @p0", areaId);
        }

        public IList<ShopInfo> GetShopByType(int shopTypeId)
        {
            return GetShops("ShopTypeId = @p0", shopTypeId);
        }

        //店主的商家，没有则为null
        public ShopInfo GetShopByBossId(int bossId)
        {
            // If a boss owns several shops, the one with the lowest ShopId is returned.
            return GetShops("BossId = @p0", bossId).FirstOrDefault();
        }

        //名称或描述中含有关键字的商家
        public IList<ShopInfo> GetShopsBySearch(int areaId, string keyword)
        {
            // The keyword is wrapped in % so it matches anywhere in the text. A % or _ inside the
            // keyword still acts as a LIKE wildcard. A null keyword becomes "%%", which matches
            // every shop in the area whose name or description is not null.
            return GetShops("AreaId = @p0 AND (Name LIKE @p1 OR Description LIKE @p1)", areaId, "%" + keyword + "%");
        }

        //返回新商家的id
        public int AddShop(ShopInfo shop)
        {
            // The new id is written back into shop.ShopId before SaveSchools runs, because
            // SaveSchools needs it for the link rows.
            shop.ShopId = SqlHelper.Scalar("INSERT INTO Shop (AreaId, Name, Description, Image, Phone, Address, Valid, BossId, ShopTypeId, HitCount, OrderCount, Notice, CouponUrl)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12); SELECT last_insert_rowid();",
                shop.AreaId, shop.Name, shop.Description, shop.Image, shop.Phone, shop.Address, shop.Valid, shop.BossId, shop.ShopTypeId,
                shop.HitCount, shop.OrderCount, shop.Notice, shop.CouponUrl);
            SaveSchools(shop);
            return shop.ShopId;
        }

        //返回修改的行数
        public int ChangeShop(ShopInfo shop)
        {
            // AreaId, Valid, BossId, ShopTypeId, both counters and Notice are not updated here.
            int rows = SqlHelper.Execute("UPDATE Shop SET Name = @p1, Description = @p2, Image = @p3, Phone = @p4, Address = @p5, CouponUrl = @p6 WHERE ShopId = @p0",
                shop.ShopId, shop.Name, shop.Description, shop.Image, shop.Phone, shop.Address, shop.CouponUrl);
            // Schools are rewritten even when no Shop row matched, so rows is the only sign that
            // the id was unknown.
            SaveSchools(shop);
            return rows;
        }

        private void SaveSchools(ShopInfo shop)
        {
            // Every statement opens its own connection and no transaction is used. The delete runs
            // first, so an empty Schools list leaves the shop with no links, and a null list
            // throws only after the old links are gone.
            SqlHelper.Execute("DELETE FROM ShopSchool WHERE ShopId = @p0", shop.ShopId);
            foreach (int school in shop.Schools)
            {
                SqlHelper.Execute("INSERT INTO ShopSchool VALUES (@p0, @p1)", shop.ShopId, school);
            }
        }

        //disabled为true时删除，false时恢复
        public void DisabledShop(int shopId, bool disabled)
        {
            SqlHelper.Execute("UPDATE Shop SET Valid = @p1 WHERE ShopId = @p0", shopId, !disabled);
        }
    }
}
