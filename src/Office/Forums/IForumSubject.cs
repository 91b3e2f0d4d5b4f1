namespace Wit.Office.Forums {
    /// <summary>
    /// 论坛主题
    /// </summary>
    public interface IForumSubject : IRuledComponent {
    }
}
