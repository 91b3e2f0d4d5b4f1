/*
 * Web property page for users whose add, read and edit hooks each store a different label in View,
 * which starts empty.
 */
using Wit.Organizations;
using Wit.Web;

namespace Wit.WebStart
{
    /// <summary>
    /// 用户属性页：三个视图都显示用户名称
    /// </summary>
    public class UserForm : ComponentForm<IUser>
    {
        protected string View = "";

        protected override void ShowAddView()
        {
            View = "新建";
        }

        protected override void ShowReadView()
        {
            View = "查看";
        }

        protected override void ShowEditView()
        {
            View = "编辑";
        }
    }
}
