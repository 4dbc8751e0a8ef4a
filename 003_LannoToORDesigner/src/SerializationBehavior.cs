using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Modeling;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling.Diagrams;

using Xml=System.Xml;

namespace LannoTo.ORDesigner
{
	#region Helper classes

	/// <summary>
	/// Base class that provides most of the DomainXmlSerializationBehavior plumbing.
	/// </summary>
	internal abstract class ORDesignerSerializationBehaviorBase : DomainXmlSerializationBehavior
	{
		/// <summary>
		/// Shared by every instance and built once on first read of AllSerializers, so custom
		/// serializers from the first instance that builds it are the only ones ever added.
		/// </summary>
		private static List<DomainXmlSerializerDirectoryEntry> serializerTypes = null;

		protected ORDesignerSerializationBehaviorBase()
		{
		}

		/// <summary>
		/// Custom serializers added after the default ones.
		/// </summary>
		/// <returns>List of custom sereializers, or null (default) if there are none.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected virtual ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> CustomSerializerTypes
		{
			[DebuggerStepThrough]
			get { return null; }
		}

		/// <summary>
		/// List of all known serializers.  Default serializers (all those for this DSL) are listed first followed by any custom serializers listed in CustomSerializerTypes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public override ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers
		{
			get
			{
				// The lazy build has no lock, so two threads reading at once could both build the
				// list; each builds the same entries, but one list replaces the other.
				if (serializerTypes == null)
				{
					ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> customarray = this.CustomSerializerTypes;
					int customCount = customarray != null ? customarray.Count : 0;
			
					// The 35 is the count of default entries added below; with two custom
					// serializers the capacity is 37 and the list never grows.
					serializerTypes = new List<DomainXmlSerializerDirectoryEntry>(35 + customCount);
					
					// Default serializers for this model are added first, then custom ones, so a
					// lookup that takes the first match for a domain class finds the default
					// entry.
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataContext.DomainClassId, typeof(DataContextSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataClassBase.DomainClassId, typeof(DataClassSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NamedElement.DomainClassId, typeof(NamedElementSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Member.DomainClassId, typeof(MemberSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(MemberProperty.DomainClassId, typeof(MemberPropertySerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AssociationProperty.DomainClassId, typeof(AssociationPropertySerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(RelatedMethod.DomainClassId, typeof(RelatedMethodSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(StoredProcedure.DomainClassId, typeof(StoredProcedureSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(MethodParameter.DomainClassId, typeof(MethodParameterSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DesignConnection.DomainClassId, typeof(DesignConnectionSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Document.DomainClassId, typeof(DocumentSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AttributeParameter.DomainClassId, typeof(AttributeParameterSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ClrAttribute.DomainClassId, typeof(ClrAttributeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataContextProperty.DomainClassId, typeof(DataContextPropertySerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataContextHasElements.DomainClassId, typeof(DataContextHasElementsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Association.DomainClassId, typeof(AssociationSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Inheritance.DomainClassId, typeof(InheritanceSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataClassHasProperties.DomainClassId, typeof(DataClassHasPropertiesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataContextHasRelatedMethods.DomainClassId, typeof(DataContextHasRelatedMethodsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataContextHasDesignConnection.DomainClassId, typeof(DataContextHasDesignConnectionSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AssociationHasForwardProperty.DomainClassId, typeof(AssociationHasForwardPropertySerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AssociationHasReverseProperty.DomainClassId, typeof(AssociationHasReversePropertySerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ClassHasRelatedMethods.DomainClassId, typeof(ClassHasRelatedMethodsSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(RelatedMethodHasParameters.DomainClassId, typeof(RelatedMethodHasParametersSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(RelatedMethodHasBackingMethod.DomainClassId, typeof(RelatedMethodHasBackingMethodSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(MethodParameterHasMemberProperty.DomainClassId, typeof(MethodParameterHasMemberPropertySerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AttributeHasParameters.DomainClassId, typeof(AttributeHasParametersSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NamedElementReferencesDocument.DomainClassId, typeof(NamedElementReferencesDocumentSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(NamedElementReferencesClrAttributes.DomainClassId, typeof(NamedElementReferencesClrAttributesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataClassHasAssociationProperties.DomainClassId, typeof(DataClassHasAssociationPropertiesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DataClassReferencesDataContextProperties.DomainClassId, typeof(DataClassReferencesDataContextPropertiesSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ClassShapeBase.DomainClassId, typeof(ClassShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(AssociationConnectorBase.DomainClassId, typeof(AssociationConnectorSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(InheritanceConnector.DomainClassId, typeof(InheritanceConnectorSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ORDesignerDiagramBase.DomainClassId, typeof(ORDesignerDiagramSerializer)));
					
					// A null or empty custom collection adds nothing.
					if (customCount > 0)
					{
						serializerTypes.AddRange(customarray);
					}
                }
				// A new read-only wrapper is returned on each call, but it is a view over the
				// shared list rather than a copy.
				return serializerTypes.AsReadOnly();
			}
		}
	}

    /// <summary>
	/// Serialization behavior class derived from DomainXmlSerializationBehavior
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification="Instantiated by designer")]
	internal sealed class ORDesignerSerializationBehavior : ORDesignerSerializationBehaviorBase
	{
		#region Singleton pattern

		private static ORDesignerSerializationBehavior instance;

		/// <summary>
		/// Singleton property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static ORDesignerSerializationBehavior Instance
		{
			get
			{
				// Created lazily without a lock; concurrent first calls may each construct an
				// instance, and the last assignment wins.
				if (Object.ReferenceEquals(instance, null))
				{
					instance = new ORDesignerSerializationBehavior();
				}
				return instance;
			}
		}

		private ORDesignerSerializationBehavior()
		{
		}

		#endregion

        #region Base overrides
        /// <summary>
        /// List of all known namepsace uri/prefix mappings for the classes, relationships and properties we handle.
        /// </summary>
        public override ReadOnlyCollection<DomainXmlSerializerNamespaceEntry> AllNamespaces
        {
            get
            {
                // Always an empty, new collection, so no namespace uri/prefix mappings are
                // registered for any class, relationship or property.
                return new ReadOnlyCollection<DomainXmlSerializerNamespaceEntry>(new List<DomainXmlSerializerNamespaceEntry>());
            }
        }
        #endregion
    }

	/// <summary>
	/// Subclass of SimpleMonikerResolver used by ORDesignerSerializationBehavior.
	/// Overrides default functionality to process error handling, support MonikerCalculation
	/// attributes instead of DomainXmlSerializer instances, through access to our serializer directory.
	/// </summary>
	internal class ORDesignerSerializationBehaviorMonikerResolver : SimpleMonikerResolver
	{
		private DomainXmlSerializerDirectory directory;

		/// <summary>
		/// Initializes a new instance of ORDesignerSerializationBehaviorMonikerResolver.
		/// </summary>
		/// <param name="store">Context store.</param>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		public ORDesignerSerializationBehaviorMonikerResolver(
			Store store,
			DomainXmlSerializerDirectory directory) : base(store)
		{
			// Checked here so the later null checks on directory only cover a disposed resolver's
			// state.
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			this.directory = directory;
		}

		/// <summary>
		/// Returns true if a domainClassInfo can be monikerized.
		/// In the case of the ORDesignerSerializationBehaviorMonikerResolver
		/// this would mean checking the element for a MonikerCalculation of None.
		/// </summary>
		/// <param name="domainClassInfo">DomainClassInfo.</param>
		protected override bool CanBeMonikerized(DomainClassInfo domainClassInfo)
		{
			// A disposed resolver, missing directory or null class info all mean the class is
			// treated as not monikerizable rather than throwing.
			if (this.IsDisposed ||
				this.directory == null ||
				domainClassInfo == null)
			{
				return false;
			}

			DomainClassXmlSerializer serializer = this.directory.GetSerializer(domainClassInfo.Id);
            // A class is monikerizable only when its serializer declares a moniker tag name; a
            // null or empty tag name means it is always referenced by id.
            return (serializer != null &&
                    string.IsNullOrEmpty(serializer.MonikerTagName) == false);
		}

		/// <summary>
		/// Calculates a qualified name according to the serializer associated with the
		/// element.
		/// </summary>
		/// <param name="mel">ModelElement.</param>
		protected override string CalculateQualifiedName(ModelElement mel)
		{
			if (this.IsDisposed ||
				this.directory == null ||
				mel == null)
			{
				// An empty name is returned instead of throwing for a disposed resolver or a null
				// element.
				return String.Empty;
			}

			string name = String.Empty;
			// Looked up by the element's exact domain class id, so an element whose class has no
			// registered serializer gets an empty name.
			DomainClassXmlSerializer serializer = this.directory.GetSerializer(mel.GetDomainClass().Id);
			if (serializer != null)
			{
				name = serializer.CalculateQualifiedName(this.directory, mel);
			}
			return name;
		}

		/// <summary>
		/// Called when a Moniker is unresolved.  This adds a SerializationMessage
		/// to the current SerializationResult.
		/// </summary>
		protected override void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			// With no result to report into, the unresolved moniker is silently dropped and the
			// base handling is not called.
			if (serializationResult != null)
			{
				ORDesignerSerializationBehaviorSerializationMessages.UnresolvedMoniker(serializationResult, moniker);
			}
		}

		/// <summary>
		/// Called when a Moniker is resolved to a duplicate link.  This adds a SerializationMessage
		/// to the current SerializationResult.
		/// </summary>
		protected override void OnMonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult != null)
			{
				// The warning is recorded first, then the base handling runs, so the message is
				// present even if the base throws.
				ORDesignerSerializationBehaviorSerializationMessages.MonikerResolvedToDuplicateLink(serializationResult, moniker);
			}
			base.OnMonikerResolvedToDuplicateLink(serializationResult, moniker);
		}

		/// <summary>
		/// Called when a Moniker is ambiguous.  This adds a SerializationMessage
		/// to the current SerializationContext.
		/// </summary>
		protected override void OnAmbiguousMoniker(SerializationContext context, string moniker, ModelElement element1, ModelElement element2)
		{
			if (context != null)
			{
				// The error is recorded before the base handling, which may throw for an ambiguous
				// moniker.
				ORDesignerSerializationBehaviorSerializationMessages.AmbiguousMoniker(context, moniker, element1, element2);
			}
			base.OnAmbiguousMoniker(context, moniker, element1, element2);			
		}

        /// <summary>
        /// The exception message to display when an unresolved moniker is encountered.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected override string UnresolvedMonikerExceptionMessage
        {
            [DebuggerStepThrough]
            get
            {
                // The text comes from the resource key "CannotOpenDocument" and so follows the
                // current UI culture of the resource manager.
                return ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("CannotOpenDocument");
            }
        }
    }
	#endregion

	#region Message class
	/// <summary>
	/// Adds localized serialization messages to the current serialization result.
	/// </summary>
	public static class ORDesignerSerializationBehaviorSerializationMessages
	{
		/// <summary>
		/// Returns the ResourceManager for this messages static class.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static System.Resources.ResourceManager ResourceManager
		{
			[DebuggerStepThrough]
			get { return LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager; }
		}

		#region SerializationMessage methods
		/// <summary>
		/// Serialization error when there is more than one schema associated with this document.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="targetNamespace">Target namespace for this reader.</param>
		/// <param name="schemaPath">Schema path in conflict.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void AmbiguousSchema(SerializationContext serializationContext, Xml::XmlReader reader, string targetNamespace, string schemaPath)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			// An empty string is rejected with ArgumentNullException as well as null, in this and
			// the other string checks below.
			if (String.IsNullOrEmpty(targetNamespace))
			{
				throw new ArgumentNullException("targetNamespace");
			}
			if (String.IsNullOrEmpty(schemaPath))
			{
				throw new ArgumentNullException("schemaPath");
			}
			// The reader is passed as IXmlLineInfo so the message carries the current line and
			// column; a reader without line info yields null and no position.
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("AmbiguousSchema"), targetNamespace, schemaPath), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error if a relationship reference appears as an attribute when it should be an element.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="relationshipType">Type of relationship that must be serialized as an element.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void ExpectingFullFormRelationship(SerializationContext serializationContext, Xml::XmlReader reader, Type relationshipType)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (relationshipType == null)
			{
				throw new ArgumentNullException("relationshipType");
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("ExpectingFullFormRelationship"), reader.Name, relationshipType.Name), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error if a relationship reference appears as an element when it should be an attribute.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="relationshipType">Type of relationship that must be serialized as an attribute.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void ExpectingShortFormRelationship(SerializationContext serializationContext, Xml::XmlReader reader, Type relationshipType)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (relationshipType == null)
			{
				throw new ArgumentNullException("relationshipType");
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("ExpectingShortFormRelationship"), relationshipType.Name), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization warning when a property value cannot be parsed and default value is used instead.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="propertyName">Name of the property being serialized.</param>
		/// <param name="propertyType">Type of the property being serialized.</param>
		/// <param name="value">String representation of the value.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void IgnoredPropertyValue(SerializationContext serializationContext, Xml::XmlReader reader, string propertyName, Type propertyType, string value)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (propertyType == null)
			{
				throw new ArgumentNullException("propertyType");
			}
			if (String.IsNullOrEmpty(propertyName))
			{
				throw new ArgumentNullException("propertyName");
			}
			// A null value is shown as "<null>" so the formatted message still has text in that
			// slot, while an empty value is reported as it is.
			if (value == null)
			{
				value = "<null>";
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("IgnoredPropertyValue"), value, propertyName, propertyType.Name), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error if an element id was not found.  New id is generated.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="newId">New ID.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void MissingId(SerializationContext serializationContext, Xml::XmlReader reader, Guid newId)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			// The new id uses the "D" format, 32 hex digits in hyphenated groups.
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("MissingId"), newId.ToString("D", System.Globalization.CultureInfo.CurrentCulture)), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error when the moniker was resolved to a link that has already been serialized.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationResult">SerializationResult to which the message will be added.</param>
		/// <param name="moniker">Moniker being processed.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void MonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (moniker == null)
			{
				throw new ArgumentNullException("moniker");
			}
			// Position comes from the moniker itself, since the reader has moved past it by the
			// time monikers are resolved.
			SerializationUtilities.AddMessage(
				serializationResult, 
				moniker.Location, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("MonikerResolvedToDuplicateLink"), moniker.MonikerName), 
				moniker.Line, 
				moniker.Column);
		}

		/// <summary>
		/// Serialization error when no schema matches the targetNamespace attribute.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="targetNamespace">targetNamespace for which a schema could not be found.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void NoSchema(SerializationContext serializationContext, Xml::XmlReader reader, string targetNamespace)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(targetNamespace))
			{
				throw new ArgumentNullException("targetNamespace");
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("NoSchema"), targetNamespace), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error when a file validation fails.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="message">Exception Message.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void SchemaValidationError(SerializationContext serializationContext, Xml::XmlReader reader, string message)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(message))
			{
				throw new ArgumentNullException("message");
			}
			// The message is passed straight through without a resource lookup, so its text is
			// already whatever the validator produced.
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				message, 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error if a unrecognized xml element is encountered.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void UnexpectedXmlElement(SerializationContext serializationContext, Xml::XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Warning, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("UnexpectedXmlElement"), reader.Name), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error when the a moniker could refer to more than one element
		/// Adds a SerializationMessage to the current SerializationContext.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="moniker">Moniker being processed.</param>
		/// <param name="element1">First ModelElement.</param>
		/// <param name="element2">Second ModelElement.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void AmbiguousMoniker(SerializationContext serializationContext, string moniker, ModelElement element1, ModelElement element2)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (moniker == null)
			{
				throw new ArgumentNullException("moniker");
			}
			if (element1 == null)
			{
				throw new ArgumentNullException("element1");
			}
			if (element2 == null)
			{
				throw new ArgumentNullException("element2");
			}
			// Reported as an error with no position, because two elements in the store, not a
			// place in the file, are in conflict.
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Error, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("AmbiguousMoniker"), moniker, SerializationUtilities.GetElementName(element1), SerializationUtilities.GetElementName(element2)), 
				null);
		}

		/// <summary>
		/// Serialization error if the moniker for a domain class cannot be created.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="domainClassName">Human readable domain class name.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void CannotMonikerizeElement(SerializationContext serializationContext, string domainClassName)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (String.IsNullOrEmpty(domainClassName))
			{
				throw new ArgumentNullException("domainClassName");
			}
			// Added to the result with no file and line and column 0, since the failure is about a
			// domain class, not a place in the input.
			SerializationUtilities.AddMessage(
				serializationContext.Result, 
				null, 
				SerializationMessageKind.Error, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("CannotMonikerizeElement"), domainClassName), 
				0, 
				0);
		}

		/// <summary>
		/// Serialization error if a relationship appears outside its scope.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="relationshipType">Relationship type.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void DanglingRelationship(SerializationContext serializationContext, Xml::XmlReader reader, string relationshipType)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(relationshipType))
			{
				throw new ArgumentNullException("relationshipType");
			}
			// Reported as an error at the reader's current position.
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Error, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("DanglingRelationship"), relationshipType), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error when a property value cannot be parsed.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="propertyName">Property name.</param>
		/// <param name="propertyType">Property type.</param>
		/// <param name="value">String representation of the value that is invalid.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void InvalidPropertyValue(SerializationContext serializationContext, Xml::XmlReader reader, string propertyName, Type propertyType, string value)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (propertyType == null)
			{
				throw new ArgumentNullException("propertyType");
			}
			if (String.IsNullOrEmpty(propertyName))
			{
				throw new ArgumentNullException("propertyName");
			}
			// A null value is shown as "<null>"; unlike IgnoredPropertyValue this is reported as
			// an error.
			if (value == null)
			{
				value = "<null>";
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Error, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("InvalidPropertyValue"), value, propertyName, propertyType.Name), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error when the moniker attribute value cannot be found.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="monikerAttributeName">Moniker attribute name.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void MissingMoniker(SerializationContext serializationContext, Xml::XmlReader reader, string monikerAttributeName)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(monikerAttributeName))
			{
				throw new ArgumentNullException("monikerAttributeName");
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Error, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("MissingMoniker"), monikerAttributeName), 
				reader as System.Xml.IXmlLineInfo);
		}

		/// <summary>
		/// Serialization error when the moniker cannot be resolved.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationResult">SerializationResult to which the message will be added.</param>
		/// <param name="moniker">Moniker being processed.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void UnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (moniker == null)
			{
				throw new ArgumentNullException("moniker");
			}
			// Uses the moniker's own location and position, as the duplicate-link warning does.
			SerializationUtilities.AddMessage(
				serializationResult, 
				moniker.Location, 
				SerializationMessageKind.Error, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("UnresolvedMoniker"), moniker.MonikerName), 
				moniker.Line, 
				moniker.Column);
		}

		/// <summary>
		/// Serialization error if document version is incorrect.
		/// Adds a SerializationMessage to the current SerializationResult.
		/// </summary>
		/// <param name="serializationContext">SerializationContext containing the result to which the message will be added.</param>
		/// <param name="reader">XmlReader currently being serialized.</param>
		/// <param name="expectedVersion">Expected schema version.</param>
		/// <param name="actualVersion">Actual schema version.</param>
	    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Standard message procedure.")]
		public static void VersionMismatch(SerializationContext serializationContext, Xml::XmlReader reader, Version expectedVersion, Version actualVersion)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (expectedVersion == null)
			{
				throw new ArgumentNullException("expectedVersion");
			}
			if (actualVersion == null)
			{
				throw new ArgumentNullException("actualVersion");
			}
			SerializationUtilities.AddMessage(
				serializationContext, 
				SerializationMessageKind.Error, 
				String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerSerializationBehaviorSerializationMessages.ResourceManager.GetString("VersionMismatch"), actualVersion.ToString(4), expectedVersion.ToString(4)), 
				reader as System.Xml.IXmlLineInfo);
		}
		#endregion
	}
	#endregion
} //end of root namespace
