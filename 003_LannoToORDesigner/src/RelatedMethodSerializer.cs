/*
 * Reads and writes RelatedMethod model elements as XML within the modeling store's serialization
 * framework. Each public or protected override forwards to a Custom method in the companion
 * partial file, which either calls the matching Default method here or does the work itself; the
 * tag name, the whole-element read and the whole-element write are replaced there, while the other
 * members fall through to the Default bodies below. Reading creates the element, either directly
 * or through a derived class's serializer found in a lazily built tag lookup, then fills
 * properties from attributes and links from child elements. Writing emits attributes, then
 * parameter links and a backedMethod group, each written as a short moniker when its link type is
 * exactly the declared relationship. Nearly every step checks serializationContext.Result.Failed
 * and stops adding work once an earlier step has failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using LannoTo.CodeGenerator;
namespace LannoTo.ORDesigner
{

	#region RelatedMethodSerializer serializer class

	/// <summary>
	/// Serializer RelatedMethodSerializer for element RelatedMethod.
	/// </summary>
	internal partial class RelatedMethodSerializer : MemberSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant of RelatedMethod to its class
		/// info. It stays null until the first TryCreateInstance call meets a tag other than this
		/// serializer's own, and is then built once for the life of this serializer.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag name of each descendant of RelatedMethod to its class info. It is
		/// filled lazily by ConstructDerivedClassMonikersLookupTable the first time a moniker tag
		/// other than this serializer's own is seen.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor

		/// <summary>
		/// RelatedMethodSerializer Constructor
		/// </summary>
		public RelatedMethodSerializer()
		{
			// Runs CustomConstructor, which here only calls the empty DefaultConstructor, so both
			// lookup fields are still null after construction.
			CustomConstructor();
		}

		/// <summary>
		/// DefaultConstructor.
		/// </summary> 
		private void DefaultConstructor()
		{
		}
		#endregion

		#region XmlTagName

		/// <summary>
		/// Serializer XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			// CustomXmlTagName returns "Function", so that string, not DefaultXmlTagName, is the
			// tag TryCreateInstance matches and DefaultWrite would open.
			get { return CustomXmlTagName; }
		}

		/// <summary>
		/// DefaultXmlTagName.
		/// </summary>
		private string DefaultXmlTagName
		{
			[DebuggerStepThrough]
			get { return "RelatedMethod"; }
		}
		#endregion

		#region MonikerTagName

		/// <summary>
		/// Serializer MonikerTagName.
		/// </summary>
		public override string MonikerTagName
		{
			// Resolves through CustomMonikerTagName to DefaultMonikerTagName, so moniker elements
			// for this class are named "relatedMethodMoniker".
			get { return CustomMonikerTagName; }
		}

		/// <summary>
		/// DefaultMonikerTagName.
		/// </summary>
		private string DefaultMonikerTagName
		{
			[DebuggerStepThrough]
			get { return "relatedMethodMoniker"; }
		}
		#endregion

		#region MonikerAttributeName

		/// <summary>
		/// Serializer MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			// Resolves to "MonikerName", the attribute that holds the reference text in moniker
			// elements and is read by DefaultCreateMonikerInstance.
			get { return CustomMonikerAttributeName; }
		}

		/// <summary>
		/// DefaultMonikerAttributeName.
		/// </summary>
		private string DefaultMonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "MonikerName"; }
		}
		#endregion

		#region Read methods

		/// <summary>
		/// Read RelatedMethod.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of  RelatedMethod to deserialize data into.</param>
		/// <param name="reader">Xml reader.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// CustomRead does the reading itself: it takes the Method attribute as the name and
			// reads Return and Parameter children through the MethodParameter serializer, rather
			// than calling DefaultRead.
			CustomRead(serializationContext, element, reader);
		}

		/// <summary>
		/// Read RelatedMethod.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of  RelatedMethod to deserialize data into.</param>
		/// <param name="reader">Xml reader.</param>
		private void DefaultRead(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// The three null checks come before any reader access, so a bad call fails with
			// ArgumentNullException instead of a later NullReferenceException.
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			// Attributes must be read while the reader is still on the start tag; after
			// SkipToFirstChild they are no longer reachable.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// A self-closing element has no children, so the loop is skipped and only the
				// final Skip runs.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// Each pass lets ReadElements consume every child it recognizes;
					// ReadChildElements returns when it meets an element it cannot place, leaving
					// the reader on it.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed)
						{
							// An element still under the reader at this point is one ReadElements
							// did not accept, so it is reported and skipped; without the skip the
							// loop would see the same element again and never advance.
							if (!reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
							{
								ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
								SerializationUtilities.Skip(reader);
							}
						}
					}
				}
			}
			// Moves the reader past the end of this element whether or not reading failed, so the
			// caller resumes at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		#endregion

		#region Read property values from attributes

		/// <summary>
		/// Read properties from attributes.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Goes through CustomReadPropertiesFromAttributes, which calls
			// DefaultReadPropertiesFromAttributes with no changes.
			this.CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads properties from attributes in reader. Places property values in propertyList. 
		/// </summary>
		private void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Base members are read first; this code then adds the four RelatedMethod attributes,
			// each only while no earlier failure has been recorded. The element must be a
			// RelatedMethod, since the result of the cast below is used without a null check.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			RelatedMethod instanceOfRelatedMethod = element as RelatedMethod;
			if (!serializationContext.Result.Failed)
			{
				// Reads IsDefault property
				string xmlValueOfIsDefault = reader.GetAttribute("IsDefault");
				// An absent attribute leaves the property at whatever value it already holds; only
				// a present one is parsed.
				if (xmlValueOfIsDefault != null)
				{
					bool valueOfIsDefault;
					// The raw text is unescaped before parsing, so an escaped value is read the
					// same as its plain form; for example "true" gives IsDefault = true.
					if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(xmlValueOfIsDefault), out valueOfIsDefault))
					{
						instanceOfRelatedMethod.IsDefault = valueOfIsDefault;
					}
					else
					{
						// A value that does not parse, such as "yes" for a bool, is reported as
						// ignored and the property is left unchanged; reading continues.
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "IsDefault", typeof(bool), xmlValueOfIsDefault);
					}				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Reads MethodType property
				string xmlValueOfMethodType = reader.GetAttribute("MethodType");
				if (xmlValueOfMethodType != null)
				{
					RelatedMethodType valueOfMethodType;
					// MethodType is parsed as a RelatedMethodType; a name that is not one of its
					// values goes to the ignored-value message below.
					if (SerializationUtilities.TryGetValue<RelatedMethodType>(SerializationUtilities.UnescapeXmlString(xmlValueOfMethodType), out valueOfMethodType))
					{
						instanceOfRelatedMethod.MethodType = valueOfMethodType;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "MethodType", typeof(RelatedMethodType), xmlValueOfMethodType);
					}				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Reads IsScalar property
				string xmlValueOfIsScalar = reader.GetAttribute("IsScalar");
				if (xmlValueOfIsScalar != null)
				{
					bool valueOfIsScalar;
					if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(xmlValueOfIsScalar), out valueOfIsScalar))
					{
						instanceOfRelatedMethod.IsScalar = valueOfIsScalar;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "IsScalar", typeof(bool), xmlValueOfIsScalar);
					}				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Reads HasMultipleResults property
				string xmlValueOfHasMultipleResults = reader.GetAttribute("HasMultipleResults");
				if (xmlValueOfHasMultipleResults != null)
				{
					bool valueOfHasMultipleResults;
					if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(xmlValueOfHasMultipleResults), out valueOfHasMultipleResults))
					{
						instanceOfRelatedMethod.HasMultipleResults = valueOfHasMultipleResults;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "HasMultipleResults", typeof(bool), xmlValueOfHasMultipleResults);
					}				}
			}
		}
		#endregion

		#region Read elements

		/// <summary>
		/// Read elements.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Goes through CustomReadElements, which calls DefaultReadElements unchanged.
			this.CustomReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Read child elements.
		/// </summary>
		private void DefaultReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Base child elements are read first; only if the reader is then on an element are the
			// RelatedMethod links read from the same position.
			base.ReadElements(serializationContext, element, reader);
			RelatedMethod instanceOfRelatedMethod = element as RelatedMethod;
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					RelatedMethodSerializer.ReadChildElements(serializationContext, instanceOfRelatedMethod, reader);
				}
			}
		}
		/// <summary>
		/// Reads child elements from the reader. Tries to reuse existing child elements, if present. Child
		/// elements may be deleted if they are missing from the input data.
		/// </summary>
		private static void ReadChildElements(SerializationContext serializationContext, RelatedMethod element, System.Xml.XmlReader reader)
		{
			// Loops over sibling elements; each branch must move the reader forward or return,
			// since the loop only ends on failure, end of file, or a node that is not an element.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				// The backedMethod wrapper holds RelatedMethodHasBackingMethod entries; anything
				// else here is taken as a parameter link.
				if (String.Compare(reader.LocalName, "backedMethod", StringComparison.CurrentCulture) == 0)
				{
					// An empty backedMethod wrapper has no entries, so it is only skipped.
					if (reader.IsEmptyElement)
					{
						SerializationUtilities.Skip(reader);
					}
					else
					{
						SerializationUtilities.SkipToFirstChild(reader);
						// Reads all entries inside the wrapper; the Skip after it then moves past
						// the wrapper's end tag.
						RelatedMethodSerializer.ReadRelatedMethodHasBackingMethodInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
				else
				{
					// The short form for a parameter link is a moniker element understood by the
					// MethodParameter serializer.
					DomainClassXmlSerializer methodParameterSerializer = serializationContext.Directory.GetSerializer(MethodParameter.DomainClassId);
					Moniker moniker = methodParameterSerializer.TryCreateMonikerInstance(serializationContext, reader, element, RelatedMethodHasParameters.DomainClassId, element.Partition);
					if (moniker != null)
					{
						// Creating the link with both role assignments adds it to the partition;
						// the moniker target is resolved later by the store's moniker resolution.
						new RelatedMethodHasParameters(
							element.Partition,
							new RoleAssignment(RelatedMethodHasParameters.RelatedMethodDomainRoleId, element),
							new RoleAssignment(RelatedMethodHasParameters.MethodParameterDomainRoleId, moniker));
						// The moniker element carries no content, so it is skipped as a whole.
						SerializationUtilities.Skip(reader);
					}
					else
					{
						DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(RelatedMethodHasParameters.DomainClassId) as DomainRelationshipXmlSerializer;
						// Failing the short form, the element may be a full link of a class
						// derived from RelatedMethodHasParameters; TryCreateDerivedInstance
						// returns such an instance or null.
						RelatedMethodHasParameters relationshipElement = relationshipSerializer.TryCreateDerivedInstance(serializationContext, reader, element.Partition) as RelatedMethodHasParameters;
						if (relationshipElement != null)
						{
							// Need to set the role player for this link.
							DomainRoleInfo.SetRolePlayer(
								relationshipElement,
								RelatedMethodHasParameters.RelatedMethodDomainRoleId,
								element);
							// Reads the link with the serializer of its actual class, so derived
							// link types read their own properties.
							DomainClassXmlSerializer relationshipSerializer2 = serializationContext.Directory.GetSerializer(relationshipElement.GetDomainClass().Id);
							relationshipSerializer2.Read(serializationContext, relationshipElement, reader);
						}
						else
						{
							// Returns with the reader left on the unrecognized element so the
							// caller can report and skip it.
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the entries inside a backedMethod wrapper, each either a moniker naming the target
		/// RelatedMethod or a full RelatedMethodHasBackingMethod element, and links them to element
		/// as the source.
		/// </summary>
		private static void ReadRelatedMethodHasBackingMethodInstances(SerializationContext serializationContext, RelatedMethod element, System.Xml.XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				DomainClassXmlSerializer relatedMethodSerializer = serializationContext.Directory.GetSerializer(RelatedMethod.DomainClassId);
				// Asks the RelatedMethod serializer for a moniker, so this also matches
				// relatedMethodMoniker tags and tags of derived RelatedMethod classes.
				Moniker moniker = relatedMethodSerializer.TryCreateMonikerInstance(serializationContext, reader, element, RelatedMethodHasBackingMethod.DomainClassId, element.Partition);
				if (moniker != null)
				{
					// Links element as source to the referenced method as target; the target is
					// found when monikers are resolved.
					new RelatedMethodHasBackingMethod(
						element.Partition,
						new RoleAssignment(RelatedMethodHasBackingMethod.SourceRelatedMethodDomainRoleId, element),
						new RoleAssignment(RelatedMethodHasBackingMethod.TargetRelatedMethodDomainRoleId, moniker));
					SerializationUtilities.Skip(reader);
				}
				else
				{
					Type implOfExpectedRelationship = typeof(RelatedMethodHasBackingMethod);
					DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(RelatedMethodHasBackingMethod.DomainClassId) as DomainRelationshipXmlSerializer;
					// Unlike the parameter case, TryCreateInstance here also matches the exact
					// relationship class, not only derived ones.
					RelatedMethodHasBackingMethod relationshipElement = relationshipSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as RelatedMethodHasBackingMethod;
					if (relationshipElement != null)
					{
						// A full element of exactly RelatedMethodHasBackingMethod is expected in
						// moniker form, so a message is recorded, but the link is still read
						// below.
						if (relationshipElement.GetType() == implOfExpectedRelationship)
						{
							ORDesignerSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(RelatedMethodHasBackingMethod));
						}
						// Need to set the role player for this link.
						DomainRoleInfo.SetRolePlayer(
							relationshipElement,
							RelatedMethodHasBackingMethod.SourceRelatedMethodDomainRoleId,
							element);
						// Reads the link with its own class's serializer, so properties of a
						// derived link type are kept.
						DomainClassXmlSerializer relationshipSerializer2 = serializationContext.Directory.GetSerializer(relationshipElement.GetDomainClass().Id);
						relationshipSerializer2.Read(serializationContext, relationshipElement, reader);
					}
					else
					{
						// An entry that is neither a moniker nor a link is skipped so the loop can
						// move on to the next sibling.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		#endregion

		#region TryCreateInstance

		/// <summary>
		/// Serializer TryCreateInstance.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			// Goes through CustomTryCreateInstance, which calls DefaultTryCreateInstance
			// unchanged.
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Serializer TryCreateInstance.
		/// </summary>
		private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			// Stays null when the context has failed, the reader is not on an element, or the tag
			// matches neither this class nor a known derived class.
			ModelElement element = null;
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					string localName = reader.LocalName;
					// The tag is compared with the current culture; an exact match with XmlTagName
					// ("Function") creates a plain RelatedMethod.
					if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
					{
						element = this.CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// The lookup table is built on first need; after that the same dictionary
						// serves every later call on this serializer.
						if (derivedClasses == null)
						{
							this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						}
						DomainClassInfo derivedClass = null;
						// A tag found in the table hands creation to the derived class's own
						// serializer, so the new element has the derived type.
						if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
						{
							// The derived serializer is cast to RelatedMethodSerializer, so
							// derived classes are expected to use serializers of this type.
							RelatedMethodSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as RelatedMethodSerializer;
							element = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Serializer CreateInstance.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			return CustomCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Serializer CreateInstance.
		/// </summary>
		private ModelElement DefaultCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			// Creates the element with no property assignments; property values are filled later
			// by Read.
			return new RelatedMethod(partition, new PropertyAssignment[0]);
		}

		/// <summary>
		/// Builds derivedClasses from every non-abstract descendant of RelatedMethod that has a
		/// serializer with a non-empty tag name.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The comparer uses the current culture to match the String.Compare calls used for tag
			// matching.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseDomainClass = domainDataDirectory.GetDomainClass(RelatedMethod.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseDomainClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					Type implType = derivedClass.ImplementationClass;
					// Abstract classes cannot be instantiated, so their tags are left out.
					if (!implType.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedSerializer != null)
						{
							string derivedXmlRootName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedXmlRootName))
							{
								// Dictionary.Add throws ArgumentException if two derived
								// serializers report the same tag name.
								derivedClasses.Add(derivedXmlRootName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion

		#region MonikerTryCreateInstance

		/// <summary>
		/// Serializer TryCreateMonikerInstance.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Goes through CustomTryCreateMonikerInstance, which calls
			// DefaultTryCreateMonikerInstance unchanged.
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Serializer TryCreateMonikerInstance.
		/// </summary>
		private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker moniker = null;
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					string localName = reader.LocalName;
					// An exact match with "relatedMethodMoniker" makes the moniker here; other
					// tags are looked up among derived classes below.
					if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
					{
						moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						// Built once, on the first moniker tag not matching this serializer's own.
						if (derivedClassMonikers == null)
						{
							this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						}
						DomainClassInfo derivedClass = null;
						// A derived tag makes its serializer create the moniker; an unknown tag
						// returns null, which callers take as meaning the element is not a
						// moniker.
						if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
						{
							RelatedMethodSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as RelatedMethodSerializer;
							moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Serializer CreateMonikerInstance.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Serializer CreateMonikerInstance.
		/// </summary>
		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Reads the MonikerName attribute and unescapes it; for example
			// MonikerName="GetOrders" gives the reference text "GetOrders".
			string monikerName = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A missing or empty attribute is reported and yields null, so the caller falls back
			// to its other handling for the element.
			if (string.IsNullOrEmpty(monikerName))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The relationship's serializer turns the reference text into a Moniker in the store,
			// aimed at RelatedMethod elements.
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, RelatedMethod.DomainClassId, monikerName, partition.Store);
			// Location, line and column are stored on the moniker so that a reference that later
			// fails to resolve can be reported at its place in the file.
			moniker.Location = serializationContext.Location;
			// Line information exists only when the reader implements IXmlLineInfo; otherwise the
			// moniker keeps no line or column.
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// Builds derivedClassMonikers from every descendant of RelatedMethod whose serializer has
		/// a non-empty moniker tag; unlike the element table, abstract classes are included.
		/// Duplicate tags make Add throw ArgumentException.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseDomainClass = domainDataDirectory.GetDomainClass(RelatedMethod.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseDomainClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedSerializer != null)
					{
						string derivedMonikerTag = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedMonikerTag))
						{
							derivedClassMonikers.Add(derivedMonikerTag, derivedClass);
						}
					}
				}
			}
		}
		#endregion

		#region WriteMoniker method

		/// <summary>
		/// Write moniker element.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Goes through CustomWriteMoniker, which calls DefaultWriteMoniker unchanged.
			CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}

		/// <summary>
		/// Write moniker element.
		/// </summary>
		private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}
			// The relationship serializer produces the reference text, which
			// DefaultCreateMonikerInstance reads back from the same MonikerName attribute.
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
		#endregion

		#region Write methods

		/// <summary>
		/// Write method.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// CustomWrite writes the element itself: a Function element with Id and Method
			// attributes, parameters through the MethodParameter serializer, and Return children
			// for return-direction parameters.
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Write method.
		/// </summary>
		private void DefaultWrite(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}

			// The schema namespace is used only when settings are given and the namespace is
			// non-empty; otherwise the element is written with no namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Attributes must be written before any child element, as XmlWriter allows attributes
			// only right after the start tag.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure, so the writer's element nesting stays
			// balanced.
			writer.WriteEndElement();
		}
		#endregion

		#region Write property values as attributes

		/// <summary>
		/// Write properties as attributes.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			// Goes through CustomWritePropertiesAsAttributes, which calls
			// DefaultWritePropertiesAsAttributes unchanged.
			CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Writes properties as attributes.
		/// </summary>
		private void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			// Writes base attributes first, then IsDefault, MethodType, IsScalar, MonikerName and
			// HasMultipleResults in that order, each only while no failure has been recorded.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			RelatedMethod instanceOfRelatedMethod = element as RelatedMethod;
			if (!serializationContext.Result.Failed)
			{
				bool valueOfIsDefault = instanceOfRelatedMethod.IsDefault;
				string xmlValueOfIsDefault = SerializationUtilities.GetString<bool>(serializationContext, valueOfIsDefault);
				if (!serializationContext.Result.Failed)
				{
					writer.WriteAttributeString("IsDefault", xmlValueOfIsDefault);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				RelatedMethodType valueOfMethodType = instanceOfRelatedMethod.MethodType;
				string xmlValueOfMethodType = SerializationUtilities.GetString<RelatedMethodType>(serializationContext, valueOfMethodType);
				if (!serializationContext.Result.Failed)
				{
					// MethodType is left out when its text is "None", unless the context asks for
					// defaults to be written; reading then leaves the property at whatever value
					// it already has.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(xmlValueOfMethodType, "None") != 0)
					{
						writer.WriteAttributeString("MethodType", xmlValueOfMethodType);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				bool valueOfIsScalar = instanceOfRelatedMethod.IsScalar;
				string xmlValueOfIsScalar = SerializationUtilities.GetString<bool>(serializationContext, valueOfIsScalar);
				if (!serializationContext.Result.Failed)
				{
					writer.WriteAttributeString("IsScalar", xmlValueOfIsScalar);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// MonikerName is written whenever the context has not failed, since monikers
				// pointing to this element use it as their reference text.
				string valueOfMonikerName = instanceOfRelatedMethod.MonikerName;
				if (!serializationContext.Result.Failed)
				{
					writer.WriteAttributeString("MonikerName", valueOfMonikerName);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				bool valueOfHasMultipleResults = instanceOfRelatedMethod.HasMultipleResults;
				string xmlValueOfHasMultipleResults = SerializationUtilities.GetString<bool>(serializationContext, valueOfHasMultipleResults);
				if (!serializationContext.Result.Failed)
				{
					// HasMultipleResults is left out when its text is "false", the same default
					// rule as MethodType.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(xmlValueOfHasMultipleResults, "false") != 0)
					{
						writer.WriteAttributeString("HasMultipleResults", xmlValueOfHasMultipleResults);
					}
				}
			}
		}
		#endregion

		#region Write child elements

		/// <summary>
		/// Write child elements.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			// Goes through CustomWriteElements, which calls DefaultWriteElements unchanged.
			this.CustomWriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Write child elements.
		/// </summary>
		private void DefaultWriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			RelatedMethod instanceOfRelatedMethod = element as RelatedMethod;
			if (!serializationContext.Result.Failed)
			{
				// Writes the RelatedMethod links after base elements and only if base writing did
				// not fail.
				RelatedMethodSerializer.WriteChildElements(serializationContext, instanceOfRelatedMethod, writer);
			}
		}
		/// <summary>
		/// Writes child elements.
		/// </summary>
		private static void WriteChildElements(SerializationContext serializationContext, RelatedMethod element, System.Xml.XmlWriter writer)
		{
			// Parameter links are written straight into this element with no wrapper, which
			// ReadChildElements matches by treating any element other than backedMethod as a
			// parameter entry.
			System.Collections.ObjectModel.ReadOnlyCollection<RelatedMethodHasParameters> methodParameterLinks = RelatedMethodHasParameters.GetLinksToMethodParameters(element);
			if (!serializationContext.Result.Failed)
			{
				// The link serializer is fetched only when there is at least one link, so an
				// element with no parameters writes nothing here.
				if (methodParameterLinks.Count > 0)
				{
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(RelatedMethodHasParameters.DomainClassId) as DomainRelationshipXmlSerializer;
					Type implOfExpectedRelationship = typeof(RelatedMethodHasParameters);
					foreach (RelatedMethodHasParameters linkElement in methodParameterLinks)
					{
						if (serializationContext.Result.Failed)
						{
							break;
						}
						// A link of a derived relationship class may carry its own properties, so
						// it is written in full; a link of exactly the declared class is written
						// as a moniker to its target.
						if (linkElement.GetType() != implOfExpectedRelationship)
						{
							DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(linkElement.GetDomainClass().Id);
							serializer.Write(serializationContext, linkElement, writer);
						}
						else
						{
							// The moniker is written by the serializer of the parameter's actual
							// class, so derived parameter classes use their own moniker tag.
							ModelElement targetElement = linkElement.MethodParameter;
							DomainClassXmlSerializer methodParameterSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
							methodParameterSerializer.WriteMoniker(serializationContext, targetElement, writer, element, relSerializer);
						}
					}
				}
			}
			System.Collections.ObjectModel.ReadOnlyCollection<RelatedMethodHasBackingMethod> backedMethodLinks = RelatedMethodHasBackingMethod.GetLinksToBackedMethod(element);
			if (!serializationContext.Result.Failed)
			{
				if (backedMethodLinks.Count > 0)
				{
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(RelatedMethodHasBackingMethod.DomainClassId) as DomainRelationshipXmlSerializer;
					// The wrapper is opened only when links exist, matching ReadChildElements,
					// which enters backedMethod and reads its entries.
					writer.WriteStartElement("backedMethod");
					Type implOfExpectedRelationship = typeof(RelatedMethodHasBackingMethod);
					foreach (RelatedMethodHasBackingMethod linkElement in backedMethodLinks)
					{
						if (serializationContext.Result.Failed)
						{
							break;
						}
						// Same rule as for parameters: a derived link type is written in full, an
						// exact RelatedMethodHasBackingMethod as a moniker to its target.
						if (linkElement.GetType() != implOfExpectedRelationship)
						{
							DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(linkElement.GetDomainClass().Id);
							serializer.Write(serializationContext, linkElement, writer);
						}
						else
						{
							// The moniker names the target method, the role opposite this element.
							ModelElement targetElement = linkElement.TargetRelatedMethod;
							DomainClassXmlSerializer relatedMethodSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
							relatedMethodSerializer.WriteMoniker(serializationContext, targetElement, writer, element, relSerializer);
						}
					}
					// Closes backedMethod; it is inside the Count check so an empty wrapper is
					// never opened.
					writer.WriteEndElement();
				}
			}
		}
		#endregion

		#region CalculateQualifiedName method

		/// <summary>
		/// Returns a qualified name string for the specified model element, which can be used to identify the model element.
		/// </summary>
		/// <param name="directory">Namespaces to perform lookup in.</param>
		/// <param name="element">Model element to find namespaces for.</param>
		/// <returns>String that represents qualified name of the specified model element, that can be used 
		/// to construct a moniker for the model element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Goes through CustomCalculateQualifiedName, which calls DefaultCalculateQualifiedName
			// unchanged.
			return CustomCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// Returns a qualified name string for the specified model element, which can be used to identify the model element.
		/// </summary>
		/// <param name="directory">Namespaces to perform lookup in.</param>
		/// <param name="element">Model element to find namespaces for.</param>
		/// <returns>String that represents qualified name of the specified model element, that can be used 
		/// to construct a moniker for the model element.</returns>
		private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// The element must be a RelatedMethod, since MonikerName is read from the cast result
			// without a null check.
			RelatedMethod instanceOfRelatedMethod = element as RelatedMethod;
			string valueOfMonikerName = instanceOfRelatedMethod.MonikerName;
			string parentName = null;

			// The name is built by prefixing the embedding parent's qualified name, which its own
			// serializer works out the same way, so names nest down the embedding chain.
			ModelElement parent = DomainClassInfo.FindEmbeddingElement(instanceOfRelatedMethod);
			if (parent != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
				parentName = serializer.CalculateQualifiedName(directory, parent);
			}
			// With no parent, or a parent whose name is empty, the result is "/" plus the moniker
			// name, for example "/GetOrders".
			if (string.IsNullOrEmpty(parentName))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", valueOfMonikerName);
			}
			else if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(parentName))
			{
				// A parent name that counts as fully qualified is used as is, for example "/Model"
				// and "GetOrders" give "/Model/GetOrders".
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentName, valueOfMonikerName);
			}
			else
			{
				// Otherwise a leading slash is added, for example "Model" and "GetOrders" give
				// "/Model/GetOrders".
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentName, valueOfMonikerName);
			}
		}
		#endregion

		#region GetMonikerQualifier method

		/// <summary>
		/// This method returns the part of the qualified name for a given model element that generates an XML qualifier.
		/// </summary>
		/// <param name="directory">Namespaces to perform lookup in.</param>
		/// <param name="element">Model element to find namespaces for.</param>
		/// <returns>String that represents part of the qualified name for the specified model element that generates an XML qualifier.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Goes through CustomGetMonikerQualifier, which calls DefaultGetMonikerQualifier
			// unchanged.
			return CustomGetMonikerQualifier(directory, element);
		}

		/// <summary>
		/// This method returns the part of the qualified name for a given model element that generates an XML qualifier.
		/// </summary>
		/// <param name="directory">Namespaces to perform lookup in.</param>
		/// <param name="element">Model element to find namespaces for.</param>
		/// <returns>String that represents part of the qualified name for the specified model element that generates an XML qualifier.</returns>
		private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			RelatedMethod instanceOfRelatedMethod = element as RelatedMethod;

			// RelatedMethod has no qualifier of its own; it takes its parent's, or an empty string
			// if it has no embedding parent.
			ModelElement parent = DomainClassInfo.FindEmbeddingElement(instanceOfRelatedMethod);
			if (parent != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
				// The parent's serializer may in turn ask its own parent, so the qualifier comes
				// from the top of the embedding chain.
				return serializer.GetMonikerQualifier(directory, parent);
			}
			else
				return string.Empty;
		}
		#endregion
	}
	#endregion
}
