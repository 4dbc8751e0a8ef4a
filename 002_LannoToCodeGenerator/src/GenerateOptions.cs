namespace LannoTo.CodeGenerator
{
    /// <summary>
    /// Settings of one code generation run.
    /// </summary>
    public class GenerateOptions
    {
        /// <summary>
        /// One file per class instead of one file for the model.
        /// </summary>
        public bool CodePerClassPerFile { get; set; }

        public MappingType MappingType { get; set; }

        /// <summary>
        /// Properties written as { get; set; } without backing fields.
        /// </summary>
        public bool AutoImplementedProperties { get; set; }

        /// <summary>
        /// Path of the input model; output file names derive from it.
        /// </summary>
        public string ResultBaseFileName { get; set; }
    }
}
