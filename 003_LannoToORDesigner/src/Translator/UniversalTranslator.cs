/*
 * Converts between the designer's DataContext model and a DBML Database. By default, DBML output
 * has its default values nulled out, and DBML input has its defaults filled in before it is
 * translated into the given partition.
 */
namespace LannoTo.ORDesigner.Translator
{
    using LannoTo.CodeGenerator;
    using LannoTo.CodeGenerator.ObjectModel;
    using LannoTo.ORDesigner.Extensibility;
    using Microsoft.VisualStudio.Modeling;
    using System;

    internal static class UniversalTranslator
    {
        /// <summary>
        /// Same as the two-argument overload with nullifyDefaults set to true.
        /// </summary>
        internal static Database DataContextToDBML(DataContext dc)
        {
            return DataContextToDBML(dc, true);
        }

        internal static Database DataContextToDBML(DataContext dc, bool nullifyDefaults)
        {
            try
            { 
                Database db = new DBMLTranslator().ConvertToDBML(dc);
                if (nullifyDefaults)
                {
                    // Replaces the result with a copy in which the default values are nulled out.
                    db = Dbml.CopyWithNulledOutDefaults(db);
                }
                return db;
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal static IDataContext DBMLToDataContext(Database db, Partition partition)
        {
            // Same as the three-argument overload with fillInDefaults set to true.
            return DBMLToDataContext(db, partition, true);
        }

        internal static IDataContext DBMLToDataContext(Database db, Partition partition, bool fillInDefaults)
        {
            try
            {
                DataContextTranslator translator = new DataContextTranslator(partition);
                if (fillInDefaults)
                {
                    // Defaults are filled into a copy before translation, so the translator sees
                    // complete values.
                    db = Dbml.CopyWithFilledInDefaults(db);
                }
                return translator.ConvertToDataContext(db);
            }
            catch (Exception)
            {
                throw;
            }
        }


    }
}
