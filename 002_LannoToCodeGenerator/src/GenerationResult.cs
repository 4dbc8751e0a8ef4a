using System.Collections.Generic;
using System.Text;

namespace LannoTo.CodeGenerator
{
    /// <summary>
    /// Output of a generator: the files written and the assemblies the project must reference.
    /// </summary>
    public class GenerationResult
    {
        public IEnumerable<ResultFile> Files { get; set; }

        /// <summary>
        /// Assembly references to add to the project; may be null.
        /// </summary>
        public IEnumerable<string> Assemblies { get; set; }
    }

    /// <summary>
    /// One generated file. Exactly one file of a result is primary: the custom tool's output.
    /// </summary>
    public class ResultFile
    {
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Text of the file; null deletes the item.
        /// </summary>
        public string FileContent { get; set; }

        public string FileName { get; set; }

        public bool IsPrimary { get; set; }

        /// <summary>
        /// False for files copied to the output rather than compiled.
        /// </summary>
        public bool IsSourceFile { get; set; }
    }
}
