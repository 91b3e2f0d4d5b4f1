/*
 * A StringWriter that reports the caller-supplied encoding instead of UTF-16, so writers such as
 * XmlWriter declare that encoding.
 */
using System.Text;
using System.IO;

namespace Wit.XML
{
    public class StringWriterWithEncoding : StringWriter
    {
        private Encoding encoding;

        public StringWriterWithEncoding(StringBuilder stringbuilder, Encoding encoding) : base(stringbuilder)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding{
            get
            {
                return encoding;
            }
        }
    }
}
