/*
 * Identifier strings for the editor type, the serializer, the generators and a CLSID; only CSLID
 * carries braces, and the rest are bare.
 */
namespace LannoTo.ORDesigner
{
    internal static class GuidList
    {
        public const string ORDesignerEditorTypeID = "9A47FF4E-4EB3-4153-B932-7DA0605B9220";
        public const string DBMLSerializer = "24CA1C06-4E2E-4901-9094-64C2CD565769";
        public const string SingleFileGenerator = "7C93B16C-FDFA-4abd-BFED-55BAC32CA395";
        public const string CSLID = "{EBC99FD2-F3F2-4144-A72E-4492D668996A}";
        public const string DBMLGenerator = "CADE3E9C-4EAB-48A1-A6D4-03FDAEAA0E14";
    }
}
