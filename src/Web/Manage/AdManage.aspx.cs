/*
 * Runs the advertisement admin page: on first load it fills area, shop-type and type filters, the
 * shop drop-down and a ten-per-page list of advertisements, and it shows a one-time alert when a
 * post_result cookie says the last save worked. Area and type choices narrow the shop drop-down
 * through ShopListDataBind. Publishing builds an AdvertisementInfo from the chosen shop, an
 * optional uploaded image and the form fields, stores it, sets the cookie and redirects back here.
 * Row commands edit, disable or restore an advertisement, and the search button rebinds the list
 * from priority, type and name filters. The BLL objects are created fresh for every request, since
 * the page object is.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using TuanStu;
using TuanStu.BLL;
using TuanStu.Model;


namespace TuanStu.Web
{    
    public partial class Manage_AdManage : System.Web.UI.Page
    {
        /// <summary>
        /// Paging wrapper rebuilt every request; the current page lives only in the CurrentPage
        /// label, so RepeaterDataBind must copy it in before binding.
        /// </summary>
        PagedDataSource pd = new PagedDataSource();
        private Advertisement advertisement = new Advertisement();
        private Shop shop = new Shop();
        private Address address = new Address();
        private ShopType shopType = new ShopType();

        /// <summary>
        /// Overwritten by ShopListDataBind on every call; 0 there means no area or type could be
        /// read.
        /// </summary>
        int areaId = -1;
        int typeId = -1;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //从COOKIE 中判断发布、修改 成功没有
                string cookies = WebUtility.GetCookies(this.Context, "post_result");
                // Post-redirect-get handshake: a successful save sets post_result to true and
                // redirects, and this first GET resets it to false before alerting, so refreshing
                // the page does not alert again.
                if (!string.IsNullOrEmpty(cookies) && cookies.Equals("true"))
                {
                    WebUtility.SetCookies(this.Context, "post_result", "false", 1);
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "", "alert(\"发布、修改成功\");", true);
                }
                AdDataBind();
            }
        }
        private void AdDataBind()
        {
            if (shop == null) shop = new global::TuanStu.BLL.Shop();
            if (address == null) address = new global::TuanStu.BLL.Address();
            //获得地区信息，数据绑定
            area_radio.DataSource = address.GetAreas();
            area_radio.DataValueField = "AddressId";
            area_radio.DataTextField = "Name";
            area_radio.DataBind();
            // Selecting the first area and first type gives ShopListDataBind, called below, a
            // value for both filters.
            area_radio.SelectedIndex = 0;

            //获得商铺类型
            RadioButtonTypeList.DataSource = shopType.GetAllType();
            RadioButtonTypeList.DataValueField = "Id";  //类型Flag
            RadioButtonTypeList.DataTextField = "TypeName";     //类型名称
            RadioButtonTypeList.DataBind();
            RadioButtonTypeList.SelectedIndex = 0;

            // Same type list as the radio list, used by the search filter; no item is preselected
            // here.
            DropListType.DataSource = shopType.GetAllType();
            DropListType.DataValueField = "Id";//数值
            DropListType.DataTextField = "TypeName";//绑定类型名称
            DropListType.DataBind();

            //把结束时间的日历控件设为当前时间
            CalendarEndDate.SelectedDate = DateTime.Today;

            // Order matters: both filter lists must be bound and selected before the shop list
            // reads them.
            ShopListDataBind();
            RepeaterDataBind();
        }
        private void RepeaterDataBind()
        {
            //获得所有没删除的广告
            pd.DataSource = advertisement.GetAdvertisements(-1, true);
            pd.AllowPaging = true;
            pd.PageSize = 10;       //每页10行
            // CurrentPage holds a 1-based page number while CurrentPageIndex is 0-based; for
            // example, text "3" gives index 2.
            pd.CurrentPageIndex = int.Parse(CurrentPage.Text.Trim()) - 1;
            Ad_list_repeater.DataSource = pd;
            Ad_list_repeater.DataBind();
            //设置总页数
            PageCount.Text = pd.PageCount.ToString();
            // With 25 advertisements PageCount is 3; on index 2 Previous is shown and, since 2 + 1
            // >= 3, Next is hidden.
            if (pd.CurrentPageIndex <= 0)
            {
                PreviewButton.Visible = false;
            }
            else
            {
                PreviewButton.Visible = true;
            }
            if (pd.CurrentPageIndex + 1 >= pd.PageCount)
            {
                NextButton.Visible = false;
            }
            else
            {
                NextButton.Visible = true;
            }
        }
        protected void PreviewButton_Click(object sender, EventArgs e)
        {
            // Only changes the label; RepeaterDataBind turns it into the page index. The button is
            // hidden on the first page, so the UI keeps the number from dropping below 1.
            CurrentPage.Text = ((int.Parse(CurrentPage.Text.Trim()) - 1)).ToString();
            RepeaterDataBind();
        }
        protected void NextButton_Click(object sender, EventArgs e)
        {
            CurrentPage.Text = ((int.Parse(CurrentPage.Text.Trim()) + 1)).ToString();
            RepeaterDataBind();
        }

       
        protected void area_radio_CheckedChanged(object sender, EventArgs e)
        {
            ShopListDataBind();
        }

        #region    发布按钮

        protected void publish_Button_Click(object sender, EventArgs e)
        {
            if (shop == null) shop = new global::TuanStu.BLL.Shop();
            // Both a shop and some detail text are required; otherwise only the tip label is set.
            if (!string.IsNullOrEmpty(DropList_ShopList.SelectedValue) && !string.IsNullOrEmpty(Detail_Box.Text))
            {
                #region    赋值
                int shopId = int.Parse(WebUtility.InputText(DropList_ShopList.SelectedValue, 50));       //用户选择的商铺名
                // Shop name and type come from the stored shop record, not from the filter radio
                // lists.
                ShopInfo si = shop.GetShop(shopId);
                string shopName = si.Name;
                string detail = WebUtility.InputText(Detail_Box.Text, 200);
                int shopTypeId = si.ShopTypeId;
                int AdPriority = int.Parse(DropDownPriority.SelectedValue);
                // Stays empty when no file is uploaded, so an advertisement can be saved without
                // an image.
                string imgurl = "";
                DateTime endDate = CalendarEndDate.SelectedDate;
                #endregion
                #region    上传文件
                if (ImgUpload.HasFile)
                {
                    string save_path = ConfigurationManager.AppSettings["AdImgUrl"].ToString();        //存储路径
                    string error_message = "";
                    // On a failed upload the error is shown and the method returns before anything
                    // is inserted; on success UploadFile fills imgurl through the ref parameter.
                    if (WebUtility.UploadFile(ref ImgUpload, save_path, ref imgurl, ref error_message)==false)
                    {
                        LabelTip.Text = error_message;
                        return;
                    }
                }

                #endregion


                // Start date is the current time and the end date is whatever the calendar holds,
                // which is today by default.
                AdvertisementInfo ai = new AdvertisementInfo(int.MinValue, shopId, shopName, shopTypeId, detail, imgurl, AdPriority, System.DateTime.Now, endDate, true);
                if (advertisement == null) advertisement = new global::TuanStu.BLL.Advertisement();
                // A non-zero result counts as success; the cookie then lets the reloaded page show
                // its alert.
                if (advertisement.InsertAvertisement(ai) != 0)
                {
                    //存储COOKIE
                    WebUtility.SetCookies(this.Context, "post_result", "true", 1);
                    Response.Redirect("~/Manage/AdManage.aspx");
                }
            }
            else
            {
                LabelTip.Text = "添加失败，请确认填写内容正确！";
            }
        }

        #endregion


        #region     编辑按钮

        protected void Ad_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            if (advertisement == null) advertisement = new Advertisement();
            string actionName = e.CommandName;
            // CommandArgument must hold an integer advertisement id, otherwise int.Parse throws.
            int id = int.Parse(e.CommandArgument.ToString());
            
            // Response.Redirect ends the response by default, so Edit never reaches the reload
            // after the switch; Delete, Recover and unknown names all end in that reload.
            switch (actionName)
            {
                case "Edit":
                    Response.Redirect("~/Manage/AdEdit.aspx?id=" + id);
                    break;
                case "Delete":
                    // Delete and Recover both call DisabledAdvertisement, passing true to disable
                    // and false to restore.
                    advertisement.DisabledAdvertisement(id, true);
                    break;
                case "Recover":
                    advertisement.DisabledAdvertisement(id, false);
                    break;
            }
            //重新绑定数据
            Response.Redirect("~/Manage/AdManage.aspx");
        }

        #endregion

        protected void RadioButtonTypeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShopListDataBind();
        }
        private void ShopListDataBind()
        {
            // A missing selection or a non-numeric value falls back to 0, which is treated as "not
            // chosen" below.
            try { areaId = int.Parse(area_radio.SelectedItem.Value); }
            catch { areaId = 0; }
            try { typeId = int.Parse(RadioButtonTypeList.SelectedItem.Value); }
            catch { typeId = 0; }
            // Picks the narrowest query available: area 3 with type 0 uses GetShopsByArea(3), and
            // with both 0 the method returns and the drop-down keeps its current items.
            if (areaId != 0 && typeId != 0)
            {
                //两者都选了
                DropList_ShopList.DataSource = shop.GetShopsByAreaAndType(areaId, typeId);
            }
            else if (areaId != 0)
            {
                //只选择了地区
                DropList_ShopList.DataSource = shop.GetShopsByArea(areaId);
            }
            else if (typeId != 0)
            {
                //只选择了分类
                DropList_ShopList.DataSource = shop.GetShopByType(typeId);
            }
            else return;
            DropList_ShopList.DataTextField = "Name";
            DropList_ShopList.DataValueField = "ShopId";
            DropList_ShopList.DataBind();
            
        }
        //搜索结果
        protected void BUTTON_SEARCH_Click(object sender, EventArgs e)
        {
            int p_min = 0;
            int p_max = 0;
            int type = 0;
            string shopname = "";
            // Blank or non-numeric priority bounds become 0 before being passed to the BLL query.
            try { p_min = int.Parse(TextBoxPriorityMin.Text); }
            catch { p_min = 0; }
            try { p_max = int.Parse(TextBoxPriorityMax.Text); }
            catch
            { p_max = 0; }

            // Unlike the priorities, the type value is parsed without a fallback.
            type = int.Parse(DropListType.SelectedValue);
            shopname = TextBoxShopName.Text;

            if (advertisement == null) advertisement = new global::TuanStu.BLL.Advertisement();
            IList<AdvertisementInfo> list = null;
            if (!string.IsNullOrEmpty(shopname))//如果有店铺名的要求
            {
                 list = new List<AdvertisementInfo>();
                foreach(AdvertisementInfo ai in advertisement.GetAdvertisementsByPriorityAndType(p_min, p_max, type, -1, true))
                {
                    // When a name is given, results are filtered here, keeping an ad whose detail
                    // or shop name contains the text; string.Contains is case-sensitive. This
                    // branch passes -1 where the other passes 50.
                    if (ai.Detail.Contains(shopname) || ai.ShopName.Contains(shopname))
                    {
                        list.Add(ai);
                    }
                }
            }
            else
            {
                list = advertisement.GetAdvertisementsByPriorityAndType(p_min, p_max, type, 50, true);
            }
            // Binds the list directly rather than through the PagedDataSource, so the page count
            // label and paging buttons keep their earlier state.
            Ad_list_repeater.DataSource = list;

            Ad_list_repeater.DataBind();
        }
    }
}
