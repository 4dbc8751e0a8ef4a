/*
 * Works out the ORM framework from the open document's file extension, and offers a
 * null-or-whitespace string check.
 */
using System;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Modeling.Shell;
using System.IO;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.Reflection;
using LannoTo.CodeGenerator;
using Framework = LannoTo.CodeGenerator.Framework;

namespace LannoTo.ORDesigner
{
    public static class DslUtility
    {
        public static Framework? Framework
        {
            get
            {
                object services = LannoTo.ORDesigner.Services.ServiceProvider;
                // DocData is read by late-bound reflection on whatever object the shared service
                // provider is, so that object must expose the property.
                DocData docData = (DocData)services.GetType().InvokeMember("DocData", BindingFlags.GetProperty, null, services, null);
                String filePath = docData.FileName;
                FileInfo file = new FileInfo(filePath);
                // The extension match is exact and case-sensitive: ".deco" gives Deco, while
                // ".DECO" or any other extension throws NotSupportedException.
                switch (file.Extension)
                {
                    case ".deco":
                        framework = LannoTo.CodeGenerator.Framework.Deco;
                        break;
                    case ".l2s":
                        framework = LannoTo.CodeGenerator.Framework.Linq2Sql;
                        break;
                    case ".nhib":
                        framework = LannoTo.CodeGenerator.Framework.NHibernate;
                        break;
                    default:
                        throw new NotSupportedException();
                }
                // The static field is overwritten on every read, so a different document yields a
                // fresh answer.
                return framework;
            }
        }

        public static bool IsNullOrWhiteSpace(string str)
        {
            if(str == null)
                return true;
            // E.g. "  " trims to empty and returns true; " a " trims to "a" and returns false.
            str = str.Trim();
            if(str == string.Empty)
                return true;
            return false;
        }

        private static Framework? framework;
    }
}
