using System;
using System.Configuration.Provider;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using TuanStu.Web;

/// <summary>
/// Summary description for UserManage.
/// </summary>
public partial class Manage_UserManage : System.Web.UI.Page
{

    private string[] rolesArray;
    private MembershipUserCollection users;
    private String[] usersInRole;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //获取用户操作的Cookies
            string cookies = WebUtility.GetCookies(Context, "post_result");
            if (!string.IsNullOrEmpty(cookies) && cookies.Equals("true"))
            {
                //删除该条Cookies
                WebUtility.SetCookies(Context, "post_result", "false", 1);
                //输出添加成功弹框
                ClientScript.RegisterClientScriptBlock(this.GetType(),"","alert(\"发布、修改成功\");",true);
            }

            rolesArray = Roles.GetAllRoles();
            RolesListBox.DataSource = rolesArray;
            RolesListBox.DataBind();

            users = Membership.GetAllUsers();
            UsersListBox.DataSource = users;
            UsersListBox.Rows = 50;
            UsersListBox.DataBind();

        }
        // set the users in role grid
        if (RolesListBox.SelectedItem != null)
        {
            usersInRole = System.Web.Security.Roles.GetUsersInRole(RolesListBox.SelectedItem.Value);
            UsersInRoleGrid.DataSource = usersInRole;
            UsersInRoleGrid.DataBind();
        }
        // Cleared on every request. Handlers run after Page_Load and set their own message.
        LabelTip.Text = string.Empty;
        SetTipText();
    }

   #region roleListBox
    // setup an event handler for handling the adding to roles
    public void AddUsers_OnClick(Object sender, EventArgs args)
    {
        // inform the admin if we are unable to add any users since we didn't
        // get a role or the users to add
        if (RolesListBox.SelectedItem == null)
        {
            LabelTip.Text = "请选择角色";
            return;
        }
        if (UsersListBox.SelectedItem == null)
        {
            LabelTip.Text = "请至少选择一个用户";
            return;
        }

        // setup an array of usernames to add them to roles
        string[] usernameToAddArray = new string[UsersListBox.GetSelectedIndices().Length];
        for (int i = 0; i < usernameToAddArray.Length; i++)
        {
            usernameToAddArray[i] = UsersListBox.Items[UsersListBox.GetSelectedIndices()[i]].Value;
        }
        // add the selected users to the selected role
        try
        {
            // Provider errors, such as a user already in the role, are shown in LabelTip and skip
            // the redirect.
            Roles.AddUsersToRole(usernameToAddArray, RolesListBox.SelectedItem.Value);
            usersInRole = Roles.GetUsersInRole(RolesListBox.SelectedItem.Value);
            UsersInRoleGrid.DataSource = usersInRole;
            UsersInRoleGrid.DataBind();
        }
        catch (Exception e)
        { LabelTip.Text = e.Message; return; }
        Response.Redirect("~/Manage/UserManage.aspx");
    }
    #endregion

    #region usersInRoleGrid
    // setup an event handler for handling removal from roles
    public void UsersInRoleGrid_RemoveFromRole(Object sender, GridViewCommandEventArgs args)
    {
        // get the index of the row to remove
        int index = System.Convert.ToInt32(args.CommandArgument);
        // get the value from the label in the row by getting the first control in the cell
        // and the first control in the Controls collection of that cell
        string usernameToRemove = ((DataBoundLiteralControl)UsersInRoleGrid.Rows[index].Cells[0].Controls[0]).Text;
        // remove the user from the selected role
        try
        {
            Roles.RemoveUserFromRole(usernameToRemove, RolesListBox.SelectedItem.Value);
            UsersInRoleGrid.DataSource = Roles.GetUsersInRole(RolesListBox.SelectedItem.Value);
            UsersInRoleGrid.DataBind();
        }
        catch (Exception e) { LabelTip.Text = "在移除用户的过程中发生名为" + e.GetType().ToString() + "的错误"; return; }
        // This overload adds no script tags itself, so they are written into the string.
        ClientScript.RegisterClientScriptBlock(this.GetType(), "succeed","<script>alert('移除成功');</script>");
    }
    #endregion

    //用于实时的告知管理者这一次操作在做什么
    private void SetTipText()
    {
        Label displayLabel = LabelUserManageResult;
        if (RolesListBox.SelectedItem != null && UsersListBox.SelectedItem != null)
        {
            string role = RolesListBox.SelectedItem.Value;
            string users = string.Empty;
            // Selected names are joined with "、": users a and b give "a、b".
            for (int i = 0; i < UsersListBox.GetSelectedIndices().Length; i++)
            {
                if (i != 0) users += "、";
                users += UsersListBox.Items[UsersListBox.GetSelectedIndices()[i]].Value;
            }
            displayLabel.Text = "将用户‘" + users + "’添加到角色‘" + role + "’";
        }
        else
            displayLabel.Text = "选择角色和用户后，设置用户角色";
    }

    #region 角色管理
    //添加角色
    protected void ButtonAddRole_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(BoxRoleName.Text))
        {
            LabelTip.Text = "角色名不能为空！";
            return;
        }

        string roleName = WebUtility.InputText(BoxRoleName.Text, 10);

        // CreateRole throws for a role that already exists. The message is shown and the role list
        // is not rebound.
        try { Roles.CreateRole(roleName); }
        catch (Exception ex) { LabelTip.Text = ex.Message; return; }
        rolesArray = Roles.GetAllRoles();
        RolesListBox.DataSource = rolesArray;
        RolesListBox.DataBind();
        BoxRoleName.Text = string.Empty;
    }

    //删除角色
    protected void ButtonRemoveRole_Click(object sender, EventArgs e)
    {
        if (RolesListBox.SelectedItem == null)
        {
            LabelTip.Text = "请先选择要删除的角色";
            return;
        }
        string removeRole = RolesListBox.SelectedItem.Value;
        try
        {
            // DeleteRole throws while the role still has members. Every failure here is reported
            // with that message.
            Roles.DeleteRole(removeRole);
            rolesArray = Roles.GetAllRoles();
            RolesListBox.DataSource = rolesArray;
            RolesListBox.DataBind();
        }
        catch
        {
            LabelTip.Text = "该角色内有用户，无法删除";
        }
    }
    #endregion
    //根据输入的用户名查找匹配的用户账户（支持LIKE匹配）
    protected void BoxSearchUserName_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(TextBoxSearchUsers.Text))
        {
            LabelTip.Text = "请输入搜索用的关键字";
            return;
        }

        string keywords = WebUtility.InputText(TextBoxSearchUsers.Text, 20);
        // The result replaces the whole user list; when nothing matches the list is empty.
        users = Membership.FindUsersByName(keywords);
        UsersListBox.DataSource = users;
        UsersListBox.DataBind();
    }
}
