/*
 * Generator contract: turn a data context into result files, using a CodeDom provider, file names
 * and a namespace, with collections for referenced assemblies and messages.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LannoTo.ORDesigner.Extensibility
{
    [GuidAttribute("896C286F-B06A-4dd5-9F73-CDC1FAA59967")]
    internal interface IORDesignerCodeGenerator
    {
        IEnumerable<IResultFile> Generate(IDataContext dataContext, System.CodeDom.Compiler.CodeDomProvider provider,
                                             string sourceFilename, string resultFilename, string fileNamespace, ICollection<string> referencedAssemblies,
                                             ICollection<Message> errors);
    }

    
}
