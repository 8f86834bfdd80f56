/*
 * Tests for TypeManage.aspx and Statistics.aspx. One covers adding and renaming item types and the
 * filtering by shop type. The other checks that each statistic goes up by the expected amount
 * after rows are inserted.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace TuanStu.Tests
{
    [Collection("site")]
    public class TypeAndStatisticsTests(Site site)
    {
        [Fact]
        public async Task An_item_type_is_added_under_its_shop_type_and_renamed()
        {
            var page = await site.Get("TypeManage.aspx");
            var empty = await site.Post(page, "AddButton");
            Assert.Equal("类型名称不能为空", empty.Text("LabelTip"));

            // The type is added under Medium. It stays hidden while the list shows another shop
            // type, until the radio list is switched to Medium.
            page = await site.Post(page.Set("DropDownListShopType", "Medium").Set("TextBoxItemTypeName", "海报"), "AddButton");
            Assert.DoesNotContain("海报", page.Html);
            page = await site.Post(page.Set("RadioButtonListShopType", "Medium"), target: "RadioButtonListShopType");
            Assert.Contains("海报", page.Html);

            var edit = await site.Post(page, page.ButtonOnRow("海报", "Edit"));
            Assert.Equal("海报", edit.Text("LabelTypeName"));
            // An empty new name is refused with 修改失败！.
            var failed = await site.Post(edit.Set("Detail_Box", ""), "publish_Button");
            Assert.Equal("修改失败！", failed.Text("LabelTip"));
            page = await site.Post(edit.Set("Detail_Box", "大海报"), "publish_Button");
            // After saving, the list no longer shows Medium, so it is switched back to find the
            // new name.
            page = await site.Post(page.Set("RadioButtonListShopType", "Medium"), target: "RadioButtonListShopType");
            Assert.Contains("大海报", page.Html);
        }

        [Fact]
        public async Task Statistics_count_users_shops_and_orders()
        {
            string[] labels = { "UserCount", "ShopCount", "TodayOrderCount", "MonthOrderCount", "OrderCount", "OnlineUserCount" };
            var before = await site.Get("Statistics.aspx");
            // The three orders are dated now, at the start of this month and a year ago. One of
            // the two shops is marked deleted, and one user row is dated now.
            site.Sql("INSERT INTO Orders VALUES (NULL, 1, 1, datetime('now', 'localtime')), (NULL, 1, 1, datetime('now', 'localtime', 'start of month')),"
                + " (NULL, 1, 1, datetime('now', 'localtime', '-1 year'));"
                + " INSERT INTO Shop VALUES (NULL, 1, '统计店', '', '', '', '', 1, 801, 1, 0, 0, '', ''), (NULL, 1, '已删店', '', '', '', '', 0, 802, 1, 0, 0, '', '');"
                + " INSERT INTO Users VALUES ('online', datetime('now', 'localtime'), datetime('now', 'localtime'));");
            var after = await site.Get("Statistics.aspx");
            // Today's orders rise by 2 on the first of the month, since the start-of-month order
            // is then also today. Month rises by 2 and total by 3. Only the live shop counts.
            int[] expected = { 1, 1, DateTime.Now.Day == 1 ? 2 : 1, 2, 3, 1 };
            for (int i = 0; i < labels.Length; i++)
                Assert.Equal(int.Parse(before.Text(labels[i])) + expected[i], int.Parse(after.Text(labels[i])));
        }
    }
}
