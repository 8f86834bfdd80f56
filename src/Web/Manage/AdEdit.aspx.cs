/*
 * Edits one advertisement chosen by the id query value. The first request loads the record, fills
 * the form from it and keeps it in ViewState, and later postbacks restore it from there. The
 * publish handler then applies an uploaded image, the priority and the detail text, saves through
 * Advertisement.ChangeAdvertisement, and on success sets the post_result cookie before returning
 * to the ad list.
 */
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using TuanStu.BLL;
using TuanStu.Model;

namespace TuanStu.Web
{
    /// <summary>
    /// Summary description for AdEdit.
    /// </summary>
    public partial class AdEdit : System.Web.UI.Page
    {
        private Advertisement advertisement = new Advertisement();
        private AdvertisementInfo advertisementInfo;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without an id there is nothing to edit, so the user goes back to the list; the
            // return stops the rest of the handler.
            if (Request.QueryString["id"] == null)
            {
                Response.Redirect("~/Manage/AdManage.aspx");
                return;
            }

            if (!IsPostBack)
            {
                // Only the first request reads the database, and the id must be numeric or
                // int.Parse throws.
                int id = int.Parse(Request.QueryString["id"]);
                advertisementInfo = advertisement.GetAdvertisement(id);
                if (advertisementInfo == null)
                {
                    LabelTip.Text = "没有找到指定记录";
                    publish_Button.Enabled = false;
                    return;
                }
                Initialize();
            }
            // Each request builds a new page object, so on postback the field is null here and is
            // refilled from the copy saved on the first load.
            if (this.ViewState["advertisementInfo"] == null)
            {
                this.ViewState["advertisementInfo"] = advertisementInfo;
            }
            else
            {
                advertisementInfo = (AdvertisementInfo)this.ViewState["advertisementInfo"];
            }

        }

        public void Initialize()
        {
            ShopName.Text = advertisementInfo.ShopName.Trim();
            AdvertisementImage.ImageUrl = advertisementInfo.Image;
            Detail_Box.Text = advertisementInfo.Detail.Trim();
            DropDownPriority.SelectedValue = advertisementInfo.Priority.ToString();
        }

        protected void publish_Button_Click(object sender, EventArgs e)
        {
            #region 图片处理
            string tip = "";
            // The stored image is replaced only when a new file was uploaded; otherwise the path
            // restored from ViewState is kept.
            if (ImgUpload.HasFile)
            {
                string directory = ConfigurationManager.AppSettings["AdImgUrl"].ToString();
                string newImageUrl = string.Empty;
                if (!WebUtility.UploadFile(ref ImgUpload, directory, ref newImageUrl, ref tip))
                {
                    LabelTip.Text = "图片上传时发生错误：" + tip;
                    return;
                }
                advertisementInfo.Image = newImageUrl;
            }
            #endregion

            #region 文本处理
            advertisementInfo.Priority = int.Parse(DropDownPriority.SelectedValue);
            advertisementInfo.Detail = Detail_Box.Text.Trim();
            #endregion

            // A return value of 0 counts as failure and leaves the user on the form with a
            // message.
            if (advertisement.ChangeAdvertisement(advertisementInfo) == 0)
            {
                LabelTip.Text = "修改失败！";
                return;
            }
            WebUtility.SetCookies(Context, "post_result", "true", 1);
            Response.Redirect("~/Manage/AdManage.aspx");
        }
    }
}
