/*
 * Declares a ruled news item with subject, content and reference text, shaped like the document
 * interface.
 */
namespace Wit.Office.Documents {
    public interface INews : IRuledComponent {
        string Subject {
            get;
            set;
        }

        string Content {
            get;
            set;
        }

        string Reference {
            get;
            set;
        }
    }
}
