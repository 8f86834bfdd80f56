<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TypeManage.aspx.cs" Inherits="Manage_TypeManage" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>商品类型管理</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="LabelTip" runat="server" /></p>
    <asp:RadioButtonList ID="RadioButtonListShopType" runat="server" AutoPostBack="true" RepeatDirection="Horizontal"
      OnSelectedIndexChanged="RadioButtonListShopType_SelectedIndexChanged" />
    <asp:Repeater ID="RepItemType" runat="server">
      <ItemTemplate>
        <p><%# Eval("Name") %>
          <asp:Button ID="Edit" runat="server" Text="编辑" CommandName="EditForItem" CommandArgument='<%# Eval("Id") %>' OnCommand="ButtonControl_Command" /></p>
      </ItemTemplate>
    </asp:Repeater>
    <p>添加类型：<asp:DropDownList ID="DropDownListShopType" runat="server" />
      <asp:TextBox ID="TextBoxItemTypeName" runat="server" />
      <asp:Button ID="AddButton" runat="server" Text="添加" CommandName="addItemType" OnCommand="AddButton_Command" /></p>
  </form>
</body>
</html>
