/*
 * Reads and writes the designer's data context as DBML text and validates it through the designer
 * serializer interface. Load parses the stream into a database object model and translates it into
 * the domain model inside the given partition. Save runs the reverse translation and encodes the
 * resulting text into a memory stream. Validate translates the current model the same way and runs
 * the generator's validation. It drops the message codes listed in FilterMessages and turns each
 * remaining message into a designer message with a help link, a severity and the model element it
 * refers to. Load and Save report exceptions through the errors collection and return null, while
 * Validate lets them propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.Translator;
using System.Runtime.InteropServices;
using System.Collections;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Represents a linq to sql designer file persister (i.e. the dbml file implementation).
    /// </summary>
    [Guid("24CA1C06-4E2E-4901-9094-64C2CD565769")]
    internal class DBMLSerializer : IORDesignerSerializer
    {
        /// <summary>
        /// Returns a new list that keeps the input order. A message is dropped only when its
        /// Description is longer than eight characters and its first eight characters equal one of
        /// the codes below. A description of exactly eight characters is kept even if it matches.
        /// Description is read without a null check, so a message with a null Description throws.
        /// </summary>
        private static IEnumerable<LannoTo.CodeGenerator.ValidationMessage> FilterMessages(IEnumerable<LannoTo.CodeGenerator.ValidationMessage> messages)
        {
            var filteredMessages = new List<LannoTo.CodeGenerator.ValidationMessage>();

            foreach (var message in messages)
            {
                if (message.Description.Length > 8)
                {
                    // Each listed case continues the outer foreach and skips the Add below. Any
                    // other prefix falls out of the switch, and the message is kept.
                    switch (message.Description.Substring(0, 8))
                    {
                        case "DBML1000":
                            continue;
                        case "DBML1001":
                            continue;
                        case "DBML1030":
                            continue;
                        case "DBML1032":
                            continue;
                        case "DBML1033":
                            continue;
                        case "DBML1034":
                            continue;
                        case "DBML1035":
                            continue;
                        case "DBML1021":
                            continue;
                        case "DBML1022":
                            continue;
                        case "DBML1038":
                            continue;
                        case "DBML1042":
                            continue;
                        case "DBML1043":
                            continue;
                        case "DBML1045":
                            continue;
                        case "DBML1002":
                            continue;
                        case "DBML1012":
                            continue;
                        case "DBML1004":
                            continue;
                        case "DBML1017":
                            continue;
                        case "DBML1018":
                            continue;
                        case "DBML1019":
                            continue;
                        case "DBML1040":
                            continue;
                        case "ADMF1000":
                            continue;
                        case "ADMF1001":
                            continue;
                        case "ADMF1030":
                            continue;
                        case "ADMF1032":
                            continue;
                        case "ADMF1033":
                            continue;
                        case "ADMF1034":
                            continue;
                        case "ADMF1035":
                            continue;
                        case "ADMF1021":
                            continue;
                        case "ADMF1022":
                            continue;
                        case "ADMF1038":
                            continue;
                        case "ADMF1042":
                            continue;
                        case "ADMF1043":
                            continue;
                        case "ADMF1045":
                            continue;
                        case "ADMF1002":
                            continue;
                        case "ADMF1012":
                            continue;
                        case "ADMF1004":
                            continue;
                        case "ADMF1017":
                            continue;
                        case "ADMF1018":
                            continue;
                        case "ADMF1019":
                            continue;
                        case "ADMF1040":
                            continue;
                    }
                }
                filteredMessages.Add(message);
            }

            return filteredMessages;
        }

        /// <summary>
        /// Takes the digits between a leading "deco" and the colon that follows them. For example,
        /// "deco1234: text" yields "1234". A null or empty message returns null, and Validate
        /// treats a null or empty result as having no help link.
        /// </summary>
        private static string GetDBMLError(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // The pattern is anchored with ^, so the prefix must start the message; the same
                // text later in the message does not match.
                Regex regex = new Regex(@"^deco(\d+):");
                Match match = regex.Match(message);
                if (match != null && match.Groups.Count >= 2)
                {
                    return match.Groups[1].Value;
                }
            }
            return null;
        }

        #region IORDesignerSerializer Members

        /// <summary>
        /// All arguments are checked before the try, so a null argument throws
        /// ArgumentNullException instead of being reported through errors.
        /// </summary>
        IDataContext IORDesignerSerializer.Load(Microsoft.VisualStudio.Modeling.Partition partition, Stream input, ICollection<Message> errors)
        {
            if (partition == null)
                throw new ArgumentNullException("partition");

            if (input == null)
                throw new ArgumentNullException("input");

            if (errors == null)
                throw new ArgumentNullException("errors");

            // Anything thrown in this block is caught below and reported, including input.Length
            // on a stream that cannot report its length. If the DBML parser returns null without
            // throwing, control leaves the try. The InvalidOperationException at the end then
            // reaches the caller, because it sits outside the catch.
            try
            {
                //1.1 Creates an empty model if the stream is lest than 5 bytes long.
                if (input.Length < 5)
                {
                    // For a stream under five bytes, the registered designer service builds the
                    // model if there is one. Its ObjectModel is cast with as, so an object of
                    // another type gives null. Without the service, an empty DataContext is
                    // created directly in the partition.
                    IDataClassDesigners dc_designers = Services.IDataClassDesigners;
                    if (dc_designers != null)
                        return dc_designers.CreateModel(partition).ObjectModel as LannoTo.ORDesigner.DataContext;
                    return new LannoTo.ORDesigner.DataContext(partition, null);
                }

                //2.1 Load the DBML file as an object model.
                LannoTo.CodeGenerator.ObjectModel.Database database = LannoTo.CodeGenerator.ObjectModel.Dbml.FromStream(input);

                //2.2 Check if the DBML file was successfully loaded.
                if (database != null)
                {
                    //3.1 Translate the database schema object model into the domain model.
                    return UniversalTranslator.DBMLToDataContext(database, partition);
                }
            }
            catch (Exception ex)
            {
                // 4.1 Creates a validation message for the exception encountered while executing the previous block.
                Message message = new Message { Severity = Severity.Error, Exception = ex };
                // The caller gets null and one added error message; unlike Save, the exception is
                // not logged here.
                errors.Add(message);
                return null;
            }

            //5.1 Inform about any failures that were not handled properly.
            throw new InvalidOperationException(ORDesignerDomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
        }

        /// <summary>
        /// The argument is cast to the concrete DataContext, so a non-null model of another
        /// IDataContext type also throws ArgumentNullException. The translated database is written
        /// as text in the given encoding and then turned into a stream. The as cast yields null if
        /// that stream is not a MemoryStream. A null translation result skips the catch and throws
        /// InvalidOperationException after the try.
        /// </summary>
        MemoryStream IORDesignerSerializer.Save(IDataContext dataContext, Encoding encoding, ICollection<Message> errors)
        {
            DataContext dataContext1 = dataContext as DataContext;
            if (dataContext1 == null)
                throw new ArgumentNullException("dataContext");

            if (encoding == null)
                throw new ArgumentNullException("encoding");

            if (errors == null)
                throw new ArgumentNullException("errors");

            try
            {
                //1.1 Translates the designer file into the database schema obect model.
                LannoTo.CodeGenerator.ObjectModel.Database database = UniversalTranslator.DataContextToDBML(dataContext1);

                //1.2 Checks if the work was done fine.
                if (database != null)
                {
                    //2.1 Converts the file into a stream of bytes to be written.
                    return FileUtils.StringToStream(LannoTo.CodeGenerator.ObjectModel.Dbml.ToText(database, encoding), encoding) as MemoryStream;
                }
            }
            catch (Exception ex)
            {
                // Save logs the exception before recording it, then returns null as Load does.
                DiagramUtils.LogError(ex);
                // 3.1 Creates a validation message for the exception encountered while executing the previous block.
                Message message = new Message { Severity = Severity.Error, Exception = ex };
                errors.Add(message);
                return null;
            }

            // 4.1 Inform about any failures that were not handled properly.
            throw new InvalidOperationException(ORDesignerDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
        }

        /// <summary>
        /// There is no try block here, unlike Load and Save, so failures in translation or
        /// validation propagate to the caller. A NodeLocator built from the same model and
        /// translated database maps each message's node back to a model element. Each message that
        /// survives filtering adds exactly one designer message to errors, in the validator's
        /// order.
        /// </summary>
        void IORDesignerSerializer.Validate(IDataContext dataContext, System.CodeDom.Compiler.CodeDomProvider provider, ICollection<Message> errors)
        {
            #region


            DataContext dataContext1 = dataContext as DataContext;
            if (dataContext1 == null)
                throw new ArgumentNullException("dataContext");

            if (provider == null)
                throw new ArgumentNullException("provider");

            if (errors == null)
                throw new ArgumentNullException("errors");

            // 1.1 Translates the designer file into the database schema object model.
            LannoTo.CodeGenerator.ObjectModel.Database database = UniversalTranslator.DataContextToDBML(dataContext1);

            //1.2 Creates a node locator to obtain feedback for node selection.
            NodeLocator nodeLocator = new NodeLocator(dataContext1, database);
            // FilterMessages runs on the validator's full result before any designer message is
            // built, so filtered codes never reach errors.
            foreach (LannoTo.CodeGenerator.ValidationMessage validationMessage in FilterMessages(DBMLGenerator.ValidateModel(provider, database)))
            {
                //1.3 Creates a validation message for the exception...
                Message message = new Message(validationMessage.Description);

                //1.3.1 Initializes the help link for the current message.
                string errorValue = GetDBMLError(validationMessage.Description);
                // The help link is the fixed prefix followed by the extracted digits. For example,
                // digits 1234 give a link ending in DBML1234. Messages without the deco prefix get
                // no link set here.
                if (!string.IsNullOrEmpty(errorValue))
                {
                    message.Exception.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.DBML" + errorValue;
                }

                //1.4 Translates the severity of the message.
                switch (validationMessage.Severity)
                {
                    // A severity other than these three leaves whatever severity the Message
                    // constructor set.
                    case LannoTo.CodeGenerator.Severity.Information:
                        message.Severity = Severity.Information;
                        break;
                    case LannoTo.CodeGenerator.Severity.Warning:
                        message.Severity = Severity.Warning;
                        break;
                    case LannoTo.CodeGenerator.Severity.Error:
                        message.Severity = Severity.Error;
                        break;
                }

                //1.5 Initializes the object reference.
                message.ObjectReference = nodeLocator.NodeToModelElement(validationMessage.Node);

                //1.7 Adds the current message to the list.
                errors.Add(message);
            }
            #endregion
        }
        #endregion
    }
}
