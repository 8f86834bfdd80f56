using System;

namespace TuanStu.Model
{
    /// <summary>
    /// 商家图片（管理页面只传递空列表）
    /// </summary>
    [Serializable]
    public class ShopImageInfo
    {
    }
}
