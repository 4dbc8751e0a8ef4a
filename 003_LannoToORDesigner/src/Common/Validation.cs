using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Extensibility;
using Message = LannoTo.ORDesigner.Extensibility.Message;
using LannoTo.ORDesigner.UI;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell;

namespace LannoTo.ORDesigner.Common {
   /// <summary>
   /// Holds validation state in static fields, so errors, the duplicate-error set and the
   /// uniqueness cache are shared by every caller until Reset clears them.
   /// </summary>
   internal static class Validation {
      #region Fields
      // Used for prompting the user for errors that occurred (eg: after opening a .orx file).
      private static readonly Dictionary<GuidPair, bool> _uniqueErrors =
          new Dictionary<GuidPair, bool>();

      // Hierarchy of dictionaries... gets a tiny bit complex.
      // Key 1: The first GuidPair is the uniqueness container ID and the code-gen property Gui.
      // Key 2: A dictionary of ... values (e.g: the namespace string) to model element
      // e.g:
      // DataConnection is uniqueness container.
      // CLRNamespace is the property Guid.
      // Value (default, not editable) maps to
      // DataContext.
      // 
      // Used for validating uniqueness of fields eg: namespace names.
      private static readonly Dictionary<GuidPair, Dictionary<string, List<ModelElement>>> _uniquenessCache =
          new Dictionary<GuidPair, Dictionary<string, List<ModelElement>>>();

      // Cache of errors for sorting / filtering / jumping to errors in the error list.
      private static readonly List<ValidationError> _validationErrors =
          new List<ValidationError>();
      #endregion

      #region Internal Methods
      /// <summary>
      /// Adds the error specified to the validation errors list.
      /// Unique errors are recorded.
      /// </summary>
      /// <param name="error">The error.</param>
      internal static void AddError(ValidationError error) {
         // Errors with no element are never de-duplicated; errors with an element are kept once
         // per element id and property guid pair.
         GuidPair element = null;
         if(error.element != null) {
            element =
                new GuidPair(error.element.Id, error.propertyGuid);
         }
         // The first error reported for an element and property wins; later ones for the same pair
         // are dropped, even if their type differs.
         if(element == null ||
             !_uniqueErrors.ContainsKey(element)) {
            _validationErrors.Add(error);
            if(element != null) {
               _uniqueErrors.Add(element, true);
            }
         }
      }

      internal static void DoErrorRollback(ValidationError error) {
         DoErrorRollback(error.Exception, error.element);
      }
      internal static void DoErrorRollback(Exception ex,
          ModelElement element) {
         // Inside a transaction the exception is rethrown so the transaction rolls back and the
         // error output reports it; outside one, a message box is shown instead.
         if(DesignUtils.IsInTransaction(element)) {
            // Letting the error output handle showing the error.
            throw ex;
         } else if(ex != null) {
            DesignUtils.ShowMessageBox(ex.Message, null,
                MessageBoxButtons.OK, MessageBoxIcon.Error,
                ex.HelpLink);
         }
      }

      /// <summary>
      /// Returns the property of the first pair whose domain class is the element's class or one of
      /// its base classes. An empty class guid matches any element. Returns Guid.Empty when no pair
      /// applies, and the caller then skips the element.
      /// </summary>
      private static Guid GetDomainPropertyToCheck(
          ModelElement mel,
          IEnumerable<GuidPair> checkProperties) {
         foreach(GuidPair checkProperty in checkProperties) {
            if(checkProperty.First == Guid.Empty) {
               return checkProperty.Second;
            }
            DomainClassInfo domainClass = mel.GetDomainClass();
            // Walks up the base-class chain, so a pair naming a base class also covers derived
            // elements.
            while(domainClass != null &&
                domainClass.Id != checkProperty.First) {
               domainClass = domainClass.BaseDomainClass;
            }
            if(domainClass != null) {
               return checkProperty.Second;
            }
         }
         return Guid.Empty;
      }

      internal static DSLProperty GetPropertyFromElement(
          ModelElement element, Guid propertyGuid) {
         if(element == null)
            return null;
         DomainPropertyInfo property =
             element.Store.DomainDataDirectory.GetDomainProperty(
                 propertyGuid);
         if(property == null)
            return null;

         // Only string values are read through "as string", so a non-string property gives a null
         // Value rather than a cast failure here.
         try {
            return new DSLProperty(property.DisplayName,
                property.GetValue(element) as string);
         } catch(System.InvalidCastException ex) {
            DiagramUtils.LogError( ex );
            return null;
         }
      }

      /// <summary>
      /// Creates and stores an empty cache on first request, so later calls with the same container
      /// and property share one dictionary.
      /// </summary>
      internal static Dictionary<string, List<ModelElement>> GetUniquenessCache(
          Guid propertyGuid, Guid containerID) {
         GuidPair key = new GuidPair(
             containerID, propertyGuid);
         Dictionary<string, List<ModelElement>> uniquenessList;
         if(!_uniquenessCache.TryGetValue(key, out uniquenessList)) {
            uniquenessList = new Dictionary<string, List<ModelElement>>();
            _uniquenessCache.Add(key, uniquenessList);
         }
         return uniquenessList;
      }

      /// <summary>
      /// Returns true if the valid is a legitimately usable C#/VB.net identifier.
      /// This is language independent, but not culture independent (in other words,
      /// if someunusual language such as Swahili has word rules, it doesn't obey them).
      /// This is the convention, which does mean it's not truly culture independent.
      /// </summary>
      /// <param name="name">string to validate.</param>
      /// <returns>True if valid, otherwise false.</returns>
      internal static bool IsValidIdentifierLangIndependent(string name) {
         return IsValidIdentifierLangIndependentInternal(name) ==
             IdentifierValidationResult.Valid;
      }
      /// <summary>
      /// Returns true if the valid is a legitimately usable C#/VB.net identifier.
      /// </summary>
      /// <param name="name">string to validate.</param>
      /// <returns>True if valid, otherwise false.</returns>
      /// <remarks>This is language independent, but not culture independent (in other words,
      /// if someunusual language such as Swahili has word rules, it doesn't obey them).
      /// This is the convention, which does mean it's not truly culture independent.</remarks>
      internal static bool IsValidIdentifierLangIndependent(StringBuilder name) {
         return IsValidIdentifierLangIndependentInternal(name.ToString()) ==
             IdentifierValidationResult.Valid;
      }
      private static IdentifierValidationResult
          IsValidIdentifierLangIndependentInternal(string name) {
         // Identifiers must be 1 to 120 characters long. A null or empty name returns Empty before
         // name[0] is read, so that index is never out of range.
         IdentifierValidationResult result = ValidatePropertyLength(
             name, 1, 120 );
         if(result != IdentifierValidationResult.Valid)
            return result;

         // First, check the first character -- must be an _ or a letter.
         if(!IsValidIdentifierStart(name[0]))
            return IdentifierValidationResult.InvalidCharacter;
         // Next, check the rest.
         for(int i = 1; i < name.Length; ++i) {
            if(!IsValidIdentifierRest(name[i]))
               return IdentifierValidationResult.InvalidCharacter;
         }

         // Special case: Just an _ can't be used -- VB.Net compiler issue.
         if(name.Length == 1 && name[0] == '_')
            return IdentifierValidationResult.Reserved;
         return IdentifierValidationResult.Valid;
      }

      /// <summary>
      /// Determines whether the specified character is valid for not starting an identifier.
      /// </summary>
      /// <param name="c">The character.</param>
      /// <returns>
      /// <c>true</c> if the specified character is valid for not starting an identifier; otherwise, <c>false</c>.
      /// </returns>
      internal static bool IsValidIdentifierRest(char c) {
         // Besides letters, digits and '_', this accepts connector punctuation and combining marks
         // after the first character, such as accents written as separate marks.
         if(!char.IsLetterOrDigit(c) && c != '_') {
            UnicodeCategory UC = char.GetUnicodeCategory(c);
            if(UC != UnicodeCategory.ConnectorPunctuation
                && UC != UnicodeCategory.NonSpacingMark
                && UC != UnicodeCategory.SpacingCombiningMark) {
               return false;
            }
         }
         return true;
      }
      /// <summary>
      /// Determines whether the specified character is valid for starting an identifier.
      /// </summary>
      /// <param name="c">The character.</param>
      /// <returns>
      /// 	<c>true</c> if the specified character is valid to start an identifier; otherwise, <c>false</c>.
      /// </returns>
      internal static bool IsValidIdentifierStart(char c) {
         return (char.IsLetter(c) || c == '_');
      }

      internal static void PopulateErrorList() {
         foreach(ValidationError error in _validationErrors) {
            ErrorListHelper.AddItem(error);
         }
      }

      /// <summary>
      /// Populates the message list with message from ValidationErrorList.
      /// Note: The link to the TextBuffer is not set!
      /// </summary>
      /// <param name="errors">The errors.</param>
      internal static void PopulateMessageList(ICollection<Message> errors) {
         Message msg;
         foreach(ValidationError error in _validationErrors) {
            msg = MessageConverter.ValidationErrorToMessage(error);
            if(msg != null)
               errors.Add(msg);
         }
      }

      /// <summary>
      /// Only the first Error-category error is prompted; warnings and messages are ignored.
      /// </summary>
      internal static void PromptIfErrors() {
         if(ValidationErrorCount(TaskErrorCategory.Error) != 0) {
            foreach(ValidationError error in ValidationErrors(TaskErrorCategory.Error)) {
               // Only prompts for the first error.
               DoErrorRollback(error);
               break;
            }
         }
      }

      internal static void PromptIfErrors(ModelElement element, Guid propertyGuid) {
         if(ValidationErrorCount(TaskErrorCategory.Error) != 0) {
            foreach(ValidationError error in ValidationErrors(TaskErrorCategory.Error)) {
               // For the Name property the error must also belong to this element, because names
               // of sibling elements can raise duplicate errors against the same property guid.
               if(error.propertyGuid == propertyGuid &&
                   (propertyGuid != NamedElement.NameDomainPropertyId || error.element == element)) {
                  DoErrorRollback(error);
                  break;
               }
            }
         }
      }

      /// <summary>
      /// All three stores are cleared together; clearing only some would leave duplicate
      /// suppression or cached uniqueness out of step with the error list.
      /// </summary>
      internal static void Reset() {
         _uniquenessCache.Clear();
         _validationErrors.Clear();
         _uniqueErrors.Clear();
      }

      internal static void ValidateElement(object element, ValidationMode mode) {
         if(element is IValidate) {
            (element as IValidate).Validate(mode);
         }
      }

      internal static void ValidateElementAndChildren(DataContext element, ValidationMode mode) {
         if(element != null) {
            (element as IValidate).Validate(mode);
            (element as IValidate).ValidateChildren(mode);
         }
      }

      internal static void ValidateElementPropertyAndPrompt(
          ModelElement element, Guid propertyGuid, ValidationMode mode) {
         // Validation is skipped while a serializing transaction runs, since the model may not be
         // complete during loading.
         if(element != null && element is IValidate &&
             !DesignUtils.IsSerializingTransaction(element)) {
            // Reset runs first so the prompt reflects only this validation run.
            Reset();
            ValidateElement(element, mode);
            PromptIfErrors(element, propertyGuid);
         }
      }

      internal static void ValidateElementPropertyCLSCompliant(
          ModelElement element, Guid propertyGuid) {
         ValidateElementPropertyCLSCompliant(element, propertyGuid,
             CLSValidationOptions.None);
      }

      internal static void ValidateElementPropertyCLSCompliant(
          ModelElement element, Guid propertyGuid, CLSValidationOptions options) {
         DSLProperty prop =
             GetPropertyFromElement(element, propertyGuid);
         if(prop == null)
            return;
         // With AllowBlank, an empty value passes; otherwise an empty or null value fails the
         // identifier check.
         if((options & CLSValidationOptions.AllowBlank) == CLSValidationOptions.AllowBlank &&
             StringUtil.Empty(prop.Value)) {
            return;
         }
         bool bIsValid = true;
         if((options & CLSValidationOptions.AllowPeriod) == CLSValidationOptions.AllowPeriod &&
             prop.Value != null) {
            // split on periods and check the list.
            foreach(string s in prop.Value.Split('.')) {
               if(!IsValidIdentifierLangIndependent(s)) {
                  bIsValid = false;
                  break;
               }
            }
         } else {
            bIsValid = IsValidIdentifierLangIndependent(prop.Value);
         }
         if(!bIsValid) {
            AddError(new ValidationError(ValidationErrorType.PropertyNotCLSCompliant,
                TaskErrorCategory.Error,
                element,
                propertyGuid,
                prop.Name));
         }
      }

      internal static void ValidateElementPropertyLength(
          ModelElement element, Guid propertyGuid, int minLen, int maxLen) {
         DSLProperty prop =
             GetPropertyFromElement(element, propertyGuid);
         if(prop != null &&
             ValidatePropertyLength(prop.Value, minLen, maxLen) !=
             IdentifierValidationResult.Valid) {
            AddError(new ValidationError(ValidationErrorType.PropertyLengthInvalid,
                TaskErrorCategory.Error,
                element,
                propertyGuid,
                new PropertyLengthErrorTag(minLen, maxLen, prop.Name)
                ));
         }
      }

      /// <summary>
      /// Validates the element property and adds an error if the property is empty.
      /// This version sets the error to be an error against the element.
      /// </summary>
      /// <param name="element">The element containing the property to validate.</param>
      /// <param name="propertyGuid">The property to validate.</param>
      internal static void ValidateElementPropertyNotEmpty(ModelElement element, Guid propertyGuid) {
         ValidateElementPropertyNotEmpty(element, propertyGuid,
             element, TaskErrorCategory.Error, false);
      }
      /// <summary>
      /// Validates the element property and adds an error if the property is empty.
      /// </summary>
      /// <param name="element">The element the property belongs to.</param>
      /// <param name="propertyGuid">The Guid of the property.</param>
      /// <param name="targetElement">The target element of the error.</param>
      /// <param name="allowSpace">Set to <c>true</c> to allow a single space in the property value.</param>
      internal static bool ValidateElementPropertyNotEmpty(
          ModelElement element, Guid propertyGuid,
          ModelElement targetElement, TaskErrorCategory severity,
          bool allowSpace) {
         DSLProperty prop = GetPropertyFromElement(
             element, propertyGuid);
         // With allowSpace, only an empty value fails, so a value of spaces passes; without it, an
         // empty or space-only value fails.
         if(prop != null &&
             ((allowSpace && StringUtil.Empty(prop.Value)) ||
             (!allowSpace && StringUtil.EmptyOrSpace(prop.Value)))) {
            AddError(new ValidationError(ValidationErrorType.PropertyEmpty,
                severity, targetElement,
                propertyGuid,
                prop.Name));
            return false;

         }
         return true;
      }
      internal static bool ValidateElementPropertyUnique(
          Guid propertyGuid,
          Guid containerID,
          IEnumerable<ModelElement> elementCollection) {
         return ValidateElementPropertyUnique(propertyGuid, containerID,
             elementCollection, true);
      }
      /// <summary>
      /// Validates the uniqueness of a list of elements against a property of those elements.
      /// Adds errors if <paramref name="addErrors"/> is <c>true</c>.
      /// </summary>
      /// <param name="propertyGuid">The property to check (raws only -- will
      /// internally call the Display transform based upon the type of the elements.)</param>
      /// <param name="containerID">The ID of the container holding these elements.</param>
      /// <param name="elementCollection">The list of elements to compare.</param>
      /// <param name="addErrors">true to add error to error list, otherwise false.</param>
      /// <returns>True if unique, otherwise false.</returns>
      internal static bool ValidateElementPropertyUnique(
          Guid propertyGuid,
          Guid containerID,
          IEnumerable<ModelElement> elementCollection,
          bool addErrors) {
         // An empty class guid checks propertyGuid on every element, whatever its class.
         return ValidateElementPropertyUnique(propertyGuid, containerID,
             elementCollection, addErrors,
             new GuidPair[]{
                  new GuidPair(Guid.Empty, propertyGuid)
               });
      }
      /// <summary>
      /// Validates the uniqueness of a list of elements against a property of those elements.
      /// Adds errors if <paramref name="addErrors"/> is <c>true</c>.
      /// </summary>
      /// <param name="propertyGuid">The property the uniqueness cache is kept for.</param>
      /// <param name="containerID">The ID of the container holding these elements.</param>
      /// <param name="elementCollection">The list of elements to compare.</param>
      /// <param name="addErrors">true to add error to error list, otherwise false.</param>
      /// <param name="checkProperties">Pairs of domain class and property to check for each element.</param>
      /// <returns>True if unique, otherwise false.</returns>
      internal static bool ValidateElementPropertyUnique(
          Guid propertyGuid,
          Guid containerID,
          IEnumerable<ModelElement> elementCollection,
          bool addErrors,
          ICollection<GuidPair> checkProperties) {
         if(elementCollection == null)
            return false;

         Dictionary<string, List<ModelElement>> uniquenessCache =
             GetUniquenessCache(propertyGuid, containerID);
         bool hasDupe = false;
         // The cache is built only while it is empty. Once built, later calls return true without
         // re-checking, until Reset runs.
         if(uniquenessCache.Count == 0) {
            // Populate cache...
            foreach(ModelElement mel in elementCollection) {
               Guid checkProperty =
                   GetDomainPropertyToCheck(mel, checkProperties);
               if(checkProperty != Guid.Empty) {
                  DSLProperty domainProp = GetPropertyFromElement(mel,
                      checkProperty);
                  // Null values are skipped, so several elements with no value never count as
                  // duplicates.
                  if(domainProp != null && domainProp.Value != null) {
                     // When a value repeats, both the current element and the first holder of that
                     // value get an error. AddError's de-duplication stops the first holder being
                     // reported twice when a third copy appears.
                     if(uniquenessCache.ContainsKey(domainProp.Value)) {
                        hasDupe = true;
                        uniquenessCache[domainProp.Value].Add(mel);
                        if(addErrors) {
                           AddError(
                               new ValidationError(
                                   ValidationErrorType.DuplicateIdentifier,
                                   TaskErrorCategory.Error, mel,
                                   checkProperty));
                           AddError(
                               new ValidationError(
                                   ValidationErrorType.DuplicateIdentifier,
                                   TaskErrorCategory.Error,
                                   uniquenessCache[domainProp.Value][0],
                                   checkProperty));
                        }
                     } else {
                        uniquenessCache.Add(domainProp.Value,
                            new List<ModelElement>(
                                new ModelElement[]{
                                mel
                             }));
                     }
                  }
               }
            }
         }
         return !hasDupe;
      }

      internal static bool ValidateModel(DataContext dc, string fileName, List<Message> errors) {
         // We have a document, validate...
         IORDesignerSerializer serializer =
             GlobalExtensibility.GetSerializer(
             MyProjectUtil.GetExtension(fileName));
         if(serializer != null) {
             // Only the LINQ frameworks are fully validated. NHibernate3 always passes, and other
             // frameworks or a missing serializer return false.
             if (dc.Framework == Framework.LINQ || dc.Framework == Framework.LINQ2SQL)
             {
                 Reset();
                 ValidateElementAndChildren(dc,
                     ValidationMode.ValidateConsistency);
                 PopulateMessageList(errors);
                 // Always do this -- if executing tasks, the document doesn't
                 // get saved, so we need to be able to validate too.
                 serializer.Validate(dc, dc.codeDomProvider, errors);
                 return !CodeGenUtils.HasHaltingErrors(errors);
             }
             else if (dc.Framework == Framework.NHibernate3)
             {
                 return true;// nh no validate now
             }
         }
         return false;
      }

      internal static void ValidateModelElementAndPrompt(
          ModelElement element, ValidationMode mode) {
         if(element != null && element is IValidate && !DesignUtils.IsSerializingTransaction(element)) {
            Reset();
            ValidateElement(element, mode);
            PromptIfErrors();
         }
      }

      internal static IdentifierValidationResult ValidatePropertyLength(string value,
          int minLen, int maxLen) {
         // A null value counts as valid only when minLen is 0; otherwise it is reported as Empty,
         // the same as a value that is too short.
         if(value == null) {
            if(minLen == 0) {
               return IdentifierValidationResult.Valid;
            }
            return IdentifierValidationResult.Empty;
         }
         if(value.Length > maxLen)
            return IdentifierValidationResult.MaxLengthExceeded;
         if(value.Length < minLen) {
            return IdentifierValidationResult.Empty;
         }
         return IdentifierValidationResult.Valid;
      }

      internal static int ValidationErrorCount(TaskErrorCategory category) {
         int count = 0;
         foreach(ValidationError error in ValidationErrors(category)) {
            ++count;
         }
         return count;
      }
      /// <summary>
      /// Evaluated lazily, so the counts and prompts above always see the current error list.
      /// </summary>
      internal static IEnumerable<ValidationError>
          ValidationErrors(TaskErrorCategory category) {
         foreach(ValidationError error in _validationErrors) {
            if(error.category == category) {
               yield return error;
            }
         }
      }
      #endregion
   }
}
