/*
 * One generated output: its content, name and encoding, and flags marking it primary or a source
 * file.
 */
using System.Text;

namespace LannoTo.ORDesigner.Extensibility
{
    public interface IResultFile
    {
        Encoding Encoding { get; set; }
        string FileContent { get; set; }
        string FileName { get; set; }
        bool IsPrimary { get; set; }
        bool IsSourceFile { get; set; }
    }
}
