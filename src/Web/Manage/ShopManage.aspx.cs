/*
 * Lists, searches, adds, disables and restores shops for administrators. The first load binds the
 * area and type filters, the add form's area radio list with its school checkboxes and the
 * ShopManager users who own no shop yet, then shows one page of shops. Filter, paging and command
 * handlers all rebind through RepShopListDataBind, which rereads the filters and the CurrentPage
 * label each time. The add form uploads optional images, builds a ShopInfo and saves it with
 * Shop.AddShop. A successful add, like a save on ShopEdit, sets a post_result cookie that the next
 * first load turns into a one-time alert.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using TuanStu.BLL;
using TuanStu.Model;

namespace TuanStu.Web
{
    public partial class Manage_ShopManage : System.Web.UI.Page
    {
        Address address = new Address();
        Shop shop = new Shop();
        ShopType shopType = new ShopType();
        /// <summary>
        /// Wraps the full shop list so the repeater shows only one page of it; it is configured
        /// again on every bind.
        /// </summary>
        PagedDataSource pd = new PagedDataSource();

        /// <summary>
        /// 扩大一个范围，作为repeater中访问相关链接的区域属性
        /// </summary>
        public string thisShopType = "";

        /// <summary>
        /// Both filters start at -1 on every request and get real values only from GetCurrentArea.
        /// </summary>
        private int currentArea = -1;
        private int currentType = -1;

        private string[] shopManagers;

        private ProfileHelper profileHelper = new ProfileHelper();

        /// <summary>
        /// Indexed by ShopTypeId to choose the public page a shop links to: type 3 gives "Medium",
        /// so shop 42 links to ~/Medium.aspx?id=42. Types 1 and 2 share the Shop page, and a type
        /// id must lie in 0–5 to index this array.
        /// </summary>
        private String[] shopFlagName = { "none", "Shop", "Shop", "Medium", "Life", "Hotel" };


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //获取用户操作的Cookies
                string cookies = WebUtility.GetCookies(Context, "post_result");
                // The cookie is set by a successful add or edit just before redirecting here, and
                // resetting it to "false" makes the alert show only once.
                if (!string.IsNullOrEmpty(cookies) && cookies.Equals("true"))
                {
                    //删除该条Cookies
                    WebUtility.SetCookies(Context, "post_result", "false", 1);
                    //输出添加成功弹框
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "", "alert(\"发布、修改成功\");", true);
                }

                ShopDataBind();
            }
        }

        //设置页面
        private void ShopDataBind()
        {
            if (address == null)
            {
                address = new Address();
            }
            if (shopType == null)
            {
                shopType = new ShopType();
            }
            //地区radioButton
            area_radio.DataSource = address.GetAreas();
            area_radio.DataValueField = "AddressId";
            area_radio.DataTextField = "Name";
            area_radio.DataBind();
            // The first area must be selected before the school binding below, because GetSchools
            // reads area_radio.SelectedValue.
            area_radio.SelectedIndex = 0;
            //地区
            shop_area_list.DataSource = address.GetAreas();
            shop_area_list.DataValueField = "AddressId";
            shop_area_list.DataTextField = "Name";
            shop_area_list.DataBind();
            //绑定类型
            DropDownList_type.DataSource = shopType.GetAllType();
            DropDownList_type.DataValueField = "Id";
            DropDownList_type.DataTextField = "TypeName";
            DropDownList_type.DataBind();
            //绑定类型
            DropDownListShopType.DataSource = shopType.GetAllType();
            DropDownListShopType.DataValueField = "Id";
            DropDownListShopType.DataTextField = "TypeName";
            DropDownListShopType.DataBind();
            //检测未绑定账户的角色
            shopManagers = Roles.GetUsersInRole("ShopManager");
            List<string> freeManagers = new List<string>();
            // A ShopManager counts as free when GetShopByBossId finds no shop for the user id in
            // their profile; only free managers are offered as the new shop's owner.
            foreach (string manager in shopManagers)
            {
                int userId = ((ProfileCommon)Context.Profile).GetProfile(manager).UserId;
                if (shop.GetShopByBossId(userId) == null)
                {
                    freeManagers.Add(manager);
                }
            }
                
            ListBoxShopManagers.DataSource = freeManagers;
            ListBoxShopManagers.DataBind();
            
            //复选框--活动学校
            try
            {
                IList<AddressInfo> schools = address.GetSchools(int.Parse(area_radio.SelectedValue));
                SchoolsCheckBoxList.DataSource = schools;
                SchoolsCheckBoxList.DataTextField = "Name";
                SchoolsCheckBoxList.DataValueField = "AddressId";
                SchoolsCheckBoxList.DataBind();
            }
            catch (Exception e)
            {
                // If loading the schools fails, the message is shown and the shop list is left
                // unbound for this request.
                LabelTip.Text = "发生错误：" + e.Message;
                return;
            }
           
            RepShopListDataBind();
        }

        protected void area_radio_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the area in the add form reloads its school boxes, which clears any ticks
            // made for the previous area.
            IList<AddressInfo> schools = address.GetSchools(int.Parse(area_radio.SelectedValue));
            SchoolsCheckBoxList.DataSource = schools;
            SchoolsCheckBoxList.DataTextField = "Name";
            SchoolsCheckBoxList.DataValueField = "AddressId";
            SchoolsCheckBoxList.DataBind();
        }

        //以地区更新商家列表
        protected void shop_area_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Filter changes restart at page 1, since the old page number may exceed the new page
            // count.
            CurrentPage.Text = "1";
            RepShopListDataBind();
        }

        //设定商家列表的数据绑定
        private void RepShopListDataBind()
        {
            //根据地区和类型刷新shop列表
            GetCurrentArea();

            // Both filters are read from the dropdowns each time, so every handler that rebinds
            // sees their current selection.
            pd.DataSource = shop.GetShopsByAreaAndType(currentArea,currentType);
            pd.AllowPaging = true;
            pd.PageSize = 10;
            //设置当前页面索引数（翻页后将-1）
            pd.CurrentPageIndex = int.Parse(CurrentPage.Text.Trim()) - 1;

            shop_list_repeater.DataSource = pd;
            shop_list_repeater.DataBind();

            PageCount.Text = pd.PageCount.ToString();

            // Worked case: 23 shops at 10 per page give 3 pages. On index 0 Previous is hidden,
            // and on index 2, where 2 + 1 >= 3, Next is hidden.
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
        
        protected void Shop_Command(object sender, CommandEventArgs e)
        {
            if (shop == null)
            {
                shop = new Shop();
            }
            string actionName = e.CommandName;
            // CommandArgument must be a numeric shop id. Edit leaves through Response.Redirect,
            // which ends the request, so the rebind after the switch runs only for Delete, Recover
            // and unknown commands.
            int shopId = int.Parse(e.CommandArgument.ToString());
            switch (actionName)
            {
                case "Edit":
                    Response.Redirect("~/Manage/ShopEdit.aspx?id="+shopId);
                    break;
                case "Delete":
                    // Delete and Recover differ only in the flag passed to DisabledShop.
                    shop.DisabledShop(shopId, true);
                    break;
                case "Recover":
                    shop.DisabledShop(shopId, false);
                    break;
                default:
                    break;
            }
            RepShopListDataBind();
        }

        //根据搜索关键字绑定商家列表
        protected void shop_serch_button_Click(object sender, EventArgs e)
        {
            // The area is -1 at the start of every request, so it is read here. The search ignores
            // the type filter and bypasses the pager, leaving the page count and buttons as they
            // were.
            if(currentArea==-1)
                GetCurrentArea();
            if (shop == null)
            {
                shop = new Shop();
            }
            string searchContext = WebUtility.InputText(shop_search_box.Text.Trim(),20);
            shop_list_repeater.DataSource = shop.GetShopsBySearch(currentArea,searchContext);
            shop_list_repeater.DataBind();
        }

        //读入当前是哪个地区
        private void GetCurrentArea()
        {
            currentArea = int.Parse(shop_area_list.SelectedValue);
            currentType = int.Parse(DropDownList_type.SelectedValue);
        }

        //发布或修改--前台（组成包裹）

        protected void publish_Button_Click(object sender, EventArgs e)
        {
            if (shop == null)
            {
                shop = new Shop();
            }

            // All four text boxes must be filled, while images and schools are optional; a missing
            // upload leaves its file name empty.
            if (!string.IsNullOrEmpty(shop_name_box.Text) && !string.IsNullOrEmpty(shop_info_box.Text) && !string.IsNullOrEmpty(shop_phone_box.Text) && !string.IsNullOrEmpty(shop_address_box.Text))
            {
                //1、图片上传
                String img_filename = "";
                if (ImgUpload.HasFile)
                {
                    string directory = ConfigurationManager.AppSettings["ShopImgUrl"].ToString();
                    string tip = "";
                    if (!WebUtility.UploadFile(ref ImgUpload, directory, ref img_filename, ref tip))
                    {
                        LabelTip.Text = "上传图片时发生错误：" + tip;
                        return;
                    }
                }
                String coupon_img_filename = "";
                if (CouponUpload.HasFile)
                {
                    string directory = ConfigurationManager.AppSettings["CouponImgUrl"].ToString();
                    string tip = "";
                    if (!WebUtility.UploadFile(ref CouponUpload, directory, ref coupon_img_filename, ref tip))
                    {
                        LabelTip.Text = "上传图片时发生错误：" + tip;
                        return;
                    }
                }

                //2、保存表单数据
                //shop名称
                string shop_name = WebUtility.InputText(shop_name_box.Text, 20);
                //shop描述
                string shop_info = WebUtility.InputText(shop_info_box.Text, 200);
                //shop电话
                string shop_phone = WebUtility.InputText(shop_phone_box.Text, 20);
                //shop地址
                string shop_address = WebUtility.InputText(shop_address_box.Text, 80);
                //学校id表
                IList<int> schools = new List<int>();
                for (int i = 0; i < SchoolsCheckBoxList.Items.Count; i++)
                {
                    if (SchoolsCheckBoxList.Items[i].Selected)
                    {
                        schools.Add(int.Parse(SchoolsCheckBoxList.Items[i].Value));
                    }
                }
                if(profileHelper==null){
                    profileHelper=new ProfileHelper();
                }
                // The owner comes from the free ShopManager list, and when nothing is selected
                // SelectedValue is an empty string.
                int managerId = profileHelper.GetUserIdByName(ListBoxShopManagers.SelectedValue);
                //整合数据
                ShopInfo info = new ShopInfo(int.MinValue,
                    int.Parse(area_radio.SelectedValue),
                    shop_name, 
                    shop_info, 
                    img_filename, 
                    shop_phone, 
                    shop_address, 
                    true, 
                    managerId, 
                    int.Parse(DropDownListShopType.SelectedValue),
                    0,
                    0,
                    schools,
                    new List<ShopImageInfo>(), 
                    "暂无公告",
                    coupon_img_filename);
                // A return value of 0 counts as failure; any other value counts as success.
                int newShopId=shop.AddShop(info);
                if (newShopId == 0)
                {
                    LabelTip.Text = "添加失败，请检查输入是否完整！";
                    return;
                }

                WebUtility.SetCookies(Context, "post_result", "true", 1);
                // Redirecting rather than rebinding makes the next request a first load, which
                // rebuilds the form and shows the success alert from the cookie.
                Response.Redirect("ShopManage.aspx");
            }
            else
            {
                LabelTip.Text = "添加失败，请检查输入是否完整！";
            }

        }

        //根据类型刷新shop
        protected void DropDownList_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            CurrentPage.Text = "1";
            RepShopListDataBind();
        }

        //翻页控制
        #region 翻页控制

        protected void PreviewButton_Click(object sender, EventArgs e)
        {
            // RepShopListDataBind hides Previous on the first page and Next on the last, so these
            // buttons are only offered while the result stays within 1 to PageCount.
            CurrentPage.Text = (int.Parse(CurrentPage.Text.Trim()) - 1).ToString();
            RepShopListDataBind();
        }
        protected void NextButton_Click(object sender, EventArgs e)
        {
            CurrentPage.Text = (int.Parse(CurrentPage.Text.Trim()) + 1).ToString();
            RepShopListDataBind();
        }

        #endregion

        protected void shop_list_repeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no shop, so only data rows get a link.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                HyperLink hlinkedURL = e.Item.FindControl("LinkShopName") as HyperLink;
                ShopInfo thisShop = e.Item.DataItem as ShopInfo;
                thisShopType = shopFlagName[thisShop.ShopTypeId];
                hlinkedURL.NavigateUrl = string.Format("~/{0}.aspx?id={1}", thisShopType, thisShop.ShopId);
            }
        }
    }
}
