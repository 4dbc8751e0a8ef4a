/*
 * Gives the rest of the designer one place to obtain the Assembly objects it works with: the
 * designer's DSL and DSL package assemblies, the designer utility assembly, LINQ to SQL, the
 * modeling SDK shell and diagram assemblies, plus two assemblies loaded by full name. Most getters
 * resolve lazily on first read and keep the result in a private static field, so later reads reuse
 * it. Assemblies tied to a compile-time type come from typeof(...).Assembly, while LannoTo and
 * MsSqlSchema go through Assembly.Load with a strong-name display string. The three designer
 * getters log any failure through DiagramUtils.LogError before rethrowing it.
 */
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VSDesigner;
using System;
using System.Data.Linq;
using System.Reflection;
namespace LannoTo.ORDesigner
{
    internal class Assemblies
    {
        /// <summary>
        /// Resolved from the assembly that defines MyProjectUtil, so it is always the copy this
        /// project was compiled against.
        /// </summary>
        public static Assembly ORDesignerDsl
        {
            get
            {
                try
                {
                    if (Assemblies._ORDesignerDsl == null)
                    {
                        Assemblies._ORDesignerDsl = typeof(Microsoft.VisualStudio.ORDesigner.Common.MyProjectUtil).Assembly;
                    }
                    if (Assemblies._ORDesignerDsl == null)
                    {
                        throw new Exception("Load Assembly \"Microsoft.VisualStudio.ORDesigner.Dsl\" Fail");
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged, then rethrown with a bare throw so callers still
                    // see the original stack trace.
                    DiagramUtils.LogError(ex);
                    throw;
                }
                return Assemblies._ORDesignerDsl;
            }
        }
        /// <summary>
        /// Follows the same resolve, check, log and rethrow pattern as ORDesignerDsl, keyed on the
        /// DataClassDesigners type.
        /// </summary>
        public static Assembly ORDesignerDslPackage
        {
            get
            {
                try
                {
                    if (Assemblies._ORDesignerDslPackage == null)
                    {
                        Assemblies._ORDesignerDslPackage = typeof(DataClassDesigners).Assembly;
                    }
                    if (Assemblies._ORDesignerDslPackage == null)
                    {
                        throw new Exception("Load Assembly \"Microsoft.VisualStudio.ORDesigner.DslPackage\" Fail");
                    }
                }
                catch (Exception ex)
                {
                    DiagramUtils.LogError(ex);
                    throw;
                }
                return Assemblies._ORDesignerDslPackage;
            }
        }
        /// <summary>
        /// Follows the same pattern, keyed on the DesignerUtil type.
        /// </summary>
        public static Assembly VSDesigner
        {
            get
            {
                try
                {
                    if (Assemblies._VSDesigner == null)
                    {
                        Assemblies._VSDesigner = typeof(DesignerUtil).Assembly;
                    }
                    if (Assemblies._VSDesigner == null)
                    {
                        throw new Exception("Load Assembly \"Microsoft.VSDesigner\" Fail");
                    }
                }
                catch (Exception ex)
                {
                    DiagramUtils.LogError(ex);
                    throw;
                }
                return Assemblies._VSDesigner;
            }
        }
        /// <summary>
        /// Not wrapped in try/catch, so a load failure reaches the caller without being logged.
        /// Assembly.Load throws rather than returning null when the name cannot be resolved.
        /// </summary>
        public static Assembly LannoTo
        {
            get
            {
                if (lannoto == null)
                {
                    lannoto = Assembly.Load("LannoTo, Version=2.5.8.0, Culture=neutral, PublicKeyToken=2b23f34316d38f3a");
                }
                return lannoto;
            }
        }
        /// <summary>
        /// Not cached; each read resolves it again from the DataContext type.
        /// </summary>
        public static Assembly Linq
        {
            get
            {
                return typeof(DataContext).Assembly;
            }
        }
        /// <summary>
        /// The result is stored in the postgreSqlSchema field, so this getter and anything else
        /// that writes that field share one cached value.
        /// </summary>
        public static Assembly MsSqlSchema
        {
            get
            {
                if (Assemblies.postgreSqlSchema == null)
                {
                    // The version is passed in as a format argument, giving a full display name
                    // with culture and public key token for a strong-name load.
                    string assemblyName = string.Format("Decode.MsSqlSchema,Version={0}, Culture=Neutral, PublicKeyToken=2d2917fb4f20f7d6", "1.4.2.10");
                    Assemblies.postgreSqlSchema = Assemblies.LoadAssembly(assemblyName);
                }
                return Assemblies.postgreSqlSchema;
            }
        }
        public static Assembly Modeling_Sdk_Shell
        {
            get
            {
                if (Assemblies.modeling_Sdk_Shell == null)
                {
                    Assemblies.modeling_Sdk_Shell = typeof(DiagramDocView).Assembly;
                }
                return Assemblies.modeling_Sdk_Shell;
            }
        }
        public static Assembly Modeling_Sdk_Diagram
        {
            get
            {
                if (Assemblies.modeling_Sdk_Diagram == null)
                {
                    Assemblies.modeling_Sdk_Diagram = typeof(CompartmentShape).Assembly;
                }
                return Assemblies.modeling_Sdk_Diagram;
            }
        }
        /// <summary>
        /// Loads by display name and raises an exception whose message names the requested assembly
        /// if the result is null.
        /// </summary>
        private static Assembly LoadAssembly(string assemblyName)
        {
            Assembly assembly = Assembly.Load(assemblyName);
            if (assembly == null)
            {
                throw new Exception(string.Format("Load Assembly \"{0}\" Fail", assemblyName));
            }
            return assembly;
        }
        /// <summary>
        /// Cache fields for the lazy getters above; each starts null and is set on the first
        /// successful read.
        /// </summary>
        private static Assembly _ORDesignerDsl;
        private static Assembly _ORDesignerDslPackage;
        private static Assembly _VSDesigner;
        private static Assembly mySqlSchema;
        private static Assembly accessSchema;
        private static Assembly sqliteSchema;
        private static Assembly oracleSchema;
        private static Assembly odpOracleSchema;
        private static Assembly firebirdSchema;
        private static Assembly modeling_Sdk_Shell;
        private static Assembly modeling_Sdk_Diagram;
        private static Assembly postgreSqlSchema;
        private static Assembly lannoto;
    }
}
