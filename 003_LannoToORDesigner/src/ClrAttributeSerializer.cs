/*
 * Reads and writes ClrAttribute model elements as XML, acting as the DomainClassXmlSerializer for
 * that domain class. When loading, TryCreateInstance matches the current tag against "Attribute"
 * or a derived class's tag, and CreateInstance builds the element from its Id. Read then takes
 * Name, Tag and assembly from XML attributes and turns each child element into an
 * AttributeHasParameters link, built from either a parameter moniker or a full derived-link
 * element. Saving mirrors this: Write emits the tag, Id and non-default properties, then the child
 * links as monikers or full elements. The two tag lookup tables are filled on their first miss and
 * then reused, and most steps check serializationContext.Result.Failed and stop once a failure is
 * recorded.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace LannoTo.ORDesigner
{
	#region ClrAttributeSerializer
	/// <summary>
	/// Derived-class serializers are fetched from serializationContext.Directory and cast to this
	/// type, so they must derive from it to be used by the lookups below.
	/// </summary>
	internal class ClrAttributeSerializer : DomainClassXmlSerializer
	{
		#region Fields
		/// <summary>LookupTable mapping from derived xml element tag name to derived DomainClassInfo.</summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		
		/// <summary>LookupTable mapping from derived xml monkier tag name to derived DomainClassInfo.</summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion //Fields
		#region Construction
		/// <summary>
		/// ClrAttributeSerializer Constructor
		/// </summary>
		public ClrAttributeSerializer() 
			: base()
		{
		}

		/// <summary>
		/// Xml tag name for this element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Compared with the reader's LocalName in TryCreateInstance and written as the
				// element name by Write.
				return "Attribute";
			}
		}
		
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Element name for a reference to a ClrAttribute; matched in
				// TryCreateMonikerInstance and emitted by WriteMoniker.
				return "clrAttributeMoniker";
			}
		}
		
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// XML attribute in the moniker element that holds the referenced element's Guid;
				// read by CreateMonikerInstance and written by WriteMoniker.
				return "Id";
			}
		}
		#endregion //Construction
		#region Read
		/// <summary>
		/// Read in a ClrAttribute.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }			if (reader == null) { throw new ArgumentNullException("reader"); }
			// Serializer Read Methods
			if (reader.IsEmptyElement)
			{
				// An empty element has no children, so only its attributes are read before the
				// final Skip.
				ReadPropertiesFromAttributes(serializationContext, element, reader);
			}
			else
			{
				ReadPropertiesFromAttributes(serializationContext, element, reader);
				// A failure while reading attributes stops here, and no children are read.
				if (!serializationContext.Result.Failed)
				{
					// Move to the first child node
					SerializationUtilities.SkipToFirstChild(reader);
					// ReadElements consumes every child it recognises and returns when it reaches
					// one it does not.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// The child that stopped ReadElements is reported and skipped; without
							// the Skip the loop would see the same element forever.
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skip this element,
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Consumes the rest of this element so the caller continues with whatever follows it.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Read state from xml attributes.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Callers pass a ClrAttribute here; the cast result is used directly by the
			// assignments below.
			ClrAttribute localElement = element as ClrAttribute;
			// DomainProperty Name (Name)
			if (!serializationContext.Result.Failed)
			{
				// A missing attribute leaves Name unchanged, and a value that fails conversion
				// after unescaping is reported as ignored while reading goes on.
				string propValue = reader.GetAttribute("Name");
				if (propValue != null)
				{
					string calcPropValue;
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(propValue), out calcPropValue))
						localElement.Name = calcPropValue;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Name", typeof(string), propValue);
				}
			}
			
			// DomainProperty Tag (Tag)
			if (!serializationContext.Result.Failed)
			{
				// Tag is parsed as an int: "42" sets Tag to 42, while a value that doesn't convert
				// is reported through IgnoredPropertyValue and Tag keeps its current value.
				string propValue = reader.GetAttribute("Tag");
				if (propValue != null)
				{
					int calcPropValue;
					if (SerializationUtilities.TryGetValue<int>(SerializationUtilities.UnescapeXmlString(propValue), out calcPropValue))
						localElement.Tag = calcPropValue;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Tag", typeof(int), propValue);
				}
			}
			
			// DomainProperty Assembly (assembly)
			if (!serializationContext.Result.Failed)
			{
				// The attribute name is lowercase "assembly", matching what
				// WritePropertiesAsAttributes writes.
				string propValue = reader.GetAttribute("assembly");
				if (propValue != null)
				{
					string calcPropValue;
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(propValue), out calcPropValue))
						localElement.Assembly = calcPropValue;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "assembly", typeof(string), propValue);
				}
			}
		}
		
		/// <summary>
		/// Read elements and embedded relationships.
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ClrAttribute localElement = element as ClrAttribute;
			// Guarded again because ReadElements is virtual and may be called from overrides.
			if (!serializationContext.Result.Failed && !reader.EOF &&  reader.NodeType == XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, localElement, reader);
			}
		}
		
		/// <summary>
		/// Read child elements linked through <see cref="AttributeHasParameters"/>
		/// (<see cref="AttributeParameter"/> monikers or derived links).
		/// </summary>
		private static void ReadChildElements(SerializationContext serializationContext, ClrAttribute element, XmlReader reader)
		{
			// Each pass handles one child element, trying a parameter moniker first and then a
			// derived link element.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer serializer;
				// The AttributeParameter serializer decides whether this child is a moniker
				// referring to a parameter.
				serializer = serializationContext.Directory.GetSerializer(AttributeParameter.DomainClassId);
				// A null moniker means the tag is not a parameter moniker tag or its id was
				// missing or invalid, and the derived-link path below is tried.
				Moniker moniker = serializer.TryCreateMonikerInstance(serializationContext, reader, element, AttributeHasParameters.DomainClassId, element.Partition);
				if (moniker != null)
				{
					// The link is created with the unresolved moniker as the parameter role
					// player, then the moniker element is skipped since it has no further content
					// to read.
					new global::LannoTo.ORDesigner.AttributeHasParameters(element.Partition, new RoleAssignment(AttributeHasParameters.ClrAttributeDomainRoleId, element), new RoleAssignment(AttributeHasParameters.AttributeParameterDomainRoleId, moniker));
					SerializationUtilities.Skip(reader);
				}
				else
				{
					// Otherwise the relationship serializer tries to create an instance of a
					// derived link class whose tag matches.
					DomainRelationshipXmlSerializer relationshipDeserializer = serializationContext.Directory.GetSerializer(AttributeHasParameters.DomainClassId) as DomainRelationshipXmlSerializer;
					AttributeHasParameters linkElement = relationshipDeserializer.TryCreateDerivedInstance(serializationContext, reader, element.Partition) as AttributeHasParameters;
					if (linkElement != null)
					{
						// The source role is set to this attribute before the link's own
						// serializer reads the rest of the element.
						DomainRoleInfo.SetRolePlayer(linkElement, AttributeHasParameters.ClrAttributeDomainRoleId, element);
						DomainClassXmlSerializer currentElementDeserializer = serializationContext.Directory.GetSerializer(linkElement.GetDomainClass().Id);
						// The serializer chosen by the link's actual domain class reads and
						// consumes the whole link element.
						currentElementDeserializer.Read(serializationContext, linkElement, reader);
					}
					else
					{
						// If the element is not recognized, end reading.
						return;
					}
				}
			}
		}
		#endregion //Read

		#region TryCreateInstance
		/// <summary>
		/// Attempt to create a ClrAttribute instance, or an instance of a derived class
		/// whose xml tag name matches the current element.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }
			ModelElement newElement = null;
			// Returns null without touching the reader when a failure is recorded, at end of
			// input, or when not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlName = reader.LocalName;
				// An exact, current-culture match on "Attribute" creates a plain ClrAttribute.
				if (string.Compare(xmlName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Built on the first tag that does not match, then reused.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag found in the table is created by the matching derived class's
					// serializer; an unknown tag yields null so the caller can try other
					// serializers.
					if (derivedClasses.TryGetValue(xmlName, out derivedClass) && derivedClass != null)
					{
						// Works only when the derived class's registered serializer derives from
						// ClrAttributeSerializer.
						ClrAttributeSerializer derivedInstanceSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ClrAttributeSerializer;
						newElement = derivedInstanceSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}
		
		/// <summary>
		/// Create a ClrAttribute instance using the specified XmlReader data.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The Id attribute supplies the element's Guid identity.
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id does not stop loading: a fresh Guid is generated and a
				// MissingId message records which one was used.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ORDesignerSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Malformed text makes the Guid constructor throw, and the handlers below
					// catch it.
					id = new Guid(idString);
				}
				// The element is created in the given partition with the chosen Id as its
				// identity.
				return new global::LannoTo.ORDesigner.ClrAttribute(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				// Each handler reports the bad Id as InvalidPropertyValue and falls through to
				// return null.
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)
			{
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			// Null tells the caller that no element was created for this XML element.
			return null;
		}
		
		/// <summary>
		/// Construct the LookupTable mapping from derived xml element tag name to derived DomainClassInfo.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Replaces any earlier table and is filled from the domain model metadata.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ClrAttribute.DomainClassId);
			// AllDescendants covers every level of derivation below ClrAttribute, not only direct
			// subclasses.
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClass.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					System.Type implClass = derivedClass.ImplementationClass;
					// Abstract classes are left out because CreateInstance cannot instantiate
					// them.
					if (!implClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedClassSerializer != null)
						{
							string tagName = derivedClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws ArgumentException if two concrete
								// descendants report the same tag name.
								this.derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion // TryCreateInstance
		#region TryCreateMonikerInstance
		/// <summary>
		/// Attempt to create a ClrAttribute moniker instance, or a moniker of a derived class
		/// whose moniker tag name matches the current element.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }
			Moniker moniker = null;
			// As in TryCreateInstance, null is returned when the reader is not on an element or a
			// failure is recorded.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlName = reader.LocalName;
				// Matches "clrAttributeMoniker" exactly, using current-culture comparison.
				if (string.Compare(xmlName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built on first miss and kept for later calls.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// An unknown moniker tag gives null, which ReadChildElements takes as a cue to
					// try a derived link element.
					if (derivedClassMonikers.TryGetValue(xmlName, out derivedClass) && derivedClass != null)
					{
						ClrAttributeSerializer derivedMonikerSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ClrAttributeSerializer;
						moniker = derivedMonikerSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
	
		protected override Moniker  CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Create Moniker
			string idString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// A missing or empty id is reported with MissingMoniker, and null is returned instead
			// of a moniker.
			if (string.IsNullOrEmpty(idString))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				// Throws FormatException or OverflowException on bad text, which the handlers
				// below catch.
				Guid id = new Guid(idString);
				// Need to normalize string format to "D".
				idString = id.ToString("D", CultureInfo.CurrentCulture);
				// The key uses the id re-rendered in "D" form, so inputs with braces or without
				// hyphens produce the same text that CalculateQualifiedName writes.
				Moniker moniker = new Moniker(new MonikerKey(idString, relDomainClassId, ClrAttribute.DomainClassId, partition.Store), partition.Store);
				// The source location, plus line and column when the reader provides IXmlLineInfo,
				// are stored on the moniker.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				// Reports the unescaped id text that failed to parse and yields no moniker.
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idString);
				return null;
			}
			catch (OverflowException)
			{
				// Same handling as a format error: report the id and yield no moniker.
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idString);
				return null;
			}
		}
	
		/// <summary>
		/// Construct the LookupTable mapping from derived xml moniker tag name to derived DomainClassInfo.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the instance table, abstract descendants are kept here because their monikers
			// can still be referenced.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ClrAttribute.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClass.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null)
					{
						string monikerTagName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// Add throws ArgumentException if two descendants share a moniker tag
							// name.
							this.derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}
		#endregion // TryCreateMonikerInstance
		#region Write
		/// <summary>
		/// Write a moniker to an Xml stream.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (relSerializer == null) { throw new ArgumentNullException("relSerializer"); }
			// The id written is the element's Guid in "D" form; sourceRolePlayer and relSerializer
			// are only null-checked.
			string id = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, id);
			// Writes an empty element such as <clrAttributeMoniker Id="..."/>, which
			// CreateMonikerInstance reads back.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write an element to an Xml stream.
		/// </summary>
		public override void 
		Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }
			// Start element tag.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The schema namespace is applied only when root settings give a non-empty one.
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
			#region WriteIdentity
			// The Id is always written in "D" form, and CreateInstance parses it back when
			// loading.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			#endregion //WriteIdentity
			// Write properties as attributes.
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Write elements and embedded relationships inside the containing (outer) element.
			if (!serializationContext.Result.Failed)
			{
				// Children are skipped after a failure, but the end tag below is still written so
				// the XML stays balanced.
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Write state from attributes.
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// As on the read side, the cast result is used directly.
			ClrAttribute localElement = element as ClrAttribute;
			// DomainProperty Name (Name)
			if (!serializationContext.Result.Failed)
			{
				// Null or empty Name is not written, so reading it back leaves Name at its
				// default.
				string propValue = localElement.Name;
				// Skip writing out the value if it is the empty string ("") or null.
				if (!serializationContext.Result.Failed
					&& !string.IsNullOrEmpty(propValue))
				{
					writer.WriteAttributeString("Name", propValue);
				}
			}
			
			// DomainProperty Tag (Tag)
			if (!serializationContext.Result.Failed)
			{
				int value = localElement.Tag;
				// Tag is written unless its text is "0" and the context does not ask for default
				// values: Tag 0 is omitted, Tag 7 is written as "7".
				string stringToWrite = SerializationUtilities.GetString<int>(serializationContext, value);
				if (!serializationContext.Result.Failed && (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringToWrite, "0") != 0))
				{
					writer.WriteAttributeString("Tag", stringToWrite);
				}
			}
			
			// DomainProperty Assembly (assembly)
			if (!serializationContext.Result.Failed)
			{
				string propValue = localElement.Assembly;
				// Skip writing out the value if it is the empty string ("") or null.
				if (!serializationContext.Result.Failed
					&& !string.IsNullOrEmpty(propValue))
				{
					// Written under the lowercase name that ReadPropertiesFromAttributes looks
					// for.
					writer.WriteAttributeString("assembly", propValue);
				}
			}
		}
		
		/// <summary>
		/// Write elements and embedded relationships inside the containing element.
		/// </summary>
		/// <param name="serializationContext">The <see cref="SerializationContext"/> being used to control the serialization.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">The XmlWriter to which the serialized data will be written.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			ClrAttribute localElement = element as ClrAttribute;
			if (!serializationContext.Result.Failed)
			{
				// Guarded here as well because WriteElements is virtual.
				WriteChildElements(serializationContext, localElement, writer);
			}
		}
		
		/// <summary>
		/// Write child elements linked through <see cref="AttributeHasParameters"/>:
		/// derived links in full, <see cref="AttributeParameter"/> references as monikers.
		/// </summary>
		private static void WriteChildElements(SerializationContext serializationContext, ClrAttribute element, XmlWriter writer)
		{
			// Collects the links from this attribute to its parameters.
			ReadOnlyCollection<AttributeHasParameters> childLinks = global::LannoTo.ORDesigner.AttributeHasParameters.GetLinksToParameters(element);
			// With no links, nothing is written between the start and end tags.
			if (!serializationContext.Result.Failed && childLinks.Count > 0)
			{
				// Passed to WriteMoniker as the relationship serializer for each parameter
				// reference.
				DomainRelationshipXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(AttributeHasParameters.DomainClassId) as DomainRelationshipXmlSerializer;
				Type relClass = typeof(global::LannoTo.ORDesigner.AttributeHasParameters);
				foreach (AttributeHasParameters childLink in childLinks)
				{
					// A failure stops writing partway through the list.
					if (serializationContext.Result.Failed)
						break;
					// The exact type check means links of a derived relationship class are written
					// in full by their own serializer, which ReadChildElements recreates through
					// TryCreateDerivedInstance.
					if (childLink.GetType() != relClass)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(childLink.GetDomainClass().Id);
						serializer.Write(serializationContext, childLink, writer);
					}
					else
					{
						ModelElement linkedElement = childLink.AttributeParameter;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(linkedElement.GetDomainClass().Id);
						// A plain link is stored only as a moniker naming the parameter, written
						// by the parameter's own serializer.
						serializer.WriteMoniker(serializationContext, linkedElement, writer, element, monikerSerializer);
					}
				}
			}
		}
		#endregion // Write
		#region CalculateQualifiedName
		/// <summary>
		/// Calculate the fully qualified path-based name of this element.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) { throw new ArgumentNullException("directory"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			ClrAttribute localElement = element as ClrAttribute;
			// The qualified name is just the element's Guid in "D" form, the same text that Write
			// puts in the Id attribute.
			return localElement.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		#endregion // CalculateQualifiedName
		#region GetMonikerQualifier
		/// <summary>
		/// Get the qualifier used for monikers referring to this element. 
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) { throw new ArgumentNullException("directory"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			// Monikers to ClrAttribute carry no qualifier, since the Guid alone identifies the
			// element.
			return string.Empty;
		}
		#endregion // GetMonikerQualifier
	}
	#endregion //ClrAttributeSerializer
}
