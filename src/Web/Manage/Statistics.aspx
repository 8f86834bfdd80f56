<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Statistics.aspx.cs" Inherits="Manage_Statistics" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>统计</title></head>
<body>
  <form id="form1" runat="server">
    <p>用户数：<asp:Label ID="UserCount" runat="server" /></p>
    <p>商家数：<asp:Label ID="ShopCount" runat="server" /></p>
    <p>今日订单：<asp:Label ID="TodayOrderCount" runat="server" /></p>
    <p>本月订单：<asp:Label ID="MonthOrderCount" runat="server" /></p>
    <p>订单总数：<asp:Label ID="OrderCount" runat="server" /></p>
    <p>在线用户：<asp:Label ID="OnlineUserCount" runat="server" /></p>
  </form>
</body>
</html>
