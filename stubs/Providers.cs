// Stand-ins for ASP.NET's SqlMembershipProvider, SqlRoleProvider and SqlProfileProvider, which need SQL Server's
// aspnet_* stored procedures: the same jobs over the site's SQLite file (tables in stubs/Users.sql), registered in
// Web.config. Only what the admin pages call is done; every other member throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Provider;
using System.Linq;
using System.Web.Profile;
using System.Web.Security;
using TuanStu.BLL;

namespace TuanStu.Stubs
{
    public class SqliteMembershipProvider : MembershipProvider
    {
        //usernameToMatch为LIKE模式
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            return GetUsers("WHERE UserName LIKE @p0", pageIndex, pageSize, out totalRecords, usernameToMatch);
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            return GetUsers("", pageIndex, pageSize, out totalRecords);
        }

        private MembershipUserCollection GetUsers(string where, int pageIndex, int pageSize, out int totalRecords, params object[] args)
        {
            // The email, password question and comment are always null, every user is approved and
            // not locked out, and the provider user key is the user name. SqlMembershipProvider
            // instead reads these from its tables and keys users by a Guid.
            List<MembershipUser> users = SqlHelper.Query("SELECT * FROM Users " + where + " ORDER BY UserName", r => new MembershipUser(Name,
                (string)r["UserName"], r["UserName"], null, null, null, true, false, Convert.ToDateTime(r["CreationDate"]), DateTime.MinValue,
                Convert.ToDateTime(r["LastActivityDate"]), DateTime.MinValue, DateTime.MinValue), args);
            totalRecords = users.Count;
            MembershipUserCollection page = new MembershipUserCollection();
            // pageIndex and pageSize are not checked, so a negative index gives the first page and
            // a size of 0 gives an empty one, where SqlMembershipProvider throws
            // ArgumentException.
            foreach (MembershipUser user in users.Skip(pageIndex * pageSize).Take(pageSize))
            {
                page.Add(user);
            }
            return page;
        }

        //最近活动在Membership.UserIsOnlineTimeWindow分钟之内的用户数
        public override int GetNumberOfUsersOnline()
        {
            return SqlHelper.Scalar("SELECT COUNT(*) FROM Users WHERE datetime(LastActivityDate) > datetime('now', 'localtime', @p0)",
                "-" + Membership.UserIsOnlineTimeWindow + " minutes");
        }

        /// <summary>
        /// The setter ignores its value and the name is always "/", here and in the role and
        /// profile providers below, unlike the SQL providers, which keep the value that was set.
        /// </summary>
        public override string ApplicationName { get { return "/"; } set { } }
        public override bool EnablePasswordReset => throw new NotSupportedException();
        public override bool EnablePasswordRetrieval => throw new NotSupportedException();
        public override int MaxInvalidPasswordAttempts => throw new NotSupportedException();
        public override int MinRequiredNonAlphanumericCharacters => throw new NotSupportedException();
        public override int MinRequiredPasswordLength => throw new NotSupportedException();
        public override int PasswordAttemptWindow => throw new NotSupportedException();
        public override MembershipPasswordFormat PasswordFormat => throw new NotSupportedException();
        public override string PasswordStrengthRegularExpression => throw new NotSupportedException();
        public override bool RequiresQuestionAndAnswer => throw new NotSupportedException();
        public override bool RequiresUniqueEmail => throw new NotSupportedException();
        public override bool ChangePassword(string username, string oldPassword, string newPassword) => throw new NotSupportedException();
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) => throw new NotSupportedException();
        public override bool DeleteUser(string username, bool deleteAllRelatedData) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override string GetPassword(string username, string answer) => throw new NotSupportedException();
        public override MembershipUser GetUser(string username, bool userIsOnline) => throw new NotSupportedException();
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) => throw new NotSupportedException();
        public override string GetUserNameByEmail(string email) => throw new NotSupportedException();
        public override string ResetPassword(string username, string answer) => throw new NotSupportedException();
        public override bool UnlockUser(string userName) => throw new NotSupportedException();
        public override void UpdateUser(MembershipUser user) => throw new NotSupportedException();
        public override bool ValidateUser(string username, string password) => throw new NotSupportedException();
    }

    public class SqliteRoleProvider : RoleProvider
    {
        public override string[] GetAllRoles()
        {
            return SqlHelper.Query("SELECT RoleName FROM Roles ORDER BY RoleName", r => (string)r[0]).ToArray();
        }

        public override string[] GetUsersInRole(string roleName)
        {
            CheckRole(roleName);
            return SqlHelper.Query("SELECT UserName FROM UsersInRoles WHERE RoleName = @p0 ORDER BY UserName", r => (string)r[0], roleName).ToArray();
        }

        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            ForEachUserInRoles(usernames, roleNames, false, "INSERT INTO UsersInRoles VALUES (@p0, @p1)");
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            ForEachUserInRoles(usernames, roleNames, true, "DELETE FROM UsersInRoles WHERE UserName = @p0 AND RoleName = @p1");
        }

        //角色都存在、每个用户都inRole（在或不在角色中）时，对每个用户和角色执行sql
        private void ForEachUserInRoles(string[] usernames, string[] roleNames, bool inRole, string sql)
        {
            // The name arrays are not checked for null, empty or duplicate entries, which
            // SqlRoleProvider rejects with ArgumentException. Here a user listed twice passes the
            // check, and its statement runs twice.
            foreach (string roleName in roleNames)
            {
                CheckRole(roleName);
                foreach (string username in usernames)
                {
                    if (IsUserInRole(username, roleName) != inRole)
                    {
                        throw new ProviderException("用户" + username + (inRole ? "不在" : "已在") + "角色" + roleName + "中");
                    }
                }
            }
            foreach (string roleName in roleNames)
            {
                foreach (string username in usernames)
                {
                    SqlHelper.Execute(sql, username, roleName);
                }
            }
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            return SqlHelper.Scalar("SELECT COUNT(*) FROM UsersInRoles WHERE UserName = @p0 AND RoleName = @p1", username, roleName) > 0;
        }

        public override void CreateRole(string roleName)
        {
            if (RoleExists(roleName))
            {
                throw new ProviderException("角色" + roleName + "已存在");
            }
            SqlHelper.Execute("INSERT INTO Roles VALUES (@p0)", roleName);
        }

        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            CheckRole(roleName);
            if (throwOnPopulatedRole && GetUsersInRole(roleName).Length > 0)
            {
                throw new ProviderException("角色" + roleName + "内有用户");
            }
            SqlHelper.Execute("DELETE FROM UsersInRoles WHERE RoleName = @p0", roleName);
            return SqlHelper.Execute("DELETE FROM Roles WHERE RoleName = @p0", roleName) > 0;
        }

        public override bool RoleExists(string roleName)
        {
            return SqlHelper.Scalar("SELECT COUNT(*) FROM Roles WHERE RoleName = @p0", roleName) > 0;
        }

        private void CheckRole(string roleName)
        {
            if (!RoleExists(roleName))
            {
                throw new ProviderException("角色" + roleName + "不存在");
            }
        }

        public override string ApplicationName { get { return "/"; } set { } }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) => throw new NotSupportedException();
        public override string[] GetRolesForUser(string username) => throw new NotSupportedException();
    }

    public class SqliteProfileProvider : ProfileProvider
    {
        //context["UserName"]为用户名；没有保存的属性取其默认值
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                string stored = SqlHelper.Query("SELECT PropertyValue FROM Profiles WHERE UserName = @p0 AND PropertyName = @p1",
                    r => (string)r[0], context["UserName"], property.Name).FirstOrDefault();
                // Values are stored with Convert.ToString and read back with Convert.ChangeType,
                // so only types those methods can convert survive the round trip.
                // SqlProfileProvider instead serializes each value by its property's SerializeAs
                // setting.
                value.PropertyValue = Convert.ChangeType(stored ?? property.DefaultValue, property.PropertyType);
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            foreach (SettingsPropertyValue value in collection)
            {
                if (value.IsDirty)
                {
                    SqlHelper.Execute("INSERT OR REPLACE INTO Profiles VALUES (@p0, @p1, @p2)", context["UserName"], value.Name, Convert.ToString(value.PropertyValue));
                }
            }
        }

        public override string ApplicationName { get { return "/"; } set { } }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) => throw new NotSupportedException();
        public override int DeleteProfiles(ProfileInfoCollection profiles) => throw new NotSupportedException();
        public override int DeleteProfiles(string[] usernames) => throw new NotSupportedException();
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) => throw new NotSupportedException();
    }
}
