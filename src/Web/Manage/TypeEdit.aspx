<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TypeEdit.aspx.cs" Inherits="Manage_TypeEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>编辑商品类型</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="LabelTip" runat="server" /></p>
    <p>类型：<asp:Label ID="LabelTypeName" runat="server" /></p>
    <p>新名称：<asp:TextBox ID="Detail_Box" runat="server" /></p>
    <asp:Button ID="publish_Button" runat="server" Text="修改" OnClick="publish_Button_Click" />
  </form>
</body>
</html>
