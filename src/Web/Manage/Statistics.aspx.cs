/*
 * Fills the statistics page's labels with counts of members, shops, orders (today, this month and
 * overall) and online users when the page is first requested.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.DynamicData;

using TuanStu;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Statistics;

public partial class Manage_Statistics : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip these queries, so the counts are read once per first request.
        if (!IsPostBack)
        {
            UserCount.Text = Membership.GetAllUsers().Count.ToString();
            ShopCount.Text = StatisticsHelper.GetShopCount().ToString();
            TodayOrderCount.Text = StatisticsHelper.GetOrderCountToday().ToString();
            MonthOrderCount.Text = StatisticsHelper.GetOrderCountAtThisMonth().ToString();
            OrderCount.Text = StatisticsHelper.GetOrderCount().ToString();
            // Counts users whose last activity falls within the membership provider's online time
            // window.
            OnlineUserCount.Text = Membership.GetNumberOfUsersOnline().ToString();
        }
    }
}
