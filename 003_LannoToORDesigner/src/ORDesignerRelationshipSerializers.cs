using System;
using System.Diagnostics;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Serializer of a reference relationship written in short form: its links are stored as monikers of the
	/// target element, relative to the qualifier of the source element when both share one.
	/// </summary>
	internal abstract class ORDesignerReferenceRelationshipSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Domain class Id of the relationship.
		/// </summary>
		protected abstract Guid RelationshipDomainClassId { get; }

		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			MonikerKey key = null;
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				key = new MonikerKey(monikerString, RelationshipDomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string qualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				key = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), RelationshipDomainClassId, domainClassId, store);
			}
			return new Moniker(key, store);
		}

		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			if (targetElement == null)
			{
				throw new ArgumentNullException("targetElement");
			}
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string reference = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// Under the same qualifier as the source, the reference is written without it.
			if (!string.IsNullOrEmpty(targetQualifier))
			{
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string sourceQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (string.Compare(targetQualifier, sourceQualifier, StringComparison.CurrentCulture) == 0)
				{
					string shortReference = reference.Substring(targetQualifier.Length + 1);
					if (!SimpleMonikerResolver.IsFullyQualified(shortReference))
					{
						reference = shortReference;
					}
				}
			}
			return reference;
		}
	}

	/// <summary>
	/// Serializer for DataContextHasRelatedMethods. The link from the data context to a function or stored procedure.
	/// </summary>
	internal class DataContextHasRelatedMethodsSerializer : ORDesignerReferenceRelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "dataContextHasRelatedMethods";
			}
		}

		protected override Guid RelationshipDomainClassId
		{
			get
			{
				return DataContextHasRelatedMethods.DomainClassId;
			}
		}
	}

	/// <summary>
	/// Serializer for ClassHasRelatedMethods. The link from a data class to its insert, update and delete methods.
	/// </summary>
	internal class ClassHasRelatedMethodsSerializer : ORDesignerReferenceRelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "classHasRelatedMethods";
			}
		}

		protected override Guid RelationshipDomainClassId
		{
			get
			{
				return ClassHasRelatedMethods.DomainClassId;
			}
		}
	}

	/// <summary>
	/// Serializer for RelatedMethodHasParameters. The link from a method to its parameters.
	/// </summary>
	internal class RelatedMethodHasParametersSerializer : ORDesignerReferenceRelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "relatedMethodHasParameters";
			}
		}

		protected override Guid RelationshipDomainClassId
		{
			get
			{
				return RelatedMethodHasParameters.DomainClassId;
			}
		}
	}

	/// <summary>
	/// Serializer for RelatedMethodHasBackingMethod. The link from a method to the method that backs it.
	/// </summary>
	internal class RelatedMethodHasBackingMethodSerializer : ORDesignerReferenceRelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "relatedMethodHasBackingMethod";
			}
		}

		protected override Guid RelationshipDomainClassId
		{
			get
			{
				return RelatedMethodHasBackingMethod.DomainClassId;
			}
		}
	}

	/// <summary>
	/// Serializer for DataClassHasAssociationProperties. The link from a data class to its association properties.
	/// </summary>
	internal class DataClassHasAssociationPropertiesSerializer : ORDesignerReferenceRelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "dataClassHasAssociationProperties";
			}
		}

		protected override Guid RelationshipDomainClassId
		{
			get
			{
				return DataClassHasAssociationProperties.DomainClassId;
			}
		}
	}

	/// <summary>
	/// Serializer for DataClassReferencesDataContextProperties. The link from a data class to the data context properties that return it.
	/// </summary>
	internal class DataClassReferencesDataContextPropertiesSerializer : ORDesignerReferenceRelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "dataClassReferencesDataContextProperties";
			}
		}

		protected override Guid RelationshipDomainClassId
		{
			get
			{
				return DataClassReferencesDataContextProperties.DomainClassId;
			}
		}
	}
}
