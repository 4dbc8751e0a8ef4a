/*
 * Serializer contract: load a data context from a stream into a modeling partition, save it to a
 * memory stream in an encoding, and validate it; each call takes a message collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.Extensibility
{
    [GuidAttribute("579B7468-5D6B-4a17-9C4F-FB5262302EB9")]
	internal interface IORDesignerSerializer
	{
		IDataContext Load(Partition partition, Stream input, ICollection<Message> errors);
		MemoryStream Save(IDataContext dataContext, Encoding encoding, ICollection<Message> errors);
		void Validate(IDataContext dataContext, System.CodeDom.Compiler.CodeDomProvider provider, ICollection<Message> errors);
	}
}
