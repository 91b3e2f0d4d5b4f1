/*
 * Wraps an optional permission validator that is created by name from a separate assembly when the
 * manager is built. Each check forwards to that validator when it exists; when creation fails for
 * any reason the exception is swallowed, and every check then answers true, so access is granted.
 */
using System;


namespace Wit.Purview
{
    public class PurviewManager
    {
        /// <summary>
        /// Stays null when creation throws or when the created object does not implement
        /// IPurviewValidate, since the as-cast then yields null.
        /// </summary>
        IPurviewValidate purview = null;

        public PurviewManager()
        {
            try
            {
                purview = ShellHelper.CreateInstance("Wit.Purview.dll", "Wit.Purview.PurviewValidate") as IPurviewValidate;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 验证权限状态
        /// </summary>
        /// <param name="groupid">分组</param>
        /// <param name="roleid">角色</param>
        /// <param name="userid">用户</param>
        /// <param name="modulid">模块</param>
        /// <param name="menuname">菜单</param>
        /// <returns></returns>
        public bool HavePriview(string groupid, string roleid, string userid, string modulid, string menuname)
        {
            if (purview != null)
            {
                return purview.HavePriview(groupid, roleid, userid, modulid, menuname);
            }
            return true;
        }
        /// <summary>
        /// 验证模块权限
        /// </summary>
        /// <param name="groupid">分组</param>
        /// <param name="roleid">角色</param>
        /// <param name="userid">用户</param>
        /// <param name="modulid">模块</param>
        /// <returns></returns>
        public bool ModulePriview(string groupid, string roleid, string userid, string modulid)
        {
            if (purview != null)
            {
                return purview.ModulePriview(groupid, roleid, userid, modulid);
            }
            return true;
        }
    }
}
