/*
 * Tests for the advertisement admin pages, AdManage.aspx and AdEdit.aspx, run through the shared
 * Site fixture. Each test seeds rows with direct SQL, then posts forms as a browser would. It
 * checks the rendered HTML or queries the database. All test classes share one database, so counts
 * are measured, not assumed.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace TuanStu.Tests
{
    [Collection("site")]
    public class AdTests
    {
        readonly Site site;

        public AdTests(Site site)
        {
            this.site = site;
            // xUnit builds a new instance for every test, so OR IGNORE keeps the second and later
            // inserts of shop 600 from failing on the duplicate id.
            site.Sql("INSERT OR IGNORE INTO Shop VALUES (600, 1, '广告店', '', '', '', '', 1, 601, 1, 0, 0, '', '')");
        }

        /// <summary>
        /// The detail is pasted into the SQL as is, so it must not contain a single quote. The
        /// expiry is fixed far ahead, and the rows show as 正常 until deleted.
        /// </summary>
        void Ad(int shopId, string detail, int priority) =>
            site.Sql($"INSERT INTO Advertisement VALUES (NULL, {shopId}, '{detail}', '', {priority}, datetime('now'), '2030-01-01 00:00:00', 1)");

        /// <summary>
        /// Each list row has one button whose name ends in $Delete, so the match count is the
        /// number of rows on the current page.
        /// </summary>
        static int Rows(Form page) => Regex.Matches(page.Html, "\\$Delete\"").Count;

        [Fact]
        public async Task An_ad_is_published_with_an_image_for_a_shop_picked_by_area_and_type()
        {
            var page = await site.Get("AdManage.aspx");
            // Type 2 is posted as an autopostback of the radio list, which reloads the shop
            // drop-down without publishing anything.
            var other = await site.Post(page.Set("RadioButtonTypeList", "2"), target: "RadioButtonTypeList");
            Assert.DoesNotContain("600", other.Options("DropList_ShopList"));
            page = await site.Post(other.Set("RadioButtonTypeList", "1"), target: "RadioButtonTypeList");
            Assert.Contains("600", page.Options("DropList_ShopList"));

            // Set changes page itself, so page keeps shop 600 selected for the later post.
            // Publishing with no detail or image gives the failure tip.
            var empty = await site.Post(page.Set("DropList_ShopList", "600"), "publish_Button");
            Assert.Equal("添加失败，请确认填写内容正确！", empty.Text("LabelTip"));

            page = await site.Post(page.Set("Detail_Box", "新品八折").Set("DropDownPriority", "4"), "publish_Button",
                files: new Dictionary<string, string> { ["ImgUpload"] = "ad.png" });
            Assert.Contains("发布、修改成功", page.Html);
            Assert.Contains("广告店：新品八折 优先级4", page.Html);
            // The stored path keeps the .png extension but replaces the file name with a generated
            // word.
            Assert.Matches("/Upload/Ad/\\w+\\.png", site.Sql("SELECT Image FROM Advertisement WHERE Detail = '新品八折'"));
        }

        [Fact]
        public async Task The_list_pages_ten_at_a_time()
        {
            // Eleven ads guarantee a second page even on an empty table; other tests may have
            // added more, so the total is read back.
            for (int i = 0; i < 11; i++) Ad(600, "分页广告" + i, 1);
            int count = int.Parse(site.Sql("SELECT COUNT(*) FROM Advertisement"));
            var page = await site.Get("AdManage.aspx");
            Assert.Equal(10, Rows(page));
            // Page count is the ceiling of count / 10, e.g. 11 ads give (11 + 9) / 10 = 2.
            Assert.Equal(((count + 9) / 10).ToString(), page.Text("PageCount"));
            page = await site.Post(page, "NextButton");
            Assert.Equal("2", page.Text("CurrentPage"));
            // Page two holds the rest up to ten, e.g. 11 ads leave 1 row.
            Assert.Equal(System.Math.Min(10, count - 10), Rows(page));
        }

        [Fact]
        public async Task An_ad_is_deleted_then_recovered()
        {
            Ad(600, "删除广告", 5);
            var page = await site.Get("AdManage.aspx");
            page = await site.Post(page, page.ButtonOnRow("删除广告", "Delete"));
            Assert.Matches("删除广告 优先级5 截止2030-01-01\\s*已删除", page.Html);
            page = await site.Post(page, page.ButtonOnRow("删除广告", "Recover"));
            Assert.Matches("删除广告 优先级5 截止2030-01-01\\s*正常", page.Html);
        }

        [Fact]
        public async Task Ads_are_searched_by_priority_range_type_and_a_word()
        {
            site.Sql("INSERT INTO Shop VALUES (610, 1, '甲店', '', '', '', '', 1, 611, 4, 0, 0, '', ''), (620, 1, '乙店', '', '', '', '', 1, 621, 4, 0, 0, '', '')");
            Ad(610, "甲一", 2);
            Ad(610, "甲二", 5);
            Ad(620, "乙一", 3);
            var page = await site.Get("AdManage.aspx");
            // Priority 2 to 3 with type 4 keeps 甲一 (2) and 乙一 (3) and drops 甲二 (5).
            var found = await site.Post(page.Set("TextBoxPriorityMin", "2").Set("TextBoxPriorityMax", "3").Set("DropListType", "4"), "BUTTON_SEARCH");
            Assert.Contains("甲一", found.Html);
            Assert.Contains("乙一", found.Html);
            Assert.DoesNotContain("甲二", found.Html);

            // page still carries DropListType 4 from the previous Set; clearing the bounds leaves
            // only the shop-name filter.
            found = await site.Post(page.Set("TextBoxPriorityMin", "").Set("TextBoxPriorityMax", "").Set("TextBoxShopName", "甲店"), "BUTTON_SEARCH");
            Assert.Contains("甲一", found.Html);
            Assert.Contains("甲二", found.Html);
            Assert.DoesNotContain("乙一", found.Html);

            // The shop name 甲店 is still set; changing only the type to 5 removes 甲一.
            found = await site.Post(page.Set("DropListType", "5"), "BUTTON_SEARCH");
            Assert.DoesNotContain("甲一", found.Html);
        }

        [Fact]
        public async Task An_ad_is_edited_and_an_unknown_one_is_not_found()
        {
            // A fixed id lets the edit page be opened by query string.
            site.Sql("INSERT INTO Advertisement VALUES (700, 600, '编辑前', '', 1, datetime('now'), '2030-01-01 00:00:00', 1)");
            var page = await site.Get("AdEdit.aspx?id=700");
            Assert.Equal("广告店", page.Text("ShopName"));
            page = await site.Post(page.Set("Detail_Box", "编辑后").Set("DropDownPriority", "3"), "publish_Button");
            Assert.Contains("发布、修改成功", page.Html);
            Assert.Contains("广告店：编辑后 优先级3", page.Html);

            // No advertisement has id 999, so the page shows its not-found tip.
            page = await site.Get("AdEdit.aspx?id=999");
            Assert.Equal("没有找到指定记录", page.Text("LabelTip"));
        }
    }
}
