<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ShopManage.aspx.cs" Inherits="TuanStu.Web.Manage_ShopManage" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>商家管理</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="LabelTip" runat="server" /></p>
    <h2>商家列表</h2>
    <p>地区：<asp:DropDownList ID="shop_area_list" runat="server" AutoPostBack="true" OnSelectedIndexChanged="shop_area_list_SelectedIndexChanged" />
      类型：<asp:DropDownList ID="DropDownList_type" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList_type_SelectedIndexChanged" />
      <asp:TextBox ID="shop_search_box" runat="server" />
      <asp:Button ID="shop_serch_button" runat="server" Text="搜索" OnClick="shop_serch_button_Click" /></p>
    <asp:Repeater ID="shop_list_repeater" runat="server" OnItemDataBound="shop_list_repeater_ItemDataBound">
      <ItemTemplate>
        <p><asp:HyperLink ID="LinkShopName" runat="server" Text='<%# Eval("Name") %>' />
          <%# (bool)Eval("Valid") ? "正常" : "已删除" %>
          <asp:Button ID="Edit" runat="server" Text="编辑" CommandName="Edit" CommandArgument='<%# Eval("ShopId") %>' OnCommand="Shop_Command" />
          <asp:Button ID="Delete" runat="server" Text="删除" CommandName="Delete" CommandArgument='<%# Eval("ShopId") %>' OnCommand="Shop_Command" />
          <asp:Button ID="Recover" runat="server" Text="恢复" CommandName="Recover" CommandArgument='<%# Eval("ShopId") %>' OnCommand="Shop_Command" /></p>
      </ItemTemplate>
    </asp:Repeater>
    <p><asp:Button ID="PreviewButton" runat="server" Text="上一页" OnClick="PreviewButton_Click" />
      第<asp:Label ID="CurrentPage" runat="server" Text="1" />页，共<asp:Label ID="PageCount" runat="server" />页
      <asp:Button ID="NextButton" runat="server" Text="下一页" OnClick="NextButton_Click" /></p>
    <h2>添加商家</h2>
    <p>大区：<asp:RadioButtonList ID="area_radio" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="area_radio_SelectedIndexChanged" /></p>
    <p>名称：<asp:TextBox ID="shop_name_box" runat="server" /></p>
    <p>描述：<asp:TextBox ID="shop_info_box" runat="server" TextMode="MultiLine" /></p>
    <p>电话：<asp:TextBox ID="shop_phone_box" runat="server" /></p>
    <p>地址：<asp:TextBox ID="shop_address_box" runat="server" /></p>
    <p>图片：<asp:FileUpload ID="ImgUpload" runat="server" /></p>
    <p>优惠券图片：<asp:FileUpload ID="CouponUpload" runat="server" /></p>
    <p>活动学校：<asp:CheckBoxList ID="SchoolsCheckBoxList" runat="server" RepeatDirection="Horizontal" /></p>
    <p>店主：<asp:ListBox ID="ListBoxShopManagers" runat="server" /></p>
    <p>类型：<asp:DropDownList ID="DropDownListShopType" runat="server" /></p>
    <asp:Button ID="publish_Button" runat="server" Text="添加" OnClick="publish_Button_Click" />
  </form>
</body>
</html>
