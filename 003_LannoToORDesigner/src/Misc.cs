namespace LannoTo.ORDesigner
{
	using System;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
    /// <summary>
    /// Internal helper class.
    /// </summary>
    internal abstract class ORDesignerHelpKeywordHelperBase
    {
        /// <summary>
        /// Stays null until a lookup calls Initialize or HelpKeywords is first read. The lookups
        /// call Initialize only while it is null.
        /// </summary>
        private Dictionary<string, string> helpKeywords;

        /// <summary>
        /// Internal helper method to initialize the help keywords.
        /// </summary>
		protected virtual void Initialize()
        {
            // Replaces any dictionary already built, dropping keys added through HelpKeywords. An
            // override that neither calls this nor reads HelpKeywords leaves the field null, and
            // the lookups then fail on TryGetValue.
            helpKeywords = new Dictionary<string, string>(1);
            // Member keys are the implementation class full name, '/', then the member name, the
            // same form the role and property lookups build.
            helpKeywords.Add("LannoTo.ORDesigner.Association/Name", "Name");
		}

        #region HelpKeywords
        //Returns the help keyword for the specific model element type else blank if not available
        /// <summary>
        /// Get the help keyword Hashtable.
        /// </summary>
        protected IDictionary<string, string> HelpKeywords
        {
            get
            {
		    	if ( helpKeywords == null )
				{
				     helpKeywords = new Dictionary<string, string>(10);
				}

    			return helpKeywords;
			}
		}
		/// <summary>
		/// Gets the help keyword for ModelElement.
		/// </summary>
		/// <param name="modelElement">The model element instance for</param>
		/// <returns>Help keyword registered for the ModelElement otherwise empty string.</returns>
		public virtual string GetHelpKeyword(ModelElement modelElement)
        {
            if (modelElement == null)
              throw new ArgumentNullException("modelElement");

	        if ( helpKeywords == null )
	        {
	             Initialize();
            }

            string localValue;

            // Only the exact runtime type name is tried, so an element of a derived class does not
            // match an entry for its base class.
            if (helpKeywords.TryGetValue(modelElement.GetType().FullName, out localValue))
            {
                return localValue;
            }

            return String.Empty;
        }

		/// <summary>
		/// Gets the help keyword for DomainRole.
		/// </summary>
		/// <param name="domainRole">The domain role instance for which help keyword is required</param>
		/// <returns>Help keyword registered for the DomainRole otherwise empty string.</returns>
		public virtual string GetDomainRoleHelpKeyword(DomainRoleInfo domainRole)
    	{
			if (domainRole == null)
				throw new ArgumentNullException("domainRole");

			if ( helpKeywords == null )
			{
				Initialize();
            }

			string localValue;

            // The key uses the relationship class, not the class playing the role.
            if (helpKeywords.TryGetValue(domainRole.DomainRelationship.ImplementationClass.FullName + '/' + domainRole.Name, out localValue))
			{
				return localValue;
			}

			return String.Empty;
		}

		/// <summary>
		/// Gets the help keyword for DomainProperty.
		/// </summary>
		/// <param name="domainProperty">The domain property instance for which help keyword is required</param>
		/// <returns>Help keyword registered for the DomainProperty otherwise empty string.</returns>
		public virtual string GetDomainPropertyHelpKeyword(DomainPropertyInfo domainProperty)
        {
            if (domainProperty == null)
                throw new ArgumentNullException("domainProperty");

            if ( helpKeywords == null )
            {
                Initialize();
            }

            string localValue;

            // For a property Name on LannoTo.ORDesigner.Association this builds
            // "LannoTo.ORDesigner.Association/Name", the key Initialize registers.
            if (helpKeywords.TryGetValue(domainProperty.DomainClass.ImplementationClass.FullName + '/' + domainProperty.Name, out localValue))
			{
				return localValue;
			}

			return String.Empty;
		}
    }

    #endregion


    /// <summary>
    /// Instance of classes implementing ResolveHelpKeywordHandler can be
    /// added to the HelpSystemIntegration.ResolveHelpKeyword delegate
    /// to get help context string for a model element or DSL element (tool).
    /// </summary>
    internal class ORDesignerHelpKeywordHelper : ORDesignerHelpKeywordHelperBase
    {
		static ORDesignerHelpKeywordHelper helpKeywordHelper;

		protected ORDesignerHelpKeywordHelper() : base()
		{
		}

		/// <summary>
		/// Gets the singleton ORDesignerHelpKeywordHelper instance.
		/// </summary>
		static public ORDesignerHelpKeywordHelper Instance
		{
			get
			{
				// Created on first read without locking. Later reads return the same instance.
				if (helpKeywordHelper == null)
				{
					helpKeywordHelper = new ORDesignerHelpKeywordHelper();
				}
				return helpKeywordHelper;
			}
		}
	}



}
