/*
 * Reads and writes advertisements through SqlHelper. Every read goes through the private
 * GetAdvertisements, which joins each ad to its shop to get ShopName and ShopTypeId, appends the
 * caller's WHERE text and a LIMIT of @p1, and maps the rows with Read. Callers must therefore
 * order their arguments so the row count comes second. Writes bind the fields by position,
 * starting at @p0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TuanStu.Model;

namespace TuanStu.BLL
{
    /// <summary>
    /// 广告，列表按优先级从高到低；count为-1时不限条数，all为true时含已删除的广告
    /// </summary>
    public class Advertisement
    {
        private static AdvertisementInfo Read(IDataRecord r)
        {
            return new AdvertisementInfo(Convert.ToInt32(r["Id"]), Convert.ToInt32(r["ShopId"]), (string)r["ShopName"], Convert.ToInt32(r["ShopTypeId"]),
                (string)r["Detail"], (string)r["Image"], Convert.ToInt32(r["Priority"]), Convert.ToDateTime(r["StartDate"]), Convert.ToDateTime(r["EndDate"]),
                Convert.ToBoolean(r["Valid"]));
        }

        //args的第二个（@p1）为条数
        private IList<AdvertisementInfo> GetAdvertisements(string where, params object[] args)
        {
            // When two ads share a Priority, the one with the higher Id comes first. A count of -1
            // reaches SQLite as LIMIT -1, which means no limit.
            return SqlHelper.Query("SELECT a.*, s.Name AS ShopName, s.ShopTypeId FROM Advertisement a JOIN Shop s ON s.ShopId = a.ShopId WHERE "
                + where + " ORDER BY a.Priority DESC, a.Id DESC LIMIT @p1", Read, args);
        }

        //没有则为null
        public AdvertisementInfo GetAdvertisement(int id)
        {
            // Passing 1 as @p1 limits the query to the single matching row.
            return GetAdvertisements("a.Id = @p0", id, 1).FirstOrDefault();
        }

        public IList<AdvertisementInfo> GetAdvertisements(int count, bool all)
        {
            // @p0 is the all flag, so when it is true the OR lets every row through, and when it
            // is false only rows with Valid set remain.
            return GetAdvertisements("(@p0 OR a.Valid)", all, count);
        }

        //优先级为0的一边不限
        public IList<AdvertisementInfo> GetAdvertisementsByPriorityAndType(int minPriority, int maxPriority, int shopTypeId, int count, bool all)
        {
            // A bound of 0 makes its own test true. For example, a min of 3 and a max of 0 returns
            // ads with Priority 3 or more. The count is still @p1, so the filters start at @p2.
            return GetAdvertisements("(@p0 OR a.Valid) AND (@p2 = 0 OR a.Priority >= @p2) AND (@p3 = 0 OR a.Priority <= @p3) AND s.ShopTypeId = @p4",
                all, count, minPriority, maxPriority, shopTypeId);
        }

        //返回新广告的id
        public int InsertAvertisement(AdvertisementInfo ad)
        {
            // last_insert_rowid runs in the same command on the same connection, so it returns
            // this insert's Id.
            return SqlHelper.Scalar("INSERT INTO Advertisement (ShopId, Detail, Image, Priority, StartDate, EndDate, Valid)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6); SELECT last_insert_rowid();",
                ad.ShopId, ad.Detail, ad.Image, ad.Priority, ad.StartDate, ad.EndDate, ad.Valid);
        }

        //返回修改的行数
        public int ChangeAdvertisement(AdvertisementInfo ad)
        {
            // Only Detail, Image, Priority and EndDate change; ShopId, StartDate and Valid keep
            // their stored values.
            return SqlHelper.Execute("UPDATE Advertisement SET Detail = @p1, Image = @p2, Priority = @p3, EndDate = @p4 WHERE Id = @p0",
                ad.Id, ad.Detail, ad.Image, ad.Priority, ad.EndDate);
        }

        //disabled为true时删除，false时恢复
        public void DisabledAdvertisement(int id, bool disabled)
        {
            // Valid is stored as the negation of disabled. Disabling an ad therefore sets Valid to
            // false, and lists leave the ad out unless all is true.
            SqlHelper.Execute("UPDATE Advertisement SET Valid = @p1 WHERE Id = @p0", id, !disabled);
        }
    }
}
