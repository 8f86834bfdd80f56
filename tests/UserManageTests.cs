/*
 * Tests for the admin home page and UserManage.aspx. They cover adding users to roles and removing
 * them, creating and deleting roles, and searching users. Every class marked Collection("site")
 * receives the single Site started for this collection.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace TuanStu.Tests
{
    /// <summary>
    /// The fixture is built once for all classes in the collection and disposed after the last one,
    /// which stops the server.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    [Collection("site")]
    public class UserManageTests(Site site)
    {
        [Fact]
        public async Task Home_links_to_every_admin_page()
        {
            var home = await site.Get("Default.aspx");
            foreach (string page in new[] { "ShopManage", "AdManage", "TypeManage", "Statistics", "UserManage" })
                Assert.Contains($"href=\"{page}.aspx\"", home.Html);
        }

        async Task<Form> SelectRole(string role)
        {
            // Each call starts from a fresh GET, so the role's member grid is read as stored, then
            // the role is chosen by autopostback.
            var page = await site.Get("UserManage.aspx");
            return await site.Post(page.Set("RolesListBox", role), target: "RolesListBox");
        }

        [Fact]
        public async Task Users_are_added_to_a_role_and_removed_from_it()
        {
            var page = await SelectRole("Admin");
            // Two values select both users in the multi-select list box.
            await site.Post(page.Set("UsersListBox", "student1", "student2"), "ButtonAddUsers");
            page = await SelectRole("Admin");
            Assert.Contains("<td>student2</td>", page.Html);
            // Adding a user already in the role gives a tip instead of an error.
            var again = await site.Post(page.Set("UsersListBox", "student2"), "ButtonAddUsers");
            Assert.Equal("用户student2已在角色Admin中", again.Text("LabelTip"));
            // Takes the grid command argument of student1's Remove button, e.g. Remove$0, to post
            // as the event argument.
            string remove = Regex.Match(page.Html, "<td>student1</td>.*?(Remove\\$\\d+)").Groups[1].Value;

            page = await site.Post(page, target: "UsersInRoleGrid", argument: remove);
            Assert.Contains("移除成功", page.Html);
            Assert.DoesNotContain("<td>student1</td>", page.Html);
            page = await SelectRole("Admin");
            Assert.DoesNotContain("<td>student1</td>", page.Html);
            Assert.Contains("<td>student2</td>", page.Html);
        }

        [Fact]
        public async Task A_role_is_created_and_deleted_but_not_while_it_has_users()
        {
            var page = await site.Get("UserManage.aspx");
            page = await site.Post(page.Set("BoxRoleName", "Editor"), "ButtonAddRole");
            Assert.Contains("Editor", page.Options("RolesListBox"));
            page = await site.Post(page.Set("BoxRoleName", "Editor"), "ButtonAddRole");
            Assert.Equal("角色Editor已存在", page.Text("LabelTip"));

            page = await site.Post(page.Set("RolesListBox", "Editor"), "ButtonRemoveRole");
            Assert.DoesNotContain("Editor", page.Options("RolesListBox"));
            // A successful delete of an empty role leaves the tip blank.
            Assert.Equal("", page.Text("LabelTip"));

            // ShopManager still has users, so it is refused and stays in the list.
            page = await site.Post(page.Set("RolesListBox", "ShopManager"), "ButtonRemoveRole");
            Assert.Equal("该角色内有用户，无法删除", page.Text("LabelTip"));
            Assert.Contains("ShopManager", page.Options("RolesListBox"));
        }

        [Fact]
        public async Task Users_are_searched_by_a_like_pattern()
        {
            var page = await site.Get("UserManage.aspx");
            // % is passed through as a LIKE wildcard, and exactly the three manager accounts
            // match, in this order.
            var found = await site.Post(page.Set("TextBoxSearchUsers", "ma%"), "BoxSearchUserName");
            Assert.Equal(new[] { "manager1", "manager2", "manager3" }, found.Options("UsersListBox"));

            found = await site.Post(page.Set("TextBoxSearchUsers", ""), "BoxSearchUserName");
            Assert.Equal("请输入搜索用的关键字", found.Text("LabelTip"));
        }
    }
}
