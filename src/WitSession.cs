/*
 * Holds the login state of the running system: the current user, group and role, a status text,
 * and events for login, logout and status changes. In a desktop process, one shared instance is
 * created on demand; when IsWebSession is set, Instance reads the object from the ASP.NET session
 * instead. Login runs the security checker, looks the user up through the "User" manager, records
 * the login on the user and fires SessionLogined. Logout reverses this and then runs the logout
 * check.
 */
using System;
using Wit.Window;
using Wit.Organizations;
using Wit.Services;
using Wit.Window.Dialog;
using System.Data.Common;
using System.Web;
using Wit.Log;
using Wit.SessionCheck;


namespace Wit
{
    /// <summary>
    /// WitSession对象，服务于整个系统的会话状态
    /// </summary>
    public class WitSession
    {
        #region "Event"

        /// <summary>
        /// 主界面状态变化事件，此时状态状态比如导航条显示新的值
        /// </summary>
        public event SessionStateChangedHandle SessionStateChanged;
        /// <summary>
        /// 成功登录后将调用的事件
        /// </summary>
        public event SessionLoginedHandle SessionLogined;
        /// <summary>
        /// 注销
        /// </summary>
        public event SessionLogoutedHandle SessionLogouted;

        #endregion

        #region "Field"

        protected bool isLogined = false;
        protected IUser curUser = null;
        protected IGroup curGroup = null;
        protected IRole curRole = null;
        /// <summary>
        /// Static, so switching web mode affects every caller in the process.
        /// </summary>
        protected static bool isWebSession=false;
        protected string state = "";
        protected static WitSession session = null;
        
        #endregion

        #region "Constructor"

        /// <summary>
        /// 构造函数
        /// </summary>
        private WitSession() 
        { 
        }
        #endregion

        #region "Property"

        /// <summary>
        /// 访问Session对象
        /// </summary>
        public static WitSession Instance
        {
            get
            {
                // In web mode the object comes from the HTTP session key "WitSession"; nothing is
                // created here, so the result is null when no WitSession is stored under that key.
                if (IsWebSession)
                    return HttpContext.Current.Session["WitSession"] as WitSession;
                else
                    if (session == null)
                        session = new WitSession();
                return session;
            }
        }
        /// <summary>
        /// 创建一个新的Session对象。
        /// </summary>
        /// <returns>返回一个新的Session对象</returns>
        public static WitSession CreateInstance()
        {
            // The new object is stored neither in the static field nor in the web session.
            return new WitSession();
        }

        /// <summary>
        /// 设置Session对象是否是WEB应用程序Session
        /// </summary>
        public static bool IsWebSession
        {
            get
            {
                return isWebSession;
            }
            set
            {
                isWebSession = value;
            }
        }

        /// <summary>
        /// 获取当前登录用户，如果没有登录则返回Null
        /// </summary>
        public virtual IUser CurrentUser
        {
            get
            {
                return curUser;
            }
            set
            {
                curUser = value;
            }
        }

        /// <summary>
        /// 获取当前登录用户组，如果没有登录则返回Null
        /// </summary>
        public virtual IGroup CurrentGroup
        {
            get
            {
                return curGroup;
            }
            set
            {
                // Changing the group raises no event, unlike CurrentRole.
                if (curGroup != value )
                {
                    curGroup = value;

                }
            }
        }

        /// <summary>
        /// 获取当前登录用户角色，如果没有登录则返回Null
        /// </summary>
        public virtual IRole CurrentRole
        {
            get
            {
                return curRole;
            }
            set
            {
                // Assigning a different role fires SessionLogined again; assigning the same role
                // fires nothing.
                if (curRole != value )
                {
                    curRole = value;
                    OnSessionLogined();
                }
            }
        }

        /// <summary>
        /// 触发SessionLogined事件
        /// </summary>
        public void OnSessionLogined()
        {
            if (SessionLogined != null)
                SessionLogined();
        }

        /// <summary>
        /// 获取或设置系统状态，系统状态一般用于保存各窗口的当前状态，状态的值一经设置wit将以State_Span的形式显示在主窗口底部状态栏中
        /// </summary>
        public virtual string State
        {
            get
            {
                return state;
            }
            set
            {
                // The event fires on every assignment, even when the text is unchanged.
                state = value;
                if (SessionStateChanged != null)
                    SessionStateChanged(state);
            }
        }

        /// <summary>
        /// 恢复状态条上的提示
        /// </summary>
        public virtual void SetDefaultState()
        {
            State = "";
        }

    #endregion

        #region "IsLogined"
        public bool IsLogined
        {
            get { return isLogined; }
        }
        #endregion

        #region 访问安全检查对象
        private ISafeCheck _checker;
        public ISafeCheck Checker
        {
            get 
            {
                // Created by the factory on first use and reused afterwards.
                if (_checker == null)
                {
                    _checker = ISafeCheckFactory.CreateChecker();
                }
                return _checker; 
            }
        }
        #endregion 

        #region "Login,Logout"

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="loginUser"></param>
        /// <param name="password"></param>
        public virtual void Login(string loginUser, string password)
        {
            // Any failure of the login check propagates to the caller before the user is looked
            // up.
            try
            {
                // 进行登录合法检查
                Checker.LoginSafeCheck();
            }
            catch
            {
                throw;
            }
            IUserManager svc = ServiceManager.ComponentService.GetManager<IUser>("User") as IUserManager;
            IUser user = svc.GetFormName(loginUser);
            // The checks run in the order user, password, group, role; each failure throws with
            // its own message and leaves the session unchanged.
            if (user == null)
            {
                throw new Exception("用户名称错误！");
            }
            if (user.Password != password)
            {
                throw new Exception("口令错误！");
            }
            if (user.DefaultGroup == null)
            {
                throw new Exception("还没为该用户分配组，请联系管理员！");
            }
            if (user.DefaultRole == null)
            {
                throw new Exception("还没为该用户分配角色，请联系管理员！");
            }
            // The session is marked as logged in first; the user's login flag and machine IP are
            // then saved through svc.Update.
            curUser = user;
            isLogined = true;
            user.IsLogin = true;
            user.LoginIP = ShellHelper.GetMachineIP();
            svc.Update();
            // Group and role are written to the fields rather than the properties, so
            // SessionLogined fires once, from the explicit call below.
            curGroup = user.DefaultGroup;
            curRole = user.DefaultRole;
            OnSessionLogined();
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="user">登录用户</param>
        public virtual void Login(IUser user)
        {
            try
            {
                // 进行登录合法检查
                Checker.LoginSafeCheck();
            }
            catch
            {
                throw;
            }
            IUserManager svc = ServiceManager.ComponentService.GetManager<IUser>("User") as IUserManager;

            // The local curUser hides the field, hence this.curUser below. The user is reloaded by
            // ID and only its existence is checked; unlike the name-based Login, no group or role
            // is required.
            IUser curUser = svc.Get(user.ID);
            if (curUser == null)
            {
                throw new Exception("用户名称错误！");
            }
            isLogined = true;
            curUser.IsLogin = true;
            curUser.LoginIP = ShellHelper.GetMachineIP();
            svc.Update();
            this.curUser = curUser;
            curGroup = curUser.DefaultGroup;
            curRole = curUser.DefaultRole;
            OnSessionLogined();
        }

        /// <summary>
        /// 用户注销
        /// </summary>
        public virtual void Logout()
        {
            IUserManager svc = ServiceManager.ComponentService.GetManager<IUser>("User") as IUserManager;

            // Requires a logged-in user, because the lookup uses Instance.CurrentUser.Name, which
            // in a desktop process is this same object.
            IUser curUser = svc.GetFormName(WitSession.Instance.CurrentUser.Name);
            if (curUser != null)
            {
                curUser.IsLogin = false;
                svc.Update();
            }
            // SessionLogouted runs before the fields are cleared, so handlers still see the user,
            // group and role.
            if (SessionLogouted != null)
                SessionLogouted();
            isLogined = false;
            this.curUser = null;
            curGroup = null;
            curRole = null;

            // The logout check runs only after the session has been cleared, and a failure there
            // still propagates to the caller.
            try
            {
                // 进行注销合法检查
                Checker.LogoutSafeCheck();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 检验当前用户，用户组，角色，时间是否有操作某个组件的访问权限
        /// </summary>
        /// <param name="component">访问的组件</param>
        /// <param name="operationType">访问类型</param>
        /// <returns>如果有访问权限返回true，否则返回false</returns>
        public virtual bool HasOperationGrant(IComponent component, OperationType operationType)
        {
            // Grants every operation on every component without any check.
            return true;
        }
        #endregion
    }
}
