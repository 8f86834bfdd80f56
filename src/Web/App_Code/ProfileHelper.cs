/*
 * ProfileBase.Create builds the profile for that name through the configured profile provider, and
 * the cast to ProfileCommon exposes its UserId.
 */
using System.Web.Profile;

namespace TuanStu.Web
{
    /// <summary>
    /// 读取用户的Profile
    /// </summary>
    public class ProfileHelper
    {
        //用户Profile中的UserId，未保存时为0
        public int GetUserIdByName(string name)
        {
            return ((ProfileCommon)ProfileBase.Create(name)).UserId;
        }
    }
}
