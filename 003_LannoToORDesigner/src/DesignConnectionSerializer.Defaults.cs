#pragma warning disable 1591

using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
	#region Serializer
	/// <summary>
	/// Serializes and deserializes instances of DesignConnection.
	/// </summary>
	partial class DesignConnectionSerializer
	{
		#region Constructor

		/// <summary>
		/// DesignConnectionSerializer Constructor.
		/// </summary>
		public DesignConnectionSerializer()
			: base()
		{
			// Do the custom wrapper
			CustomConstructor();
		}
		
		private void DefaultConstructor()
		{
		}
		
		#endregion

		#region XmlTagName

		/// <summary>
		/// XML Serialization tag name for DesignConnection type.
		/// </summary>
		public override String XmlTagName
		{
			get
			{
				// Do the custom wrapper
				return CustomXmlTagName;
			}
		}

		/// <summary>
		/// XML Serialization tag name for DesignConnection type.
		/// </summary>
		private String DefaultXmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "Connection";
			}
		}
		
		#endregion

		#region MonikerTagName

		/// <summary>
		/// XML Serialization moniker tag name for DesignConnection type.
		/// </summary>
		public override String MonikerTagName
		{
			get
			{
				// Do the custom wrapper
				return CustomMonikerTagName;
			}
		}

		/// <summary>
		/// XML Serialization moniker tag name for DesignConnection type.
		/// </summary>
		private String DefaultMonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "ConnectionMoniker";
			}
		}
		
		#endregion

		#region MonikerAttributeName

		/// <summary>
		/// Moniker attribute name for DesignConnection type.
		/// </summary>
		public override String MonikerAttributeName
		{
			get
			{
				// Do the custom wrapper
				return CustomMonikerAttributeName;
			}
		}

		/// <summary>
		/// Moniker attribute name for DesignConnection type.
		/// </summary>
		private String DefaultMonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Name";
			}
		}
		
		#endregion

		#region Read

		/// <summary>
		/// Serializes a 'DesignConnection' element from Xml. Reads in attributes and then calls read on base class (implied 'else').
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> used when serializing the element.</param>
		/// <param name="element">Existing <see cref="ModelElement"/> to load instance data into.</param>
		/// <param name="reader">XmlReader able to read the xml representation of the instance.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Do the custom wrapper
			CustomRead(serializationContext, element, reader);
		}


		/// <summary>
		/// Reads attributes first, then child elements, and always leaves the reader past this
		/// element's end tag.
		/// </summary>
		private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Argument checking

			if(serializationContext == null)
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
			#endregion

			// Read the attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element such as <Connection ... /> has no children and no separate end tag,
			// so the child loop is skipped. The final Skip then moves past the single tag.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Read the elements
				SerializationUtilities.SkipToFirstChild(reader);
				// Loops while the reader is on an element. Text and comments between children end
				// the loop, because ReadElements is expected to consume what it recognises.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					// If ReadElement returned without reading anything, then skip this node and continue
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Unknown children are reported and skipped rather than treated as
						// failures, so a file with extra elements still loads.
						ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Move the reader off of the end tag so that the enclosing ReadAndSetLocalId can use an
			// EOF check to decide when to leave nested elements to ReadAndSetLocalId.
			SerializationUtilities.Skip(reader);
		}
		
		#endregion

		#region ReadPropertiesFromAttributes

		/// <summary>
		/// Loads properties of the model element instance from the current XML tag.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> used when serializing the element.</param>
		/// <param name="element">Existing <see cref="ModelElement"/> to load instance data into.</param>
		/// <param name="reader">XmlReader able to read the xml representation of the instance.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Do the custom wrapper
			CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		private void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Base attributes are read first. Each block below also stops once any step has set
			// Result.Failed.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			

			#region Generated string property serializer (ConnectionString)
			// When the element is not a DesignConnection, dc is null and the assignments below
			// throw.
			DesignConnection dc = element as DesignConnection;
			if (!serializationContext.Result.Failed)
			{
				String propValue = reader.GetAttribute("ConnectionString");
				if (propValue != null)
				{
					string propertyValue;
					// The value is unescaped before conversion. If conversion fails, a message is
					// logged and the property keeps its current value instead of failing the load.
					if (SerializationUtilities.TryGetValue<String>(SerializationUtilities.UnescapeXmlString(propValue), out propertyValue))
					{
						dc.ConnectionString = propertyValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "ConnectionString", typeof(String), propValue);
					}
				}
			}
			#endregion

			#region Generated string property serializer (Provider)
			if (!serializationContext.Result.Failed)
			{
				String propValue = reader.GetAttribute("Provider");
				if (propValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue<String>(SerializationUtilities.UnescapeXmlString(propValue), out propertyValue))
					{
						dc.Provider = propertyValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Provider", typeof(String), propValue);
					}
				}
			}
			#endregion


			#region Generated string property serializer (DriverClass)
			if (!serializationContext.Result.Failed)
			{
				// This attribute name starts with a lower-case letter, unlike the others. It must
				// match "driverClass" exactly, including case, to be read.
				String propValue = reader.GetAttribute("driverClass");
				if (propValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue<String>(SerializationUtilities.UnescapeXmlString(propValue), out propertyValue))
					{
						dc.DriverClass = propertyValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "driverClass", typeof(String), propValue);
					}
				}
			}
			#endregion
		}
		
		#endregion

		#region TryCreateInstance

		/// <summary>
		/// Calls DefaultTryCreateInstance().
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> used when serializing the element.</param>
		/// <param name="reader">XmlReader able to read the xml representation of the instance.</param>
		/// <param name="partition">The <see cref="Partition"/> which this instance will populate.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Do the custom wrapper
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}

		private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Argument checking

			if(serializationContext == null)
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
			#endregion

			// Default implementation looks at the current element and uses reflection
			// to look at all derived types to see if the tag name is defined for an instance
			// to deserialize.  Implementors can override or replace this method entirely
			// Skip whitespace and invalid nodes to find the elements we want
			ModelElement newElement = null;
			// Returns null when the reader is not on an element or an earlier step failed. Callers
			// treat null as "not this type".
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// An exact tag match with XmlTagName ("Connection") creates this type. Other tags
				// are looked up among the derived classes.
				if (String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// This type is explicitly listed with no substitution for this tag name
					newElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Look through the chain to see if there is an ImplementationClass with
					// a custom tag
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					// Only direct tag lookups are made. A derived class whose serializer reuses
					// "Connection" is never reached here, because the exact match above wins
					// first.
					if (derivedClasses.TryGetValue(tagName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// Note, this does not recurse through any inheritance chains
						DesignConnectionSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DesignConnectionSerializer;
						// Dispatches to the derived serializer's own CreateInstance. The cast
						// gives null for a serializer of another type, which would then throw
						// here.
						newElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}
		
		/// <summary>
		/// Creates an new instance of DesignConnection
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Do the custom wrapper
			return CustomCreateInstance(serializationContext, reader, partition);
		}

		private ModelElement DefaultCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new DesignConnection(partition);
		}
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys use current-culture comparison, matching the String.Compare used for the tag
			// test.
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			DomainClassInfo baseClassInfo = domainDataDirectory.GetDomainClass(DesignConnection.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = baseClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDescendants)
				{
					// We only care about concrete classes
					if (!domainClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws if two descendants report the same tag
								// name, so tag names must be unique across the hierarchy.
								derivedClasses.Add(tagName, domainClassInfo);
							}
						}
					}
				}
			}
		}

		#endregion

		#region TryCreateMonikerInstance

		/// <summary>
		/// Calls DefaultTryCreateMonikerInstance().
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> used when serializing the element.</param>
		/// <param name="reader">XmlReader able to read the xml representation of the instance.</param>
		/// <param name="sourceRolePlayer">The link or relationship which this moniker will represent (ex null for external features).</param>
		/// <param name="relDomainClassId">The <see cref="DomainRelationshipInfo"/> identifier for the specific type of link or relationship.</param>
		/// <param name="partition">The <see cref="Partition"/> which this instance will populate.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Do the custom wrapper
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Argument checking

			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if(reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			if(sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}

			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			#endregion

			// Default implementation looks at the current element and uses reflection
			// to look at all derived elements as well to deserialize a Moniker for the correct
			// specialization of the relationship,
			// Skip whitespace and invalid nodes to find the elements we want
			Moniker newMoniker = null;
			// Same dispatch as TryCreateInstance, but keyed on MonikerTagName
			// ("ConnectionMoniker") for references to a connection.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (String.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// This type is explicitly listed with no substitution for this tag name
					newMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Look through the chain to see if there is an ImplementationClass with
					// a custom tag
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// Note, this does not recurse through any inheritance chains
						DesignConnectionSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DesignConnectionSerializer;
						newMoniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		
		/// <summary>
		/// Creates an new moniker instance of DesignConnection
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Do the custom wrapper
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The reference is taken from the "Name" attribute. A missing or empty value is
			// reported and yields null rather than an exception.
			String monikerValue = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (String.IsNullOrEmpty(monikerValue))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// Create the relationship moniker
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The relationship serializer turns the name into a moniker. The reference is resolved
			// later against the store, so the target may appear anywhere in the file.
			Moniker dverMoniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, DesignConnection.DomainClassId, monikerValue, partition.Store);

			// Record where the moniker was found.
			dverMoniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				dverMoniker.Line = lineInfo.LineNumber;
				dverMoniker.Column = lineInfo.LinePosition;
			}
			return dverMoniker;
		}
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are included here, since a reference
			// may name an element of any descendant type.
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			DomainClassInfo baseClassInfo = domainDataDirectory.GetDomainClass(DesignConnection.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = baseClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(tagName))
						{
							// Dictionary.Add throws on a duplicate moniker tag, so moniker tag
							// names must also be unique across descendants.
							derivedClassMonikers.Add(tagName, domainClassInfo);
						}
					}
				}
			}
		}
		#endregion

		#region WriteMoniker

		/// <summary>
		/// Serializes a 'DesignConnection' moniker to Xml.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> used when serializing the element.</param>
		/// <param name="element"><see cref="ModelElement"/> to serialize moniker reference about.</param>
		/// <param name="writer">XmlWriter which is able to write out the xml representation of the reference.</param>
		/// <param name="sourceRolePlayer">The link or relationship which this moniker will represent (ex null for external features).</param>
		/// <param name="relSerializer">The serlaizer instance responisible for serializing the containment relationship.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Do the custom wrapper
			CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}

		private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Argument checking

			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			if(sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}
			#endregion

			// The relationship serializer decides the reference text. The result is written as
			// <ConnectionMoniker Name="..."/>.
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}
		
		#endregion

		#region Write

		/// <summary>
		/// Writes out a 'DesignConnection' element as Xml.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> used when serializing the element.</param>
		/// <param name="element"><see cref="ModelElement"/> to serialize.</param>
		/// <param name="writer">XmlWriter which is able to write out the xml representation of the instance being serialized.</param>
		/// <param name="rootElementSettings">Settings for the root element if not null</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Do the custom wrapper
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}

		private void DefaultWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Argument checking

			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			#endregion

			// Simple write method, starts with the tag
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) writes all four version parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write the attributes first since this usually takes the least amount of data
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Then write the child elements
			if (!serializationContext.Result.Failed)
			{
				// Write the elements
				WriteElements(serializationContext, element, writer);
			}

			// Close the element
			writer.WriteEndElement();
		}
		
		#endregion

		#region WritePropertiesAsAttributes

		/// <summary>
		/// Provides overridable functionality for writing properties as attributes during serialization.
		/// This base generated class serializes the element's base class.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> used when serializing the element.</param>
		/// <param name="element"><see cref="ModelElement"/> to serialize.</param>
		/// <param name="writer">XmlWriter which is able to write out the xml representation of the instance being serialized.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Do the custom wrapper
			CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}


		/// <summary>
		/// Writes the base properties and then the three string properties. Each one is skipped
		/// when empty, so a round trip leaves it at its default.
		/// </summary>
		private void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Write the base properties
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			DesignConnection dc = element as DesignConnection;

			#region Generated string property serializer (ConnectionString)
			if (!serializationContext.Result.Failed)
			{
				String propValue = dc.ConnectionString;
				if (!serializationContext.Result.Failed && !String.IsNullOrEmpty(propValue))
				{
					writer.WriteAttributeString("ConnectionString", propValue);
				}
			}
			#endregion

			#region Generated string property serializer (Provider)
			if (!serializationContext.Result.Failed)
			{
				String propValue = dc.Provider;
				if (!serializationContext.Result.Failed && !String.IsNullOrEmpty(propValue))
				{
					writer.WriteAttributeString("Provider", propValue);
				}
			}
			#endregion

			#region Generated string property serializer (DriverClass)
			if (!serializationContext.Result.Failed)
			{
				String propValue = dc.DriverClass;
				if (!serializationContext.Result.Failed && !String.IsNullOrEmpty(propValue))
				{
					// Written under the same lower-case name that
					// DefaultReadPropertiesFromAttributes reads.
					writer.WriteAttributeString("driverClass", propValue);
				}
			}
			#endregion
		}

		#endregion

		#region CalculateQualifiedName

		/// <summary>
		/// Calculates the qualified name for the element to use in monikers
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/> containing the element being serialized.</param>
		/// <param name="element"><see cref="ModelElement"/> to serialize.</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Do the custom wrapper
			return CustomCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// Builds the path used in monikers from the embedding chain. For example, name "Db" under
		/// parent qualifier "Model" gives "/Model/Db", and with no parent it gives "/Db".
		/// </summary>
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

			// A non-DesignConnection element makes dc null, and reading Name then throws.
			DesignConnection dc = element as DesignConnection;

			// Always report the most precise qualified name, which is format this serializer knows about
			String name = dc.Name;
			string parentQualifier = null;
			ModelElement parent = DomainClassInfo.FindEmbeddingElement(dc);
			if (parent != null)
			{
				// Our container may serialize the parts of the relationship differently than the
				// default util serialization, so have the container build this part of the name
				DomainClassXmlSerializer containerSerializer = directory.GetSerializer(parent.GetDomainClass().Id);
				parentQualifier = containerSerializer.CalculateQualifiedName(directory, parent);
			}
			if (String.IsNullOrEmpty(parentQualifier))
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			// A parent qualifier that is already fully qualified is not given a second leading
			// slash. For example, "/Model" becomes "/Model/Db".
			if (SimpleMonikerResolver.IsFullyQualified(parentQualifier))
			{
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifier, name);
			}
			return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifier, name);
		}
		
		#endregion

		#region GetMonikerQualifier

		/// <summary>
		/// Used to calculate the fully qualified name of a ModelElement.  The CalculateQualifiedName method uses this to
		/// find the proper namespace for an element when serializing.  The default implmentation of this method will call
		/// CalculateQualifiedName on the embedding element of the given element.  If the given element is an embedded element
		/// but cannot provide qualified information, it is required to return a valid string to use as a qualifier.  This can be
		/// the empty string.  Implementors should override this method rather than CalculateQualifiedName since CalculateQualifiedName
		/// performs the appending of the 'subQualifier'.
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/> containing the element being serialized.</param>
		/// <param name="element"><see cref="ModelElement"/> to serialize.</param>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Do the custom wrapper
			return CustomGetMonikerQualifier(directory, element);
		}

		/// <summary>
		/// Delegates to the embedding element's serializer. A top-level connection returns an empty
		/// string, never null.
		/// </summary>
		private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}

			DesignConnection dc = element as DesignConnection;

			ModelElement parent = DomainClassInfo.FindEmbeddingElement(dc);
			if (parent != null)
			{
				// Our container may serialize the parts of the relationship differently than the
				// default util serialization, so have the container build this part of the name
				// This is used from CalculateQualifiedName on the relationship serializer when we
				// are serializing a link to another specialization of the relationship.
				DomainClassXmlSerializer containerSerializer = directory.GetSerializer(parent.GetDomainClass().Id);
				return containerSerializer.GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
		#endregion
	}
	#endregion
} // End namespace
#pragma warning restore 1591
