/*
 * Tests for the shop admin pages, ShopManage.aspx and ShopEdit.aspx. They cover adding with
 * validation and an image upload, paging under the area and type filters, keyword search, delete
 * and recover, and editing by id. Shops are seeded by SQL, and the list is filtered by
 * autopostbacks of the area and type controls before rows are asserted.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace TuanStu.Tests
{
    [Collection("site")]
    public class ShopTests(Site site)
    {
        static int Rows(Form page) => Regex.Matches(page.Html, "\\$Delete\"").Count;

        [Fact]
        public async Task A_shop_is_added_with_an_image_and_a_school_and_its_manager_is_taken()
        {
            var page = await site.Get("ShopManage.aspx");
            // An empty name is refused before any upload is tried.
            var missing = await site.Post(page.Set("shop_name_box", ""), "publish_Button");
            Assert.Equal("添加失败，请检查输入是否完整！", missing.Text("LabelTip"));

            // The chained Set calls change page itself, so both later posts reuse these fields.
            // The second school checkbox and manager1 are chosen here.
            page.Set("shop_name_box", "新开张小店").Set("shop_info_box", "好吃").Set("shop_phone_box", "123").Set("shop_address_box", "一号路")
                .Set("SchoolsCheckBoxList$1", "4").Set("ListBoxShopManagers", "manager1").Set("DropDownListShopType", "4");
            // A .txt file is refused with the upload error tip, and nothing is published.
            var notImage = await site.Post(page, "publish_Button", files: new Dictionary<string, string> { ["ImgUpload"] = "shop.txt" });
            Assert.StartsWith("上传图片时发生错误：", notImage.Text("LabelTip"));
            page = await site.Post(page, "publish_Button", files: new Dictionary<string, string> { ["ImgUpload"] = "shop.png" });
            Assert.Contains("发布、修改成功", page.Html);
            // A manager given a shop no longer appears among those that can be picked.
            Assert.DoesNotContain("manager1", page.Options("ListBoxShopManagers"));

            // The list shows one type at a time, so type 4 is selected before the new shop's Edit
            // button can be found.
            page = await site.Post(page.Set("DropDownList_type", "4"), target: "DropDownList_type");
            var edit = await site.Post(page, page.ButtonOnRow("新开张小店", "Edit"));
            Assert.Equal("东区", edit.Text("AreaLabel"));
            Assert.Equal("checked", edit.Attribute("SchoolsCheckBoxList$1", "checked"));
            // The edit view shows the uploaded image under ../Upload/Shop with a generated name.
            Assert.Matches("id=\"ShopImg\" src=\"../Upload/Shop/\\w+\\.png\"", edit.Html);
        }

        [Fact]
        public async Task The_list_pages_ten_at_a_time_and_follows_area_and_type()
        {
            for (int i = 1; i <= 11; i++)
                site.Sql($"INSERT INTO Shop VALUES (NULL, 2, '分页店{i}', '', '', '', '', 1, {100 + i}, 3, 0, 0, '', '')");
            site.Sql("INSERT INTO Shop VALUES (NULL, 1, '分页东店', '', '', '', '', 1, 112, 3, 0, 0, '', '')");
            var page = await site.Get("ShopManage.aspx");
            // The default area and type show none of these shops; only area 2 together with type 3
            // lists them.
            Assert.DoesNotContain("分页店", page.Html);
            page = await site.Post(page.Set("shop_area_list", "2"), target: "shop_area_list");
            Assert.DoesNotContain("分页店", page.Html);
            page = await site.Post(page.Set("DropDownList_type", "3"), target: "DropDownList_type");
            Assert.Equal(10, Rows(page));
            // Eleven matching shops give ten rows and two pages.
            Assert.Equal("2", page.Text("PageCount"));

            page = await site.Post(page, "NextButton");
            Assert.Equal("2", page.Text("CurrentPage"));
            Assert.Equal(1, Rows(page));
            Assert.Contains("分页店11", page.Html);
            page = await site.Post(page, "PreviewButton");
            Assert.Equal(10, Rows(page));

            page = await site.Post(page, "NextButton");
            // Changing the area returns the list to page 1.
            page = await site.Post(page.Set("shop_area_list", "1"), target: "shop_area_list");
            Assert.Equal("1", page.Text("CurrentPage"));
            Assert.Contains("分页东店", page.Html);
        }

        [Fact]
        public async Task Search_finds_shops_of_the_area_by_keyword()
        {
            site.Sql("INSERT INTO Shop VALUES (NULL, 2, '搜索西店', '', '', '', '', 1, 201, 5, 0, 0, '', '')");
            site.Sql("INSERT INTO Shop VALUES (NULL, 1, '搜索东店', '', '', '', '', 1, 202, 5, 0, 0, '', '')");
            var page = await site.Get("ShopManage.aspx");
            // Both shops match the keyword, but the search stays within area 2, so only the west
            // shop is found.
            page = await site.Post(page.Set("shop_area_list", "2").Set("shop_search_box", "搜索"), "shop_serch_button");
            Assert.Equal(1, Rows(page));
            Assert.Contains("搜索西店", page.Html);
        }

        [Fact]
        public async Task A_shop_is_deleted_then_recovered()
        {
            site.Sql("INSERT INTO Shop VALUES (NULL, 1, '删除店', '', '', '', '', 1, 301, 2, 0, 0, '', '')");
            var page = await site.Get("ShopManage.aspx");
            page = await site.Post(page.Set("DropDownList_type", "2"), target: "DropDownList_type");
            page = await site.Post(page, page.ButtonOnRow("删除店", "Delete"));
            // The status text follows the shop's link on its row.
            Assert.Matches("删除店</a>\\s*已删除", page.Html);
            page = await site.Post(page, page.ButtonOnRow("删除店", "Recover"));
            Assert.Matches("删除店</a>\\s*正常", page.Html);
        }

        [Fact]
        public async Task A_shop_is_edited_and_an_unknown_one_is_not_found()
        {
            site.Sql("INSERT INTO Shop VALUES (500, 2, '旧名店', '描述', '', '456', '二号路', 1, 401, 1, 0, 0, '', '')");
            var page = await site.Get("ShopEdit.aspx?id=500");
            // Renames the shop and checks the first school, then a fresh GET confirms both were
            // stored.
            page = await site.Post(page.Set("shop_name_box", "新名店").Set("SchoolsCheckBoxList$0", "5"), "publish_Button");
            Assert.Contains("发布、修改成功", page.Html);
            page = await site.Get("ShopEdit.aspx?id=500");
            Assert.Equal("新名店", page.Attribute("shop_name_box", "value"));
            Assert.Equal("checked", page.Attribute("SchoolsCheckBoxList$0", "checked"));

            page = await site.Get("ShopEdit.aspx?id=999");
            Assert.Equal("没有找到该条指定记录", page.Text("LabelTip"));
        }
    }
}
