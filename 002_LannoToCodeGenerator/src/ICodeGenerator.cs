using System.Collections.Generic;

namespace LannoTo.CodeGenerator
{
    public interface ICodeGenerator
    {
        GenerationResult Generate(Linq.IDatabase db, GenerateOptions options);
    }

    public interface ICodeValidator
    {
        IEnumerable<ValidationMessage> ValidateModel(Linq.IDatabase db);
    }

    /// <summary>
    /// A finding on a model node; Description starts with an eight-character code and a colon.
    /// </summary>
    public class ValidationMessage
    {
        public string Description { get; set; }

        public Severity Severity { get; set; }

        /// <summary>
        /// The node of the validated model the message is about; the database itself for
        /// model-level messages.
        /// </summary>
        public Linq.INode Node { get; set; }
    }
}
