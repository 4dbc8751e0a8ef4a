/*
 * Holds an error message, or the name and type of a resource to read one from, for validation
 * attributes; it stores only these three values.
 */
#region Using Directives
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
#endregion
namespace LannoTo.ORDesigner.ValidatorAttributes {
   #region ValidationAttribute
   internal class ValidationAttribute  {
      #region Properties
      public string ErrorMessage {
         get;
         set;
      }
      public string ErrorMessageResourceName {
         get;
         set;
      }
      public Type ErrorMessageResourceType {
         get;
         set;
      }
      #endregion
   }
   #endregion

}
