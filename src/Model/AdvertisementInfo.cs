/*
 * Holds one advertisement row plus ShopName and ShopTypeId, which Advertisement.Read takes from
 * the joined Shop row. The constructor copies each argument into the property of the same name,
 * and every property stays settable.
 */
using System;

namespace TuanStu.Model
{
    /// <summary>
    /// 广告
    /// </summary>
    [Serializable]
    public class AdvertisementInfo
    {
        public AdvertisementInfo(int id, int shopId, string shopName, int shopTypeId, string detail, string image, int priority, DateTime startDate, DateTime endDate, bool valid)
        {
            Id = id;
            ShopId = shopId;
            ShopName = shopName;
            ShopTypeId = shopTypeId;
            Detail = detail;
            Image = image;
            Priority = priority;
            StartDate = startDate;
            EndDate = endDate;
            Valid = valid;
        }

        public int Id { get; set; }
        public int ShopId { get; set; }
        public string ShopName { get; set; }
        public int ShopTypeId { get; set; }
        public string Detail { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Lists sort by this value from high to low; in the priority filter, 0 means no bound
        /// rather than a priority.
        /// </summary>
        public int Priority { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Advertisement.ChangeAdvertisement writes this back, but never StartDate.
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// False marks a deleted ad, and DisabledAdvertisement sets it.
        /// </summary>
        public bool Valid { get; set; }
    }
}
