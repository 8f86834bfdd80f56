/*
 * Renames one item type. The record is looked up by the id query value on every request, and the
 * first load shows its name. Publishing saves the edited name with ItemType.ChangeType and
 * redirects to the type list with the post_result cookie set.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;

public partial class Manage_TypeEdit : System.Web.UI.Page
{
    //id指type属性
    private int typeId;

    private ItemType itemType = new ItemType();
    private ItemTypeInfo typeInfo;

    protected void Page_Load(object sender, EventArgs e)
    {
        //获取id，无则调转回浏览页面
        if (Request.QueryString["id"] == null)
        {
            Response.Redirect("~/Manage/TypeManage.aspx");
            return;
        }

        // This runs on postbacks too, so publish_Button_Click edits the record as it is stored
        // now; the id must be numeric.
        typeId = int.Parse(Request.QueryString["id"]);
        typeInfo = itemType.GetItemType(typeId);

        if (!IsPostBack)
        {
            if (typeInfo == null)
            {
                Response.Redirect("~/Manage/TypeManage.aspx");
                return;
            }
            LabelTypeName.Text = typeInfo.Name;
            Detail_Box.Text = typeInfo.Name;
        }
    }

    protected void publish_Button_Click(object sender, EventArgs e)
    {
        typeInfo.Name = Detail_Box.Text;

        // An empty name is rejected without calling ChangeType.
        if (!string.IsNullOrEmpty(typeInfo.Name))
        {
            if (itemType.ChangeType(typeInfo) != 0)
            {
                LabelTip.Text = "修改成功！";
                WebUtility.SetCookies(Context, "post_result", "true", 1);
                Response.Redirect("~/Manage/TypeManage.aspx");
            }
            else
            {
                LabelTip.Text = "修改失败！";
            }
        }
        else
        {
            LabelTip.Text = "修改失败！";
        }
    }
}
