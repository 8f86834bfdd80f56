<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ShopEdit.aspx.cs" Inherits="Manage_ShopEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>编辑商家</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="LabelTip" runat="server" /></p>
    <p>大区：<asp:Label ID="AreaLabel" runat="server" /></p>
    <p>名称：<asp:TextBox ID="shop_name_box" runat="server" /></p>
    <p>描述：<asp:TextBox ID="shop_info_box" runat="server" TextMode="MultiLine" /></p>
    <p>电话：<asp:TextBox ID="shop_phone_box" runat="server" /></p>
    <p>地址：<asp:TextBox ID="shop_address_box" runat="server" /></p>
    <p>图片：<asp:Image ID="ShopImg" runat="server" /><asp:FileUpload ID="ImgUpload" runat="server" /></p>
    <p>优惠券图片：<asp:Image ID="CouponImg" runat="server" /><asp:FileUpload ID="CouponUpload" runat="server" /></p>
    <p>活动学校：<asp:CheckBoxList ID="SchoolsCheckBoxList" runat="server" RepeatDirection="Horizontal" /></p>
    <asp:Button ID="publish_Button" runat="server" Text="修改" OnClick="publish_Button_Click" />
  </form>
</body>
</html>
