/*
 * Declares a ruled document that adds subject, content and reference text to the code, owners and
 * state it inherits.
 */
namespace Wit.Office.Documents {
    public interface IDocument : IRuledComponent {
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
