<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AdEdit.aspx.cs" Inherits="TuanStu.Web.AdEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>编辑广告</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="LabelTip" runat="server" /></p>
    <p>商家：<asp:Label ID="ShopName" runat="server" /></p>
    <p>内容：<asp:TextBox ID="Detail_Box" runat="server" TextMode="MultiLine" /></p>
    <p>优先级：<asp:DropDownList ID="DropDownPriority" runat="server">
      <asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem>
    </asp:DropDownList></p>
    <p>图片：<asp:Image ID="AdvertisementImage" runat="server" /><asp:FileUpload ID="ImgUpload" runat="server" /></p>
    <asp:Button ID="publish_Button" runat="server" Text="修改" OnClick="publish_Button_Click" />
  </form>
</body>
</html>
