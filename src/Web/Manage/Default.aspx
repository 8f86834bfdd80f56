<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="Manage_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>后台管理</title></head>
<body>
  <h1>后台管理</h1>
  <ul>
    <li><a href="ShopManage.aspx">商家管理</a></li>
    <li><a href="AdManage.aspx">广告管理</a></li>
    <li><a href="TypeManage.aspx">商品类型管理</a></li>
    <li><a href="Statistics.aspx">统计</a></li>
    <li><a href="UserManage.aspx">用户与角色管理</a></li>
  </ul>
</body>
</html>
