/*
 * Each count is one COUNT(*) query, run through SqlHelper.Scalar on its own connection.
 */
using TuanStu.BLL;

namespace TuanStu.Statistics
{
    /// <summary>
    /// 站点统计：未删除的商家数与订单数（按本地时间）
    /// </summary>
    public static class StatisticsHelper
    {
        public static int GetShopCount()
        {
            return SqlHelper.Scalar("SELECT COUNT(*) FROM Shop WHERE Valid");
        }

        public static int GetOrderCountToday()
        {
            // date() drops the time part, so an order counts when its calendar day equals today's
            // local date.
            return SqlHelper.Scalar("SELECT COUNT(*) FROM Orders WHERE date(OrderDate) = date('now', 'localtime')");
        }

        public static int GetOrderCountAtThisMonth()
        {
            // Both sides are formatted as year-month text, so any OrderDate in the current local
            // month matches.
            return SqlHelper.Scalar("SELECT COUNT(*) FROM Orders WHERE strftime('%Y-%m', OrderDate) = strftime('%Y-%m', 'now', 'localtime')");
        }

        public static int GetOrderCount()
        {
            return SqlHelper.Scalar("SELECT COUNT(*) FROM Orders");
        }
    }
}
