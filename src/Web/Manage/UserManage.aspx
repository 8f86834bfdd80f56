<%@ Page Language="C#" AutoEventWireup="true" CodeFile="UserManage.aspx.cs" Inherits="Manage_UserManage" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>用户与角色管理</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="LabelTip" runat="server" /></p>
    <p><asp:Label ID="LabelUserManageResult" runat="server" /></p>
    <p>角色：<asp:ListBox ID="RolesListBox" runat="server" AutoPostBack="true" /></p>
    <p>用户：<asp:ListBox ID="UsersListBox" runat="server" SelectionMode="Multiple" />
      <asp:Button ID="ButtonAddUsers" runat="server" Text="添加到角色" OnClick="AddUsers_OnClick" /></p>
    <p>搜索用户：<asp:TextBox ID="TextBoxSearchUsers" runat="server" />
      <asp:Button ID="BoxSearchUserName" runat="server" Text="搜索" OnClick="BoxSearchUserName_Click" /></p>
    <asp:GridView ID="UsersInRoleGrid" runat="server" AutoGenerateColumns="false" OnRowCommand="UsersInRoleGrid_RemoveFromRole">
      <Columns>
        <asp:TemplateField HeaderText="角色内的用户"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:TemplateField>
        <asp:ButtonField ButtonType="Button" Text="移除" CommandName="Remove" />
      </Columns>
    </asp:GridView>
    <p>新角色：<asp:TextBox ID="BoxRoleName" runat="server" />
      <asp:Button ID="ButtonAddRole" runat="server" Text="添加角色" OnClick="ButtonAddRole_Click" />
      <asp:Button ID="ButtonRemoveRole" runat="server" Text="删除所选角色" OnClick="ButtonRemoveRole_Click" /></p>
  </form>
</body>
</html>
