/*
 * Permission checks that take group, role, user and module IDs; one check also takes a menu name.
 */
namespace Wit.Purview
{
    /// <summary>
    /// 权限验证
    /// </summary>
    public interface IPurviewValidate
    {
        bool HavePriview(string groupid, string roleid, string userid, string modulid, string menuname);

        bool ModulePriview(string groupid, string roleid, string userid, string modulid);
    }
}
