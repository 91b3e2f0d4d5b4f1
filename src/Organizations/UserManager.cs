/*
 * Manager for users, backed by an ObjectContext on the "Wit" connection string and working on the
 * Users entity set.
 */
using System.Data.Objects;
using System.Linq;
using Wit.Services;

namespace Wit.Organizations
{
    /// <summary>
    /// 用户管理器，数据上下文用Wit模型的连接字符串
    /// </summary>
    public class UserManager : ComponentManager<IUser, User>, IUserManager
    {
        public UserManager()
            : base(new ObjectContext(ServiceManager.DataConnects.ConnectString["Wit"]))
        {
            CurrentEntityName = "Users";
        }

        /// <summary>
        /// 按名称查找用户，没有找到返回null
        /// </summary>
        public IUser GetFormName(string name)
        {
            // Returns the first user whose Name matches, or null when none does.
            return TableQuery.FirstOrDefault(u => u.Name == name);
        }

        /// <summary>
        /// Satisfies IComponentManager&lt;IUser&gt;.Get by forwarding to the inherited Get.
        /// </summary>
        IQueryable<IUser> IComponentManager<IUser>.Get()
        {
            return Get();
        }
    }
}
