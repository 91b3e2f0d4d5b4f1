/*
 * User entity that adds login fields to Accessor. Each scalar setter brackets the write with
 * change reports, as the base properties do. The default group and role are navigation properties,
 * exposed to IUser as read-only through explicit implementations.
 */
using System.Data.Objects.DataClasses;

namespace Wit.Organizations
{
    /// <summary>
    /// 用户实体，Name为登录名称
    /// </summary>
    public class User : Accessor, IUser
    {
        private string userName;
        private string password;
        private bool isLogin;
        private string loginIP;

        [EdmScalarProperty]
        public string UserName
        {
            get { return userName; }
            set
            {
                ReportPropertyChanging("UserName");
                userName = value;
                ReportPropertyChanged("UserName");
            }
        }

        [EdmScalarProperty]
        public string Password
        {
            get { return password; }
            set
            {
                ReportPropertyChanging("Password");
                password = value;
                ReportPropertyChanged("Password");
            }
        }

        [EdmScalarProperty]
        public bool IsLogin
        {
            get { return isLogin; }
            set
            {
                ReportPropertyChanging("IsLogin");
                isLogin = value;
                ReportPropertyChanged("IsLogin");
            }
        }

        [EdmScalarProperty]
        public string LoginIP
        {
            get { return loginIP; }
            set
            {
                ReportPropertyChanging("LoginIP");
                loginIP = value;
                ReportPropertyChanged("LoginIP");
            }
        }

        [EdmRelationshipNavigationProperty]
        public Group DefaultGroup { get; set; }

        [EdmRelationshipNavigationProperty]
        public Role DefaultRole { get; set; }

        /// <summary>
        /// This explicit implementation satisfies IUser's getter-only IGroup property. The public
        /// property keeps the concrete Group type and a setter for the entity model. A Group
        /// returns as IGroup implicitly because Group implements IGroup.
        /// </summary>
        IGroup IUser.DefaultGroup
        {
            get { return DefaultGroup; }
        }

        IRole IUser.DefaultRole
        {
            get { return DefaultRole; }
        }
    }
}
