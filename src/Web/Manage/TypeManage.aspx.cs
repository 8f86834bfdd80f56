/*
 * Runs the item-type admin page: it lists shop types in a radio list and a drop-down keyed by
 * FlagName, and shows the item types that belong to the selected shop type. Changing the radio
 * choice reloads that list. The add command stores a new item type under the drop-down's shop
 * type, and the edit command redirects to the edit page. A post_result cookie set after a
 * successful add triggers a one-time alert on the next first load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.DynamicData;

using TuanStu;
using TuanStu.BLL;
using TuanStu.Model;

public partial class Manage_TypeManage : System.Web.UI.Page 
{   
    private ItemType itemType=new ItemType();
    /// <summary>
    /// Auto-property with no initializer, so it is null on every request until a handler creates
    /// it.
    /// </summary>
    private ShopType shopType { get; set; }
   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            #region COOKIE
            string cookies = TuanStu.Web.WebUtility.GetCookies(this.Context, "post_result");
            if (!string.IsNullOrEmpty(cookies) && cookies.Equals("true"))
            {
                TuanStu.Web.WebUtility.SetCookies(this.Context, "post_result", "false", 1);
                ClientScript.RegisterClientScriptBlock(this.GetType(), "", "alert(\"发布、修改成功\");", true);
            }
            #endregion
            TypeDataBind();
        }
	}
    #region 数据绑定
    private void TypeDataBind()
    {
        if (itemType == null) itemType = new ItemType();
        if (shopType == null) shopType = new ShopType();
        RadioButtonListShopType.DataSource = shopType.GetAllType();
        RadioButtonListShopType.DataTextField = "TypeName";
        // Values are FlagName, not Id; GetTypesByBelongs and each new ItemTypeInfo use this flag.
        RadioButtonListShopType.DataValueField = "FlagName";
        RadioButtonListShopType.DataBind();
        RadioButtonListShopType.SelectedIndex = 0;

        DropDownListShopType.DataSource = shopType.GetAllType();
        DropDownListShopType.DataTextField = "TypeName";
        DropDownListShopType.DataValueField = "FlagName";
        DropDownListShopType.DataBind();

        RadioButtonListShopType.SelectedIndex = 0;

        // Any failure here is swallowed, leaving the item-type list unbound.
        try
        {
            RepItemType.DataSource = itemType.GetTypesByBelongs(RadioButtonListShopType.SelectedItem.Value);  //类型Flag
            RepItemType.DataBind();
        }
        catch { }
    }
    #endregion
    #region 按钮单击事件
    protected void ButtonControl_Command(object sender, CommandEventArgs e)
    {
        try
        {
            if (itemType == null) itemType = new ItemType();
            if (shopType == null) shopType = new ShopType();
            int id = int.Parse(e.CommandArgument.ToString());
            // Only EditForItem redirects to the edit page; other command names fall through to the
            // reload at the end.
            switch (e.CommandName)
            {
                case "EditForItem":
                    Response.Redirect(string.Format("~/Manage/TypeEdit.aspx?id={0}",id));
                    break;
                    
            }
        }
        catch (System.Exception f)
        {
            LabelTip.Text = "发生未知错误" + f.Message;
            return;
        }
        ClientScript.RegisterClientScriptBlock(this.Page.ClientScript.GetType(), "succeed", "<script>alert(\"删除成功\");</script>");
        Response.Redirect("~/Manage/TypeManage.aspx");
    }
    #endregion
    #region 添加按钮被点击   
    protected void AddButton_Command(object sender, CommandEventArgs e)
    {
        try
        {
            if (itemType == null) itemType = new ItemType();
            if (shopType == null) shopType = new ShopType();
            string type_name = string.Empty;
            string belongs = string.Empty;
            switch(e.CommandName)
            {
                case "addItemType":
                    // An empty name sets the tip and returns without saving or reloading.
                    if (string.IsNullOrEmpty(TextBoxItemTypeName.Text))
                    {
                        LabelTip.Text = "类型名称不能为空";
                        return;
                    }
                    else
                    {
                        belongs = DropDownListShopType.SelectedItem.Value;
                        type_name = TuanStu.Web.WebUtility.InputText(TextBoxItemTypeName.Text, 20);

                        

                        // A non-zero result sets the cookie that makes the reloaded page alert;
                        // the reload below happens either way.
                        if (itemType.AddType(new ItemTypeInfo(type_name, belongs)) != 0)
                        {
                            //存储COOKIE
                            TuanStu.Web.WebUtility.SetCookies(this.Context, "post_result", "true", 1);

                        }
                    }
                    break;
                // Unknown command names return without saving or reloading.
                default:
                    return;
            }
        }
        catch (System.Exception f)
        {
            LabelTip.Text = "发生未知错误:"+f.Message;
            return;
        }
        ClientScript.RegisterClientScriptBlock(this.GetType(), "succeed", "<script>alert('添加成功');</script>");
        Response.Redirect("~/Manage/TypeManage.aspx");
    }
    #endregion



    protected void RadioButtonListShopType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Re-reads the item types for the newly chosen shop-type flag, using the itemType field
        // created with the page object.
        RepItemType.DataSource = itemType.GetTypesByBelongs(RadioButtonListShopType.SelectedItem.Value);  //类型Flag
        RepItemType.DataBind();
    }
    
   
}
