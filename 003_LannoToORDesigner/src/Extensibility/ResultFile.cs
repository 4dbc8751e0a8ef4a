/*
 * A plain settable holder for a result file: its name, text content, encoding and two flags, with
 * no checks or defaults of its own.
 */
namespace LannoTo.ORDesigner.Extensibility
{
    using LannoTo.ORDesigner.Common;
    using System.Text;

    internal class ResultFile : IResultFile
    {
        public Encoding Encoding
        {
            get;set;
        }

        public string FileContent
        {
            get;set;
        }

        public string FileName
        {
            get;set;
        }

        public bool IsPrimary
        {
            get;set;
        }

        public bool IsSourceFile
        {
            get;set;
        }
    }
}
