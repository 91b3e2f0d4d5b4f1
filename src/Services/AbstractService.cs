/*
 * Base for services whose initialize and unload steps do nothing unless overridden.
 */
namespace Wit.Services
{
    /// <summary>
    /// 系统服务基类
    /// </summary>
    public abstract class AbstractService : IService
    {
        public virtual void InitializeService()
        {
        }

        public virtual void UnloadService()
        {
        }
    }
}
