<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AdManage.aspx.cs" Inherits="TuanStu.Web.Manage_AdManage" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>广告管理</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="LabelTip" runat="server" /></p>
    <h2>广告列表</h2>
    <p>优先级从<asp:TextBox ID="TextBoxPriorityMin" runat="server" />到<asp:TextBox ID="TextBoxPriorityMax" runat="server" />
      类型：<asp:DropDownList ID="DropListType" runat="server" />
      商家名称或内容：<asp:TextBox ID="TextBoxShopName" runat="server" />
      <asp:Button ID="BUTTON_SEARCH" runat="server" Text="搜索" OnClick="BUTTON_SEARCH_Click" /></p>
    <asp:Repeater ID="Ad_list_repeater" runat="server">
      <ItemTemplate>
        <p><%# Eval("ShopName") %>：<%# Eval("Detail") %> 优先级<%# Eval("Priority") %> 截止<%# Eval("EndDate", "{0:yyyy-MM-dd}") %>
          <%# (bool)Eval("Valid") ? "正常" : "已删除" %>
          <asp:Button ID="Edit" runat="server" Text="编辑" CommandName="Edit" CommandArgument='<%# Eval("Id") %>' OnCommand="Ad_Command" />
          <asp:Button ID="Delete" runat="server" Text="删除" CommandName="Delete" CommandArgument='<%# Eval("Id") %>' OnCommand="Ad_Command" />
          <asp:Button ID="Recover" runat="server" Text="恢复" CommandName="Recover" CommandArgument='<%# Eval("Id") %>' OnCommand="Ad_Command" /></p>
      </ItemTemplate>
    </asp:Repeater>
    <p><asp:Button ID="PreviewButton" runat="server" Text="上一页" OnClick="PreviewButton_Click" />
      第<asp:Label ID="CurrentPage" runat="server" Text="1" />页，共<asp:Label ID="PageCount" runat="server" />页
      <asp:Button ID="NextButton" runat="server" Text="下一页" OnClick="NextButton_Click" /></p>
    <h2>发布广告</h2>
    <p>地区：<asp:RadioButtonList ID="area_radio" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="area_radio_CheckedChanged" /></p>
    <p>类型：<asp:RadioButtonList ID="RadioButtonTypeList" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="RadioButtonTypeList_SelectedIndexChanged" /></p>
    <p>商家：<asp:DropDownList ID="DropList_ShopList" runat="server" /></p>
    <p>内容：<asp:TextBox ID="Detail_Box" runat="server" TextMode="MultiLine" /></p>
    <p>优先级：<asp:DropDownList ID="DropDownPriority" runat="server">
      <asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem>
    </asp:DropDownList></p>
    <p>截止日期：<asp:Calendar ID="CalendarEndDate" runat="server" /></p>
    <p>图片：<asp:FileUpload ID="ImgUpload" runat="server" /></p>
    <asp:Button ID="publish_Button" runat="server" Text="发布" OnClick="publish_Button_Click" />
  </form>
</body>
</html>
