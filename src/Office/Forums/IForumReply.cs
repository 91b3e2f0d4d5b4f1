/*
 * Declares a ruled forum reply that holds its text and the forum subject it belongs to.
 */
namespace Wit.Office.Forums {
    public interface IForumReply : IRuledComponent {
        IForumSubject ForumSubject {
            get;
            set;
        }

        string Content {
            get;
            set;
        }

    }
}
