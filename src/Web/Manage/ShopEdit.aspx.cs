/*
 * Edits an existing shop. On the first request it looks the shop up by the numeric id query value,
 * fills the form and the school checkboxes from it, and keeps the record in ViewState. On postback
 * the record comes back from ViewState, and the publish handler overwrites it with any newly
 * uploaded shop or coupon image, the text fields and the ticked schools, then saves it with
 * Shop.ChangeShop. A successful save sets the post_result cookie, which ShopManage reads to show
 * its success alert, and redirects there.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.UI.WebControls;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;

public partial class Manage_ShopEdit : System.Web.UI.Page
{
    Shop shop = new Shop();
    Address address = new Address();
    ShopInfo shopInfo;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == null)
        {
            Response.Redirect("~/Manage/ShopManage.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // A non-numeric id sends the user back to the list instead of raising an error.
            int shopId = -1;
            try
            {
                shopId = int.Parse(Request.QueryString["id"].Trim());
            }
            catch
            {
                Response.Redirect("~/Manage/ShopManage.aspx");
                return;
            }
            shopInfo = shop.GetShop(shopId);
            if (shopInfo == null)
            {
                LabelTip.Text = "没有找到该条指定记录";
                publish_Button.Enabled = false;
                return;
            }
            Initial();
        }
        // The page object is new on every request, so postbacks start with a null field and take
        // the record saved here on the first load.
        if (this.ViewState["shopInfo"] == null)
        {
            this.ViewState["shopInfo"] = shopInfo;
        }
        else
        {
            shopInfo = (ShopInfo)this.ViewState["shopInfo"];
        }
    }

    private void Initial()
    {
        //商家所属大区
        AreaLabel.Text = address.GetAddress(shopInfo.AreaId).Name;
        //绑定复选框--活动学校
        IList<AddressInfo> schools = address.GetSchools(shopInfo.AreaId);
        // Only schools of the shop's own area get a box; the loop below ticks those whose id is in
        // shopInfo.Schools and clears the rest.
        SchoolsCheckBoxList.DataSource = schools;
        SchoolsCheckBoxList.DataTextField = "Name";
        SchoolsCheckBoxList.DataValueField = "AddressId";
        SchoolsCheckBoxList.DataBind();

        //赋值--活动学校
        for (int i = 0; i < SchoolsCheckBoxList.Items.Count; i++)
        {
            if (shopInfo.Schools.Contains(int.Parse(SchoolsCheckBoxList.Items[i].Value)))
            {
                SchoolsCheckBoxList.Items[i].Selected = true;
            }
            else
            {
                SchoolsCheckBoxList.Items[i].Selected = false;
            }
        }
        shop_name_box.Text = shopInfo.Name.Trim();
        shop_info_box.Text = shopInfo.Description.Trim();
        shop_phone_box.Text = shopInfo.Phone.Trim();
        shop_address_box.Text = shopInfo.Address.Trim();
        ShopImg.ImageUrl = shopInfo.Image.Trim();
        CouponImg.ImageUrl = shopInfo.CouponUrl.Trim();
    }

    protected void publish_Button_Click(object sender, EventArgs e)
    {
        //1.上传图片
        string newImageUrl = string.Empty;
        // Both images are optional, and a failed upload stops the handler before ChangeShop is
        // called.
        if (ImgUpload.HasFile)
        {
            string directory = ConfigurationManager.AppSettings["ShopImgUrl"].ToString();
            string tip = "";
            if (!WebUtility.UploadFile(ref ImgUpload, directory, ref newImageUrl, ref tip))
            {
                LabelTip.Text = "图片上传时发生错误：" + tip;
                return;
            }
            shopInfo.Image = newImageUrl;
        }
        string newCouponImageUrl = string.Empty;
        if (CouponUpload.HasFile)
        {
            string directory = ConfigurationManager.AppSettings["CouponImgUrl"].ToString();
            string tip = "";
            if (!WebUtility.UploadFile(ref CouponUpload, directory, ref newCouponImageUrl, ref tip))
            {
                LabelTip.Text = "上传图片时发生错误：" + tip;
                return;
            }
            shopInfo.CouponUrl = newCouponImageUrl;
        }
        //2.修改信息
        //商家名称
        shopInfo.Name = WebUtility.InputText(shop_name_box.Text, 20);
        //商家描述
        shopInfo.Description = WebUtility.InputText(shop_info_box.Text,200);
        //电话
        shopInfo.Phone = WebUtility.InputText(shop_phone_box.Text, 20);
        //地址
        shopInfo.Address = WebUtility.InputText(shop_address_box.Text, 80);
        //活动学校
        List<int> schools = new List<int>();
        // The stored school list is replaced by the ticked boxes in list order; for example, boxes
        // with values 3 and 7 ticked give [3, 7].
        for (int i = 0; i < SchoolsCheckBoxList.Items.Count; i++)
        {
            if (SchoolsCheckBoxList.Items[i].Selected)
            {
                schools.Add(int.Parse(SchoolsCheckBoxList.Items[i].Value));
            }
        }
        shopInfo.Schools = schools;

        //3.写入数据库
        if (shop.ChangeShop(shopInfo) == 0)
        {
            LabelTip.Text = "修改失败！";
            return;
        }
        WebUtility.SetCookies(Context, "post_result", "true", 1);
        Response.Redirect("~/Manage/ShopManage.aspx");
    }

    /// <summary>
    /// Linear scan that returns true at the first element equal to id, and false for an empty list
    /// or when none matches.
    /// </summary>
    private bool CheckInList(IList<int> schools, int id)
    {
        foreach (int i in schools)
        {
            if (i == id)
            {
                return true;
            }
        }
        return false;
    }
}
