/*
 * Forwards GetSimpleDSRefType to a non-public static method of the same name on a type loaded from
 * the VSDesigner assembly, calling it by reflection and unboxing the returned object as an int.
 */
using System;
using System.Reflection;
using LannoTo.VSDesigner.Common;

namespace LannoTo.VSDesigner.Data
{
    internal class DSRefUtil
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.VS.DSRefUtil";
        private static readonly Type SourceType = Assemblies.VSDesigner.GetType(TypeName);
        
        internal static int GetSimpleDSRefType(int nodeType)
        {
            BindingFlags bindingAttr =  BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Static ;
            object result = DSRefUtil.SourceType.InvokeMember("GetSimpleDSRefType", bindingAttr, null, null, new object[] { nodeType });
            return (int)result;
        }
    }
}
