using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner {
	/// <summary>
	/// NamedElementSerializer serializes all properties and relationships for a <see cref="NamedElement"/> in domain model <see cref="ORDesignerDomainModel"/>.
	/// </summary>
	internal class NamedElementSerializer : DomainClassXmlSerializer {
		#region Hash tables for optimized lookup for derived types

		/// <summary>
		/// Hash of element names for quick lookup
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Hash of moniker names for quick lookup
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion
		/// <summary>
		/// Constructor
		/// </summary>
		public NamedElementSerializer() {
			CustomConstructor();
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		private void DefaultConstructor() {
		}

		/// <summary>
		/// Returns the XML tag for this element.
		/// </summary>
		public override string XmlTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return global::System.String.Empty; }
		}

		/// <summary>
		/// Returns the XML tag for moniker of this element.
		/// </summary>
		public override string MonikerTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return global::System.String.Empty; }
		}

		/// <summary>
		/// Returns the name of the moniker attribute.
		/// </summary>
		public override string MonikerAttributeName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return global::System.String.Empty; }
		}

		/// <summary>
		/// Read the current domain class instance from the specified reader
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized in to.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader) {
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Reads the properties for the specified element from the data contained in the specified attribute dictionary.
		/// This method is called when the properties are present as XML attributes in <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be deserialized in to.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader) {
			CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Default method to read the properties for the specified element from the data contained in the specified attribute dictionary.
		/// This method is called when the properties are present as XML attributes in <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be deserialized in to.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		private static void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader) {
			#region NamedElement serializer
			NamedElement namedElement = element as NamedElement;
			if (!serializationContext.Result.Failed) {
			#region Step 1: Get the property value as a string from the XML
			string nameUnescaped = reader.GetAttribute("Name");
			#endregion //Step 1: Get the property value as a string from the XML
			// Read the 'Name' property
			    if (nameUnescaped != null) {
			#region Step 2: Convert the string value to correct type & Step 3: Set the property value to the appropriate value
			string name;
			if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(nameUnescaped), out name)) {
						// Set the property's value to the new value
						namedElement.Name = name;
					}
			else {
				ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Name", typeof(string), nameUnescaped);
			}
			#endregion //Step 2: Convert the string value to correct type & Step 3: Set the property value to the appropriate value
			}
			}
			#endregion //NamedElement serializer
		}

		/// <summary>
		/// Reads the child elements for the specified element from the passed XML.
		/// This method is called when the elements are present as child XML elements in <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be deserialized in to.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader) {
			CustomReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Default method to read the child elements for the specified element from the passed XML.
		/// This method is called when the elements are present as child XML elements in <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be deserialized in to.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		private static void DefaultReadElements(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader) {
			#region NamedElement serializer
			NamedElement namedElement = element as NamedElement;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				#region Read child instances
				ReadChildElements(serializationContext, namedElement, reader);
				#endregion //Read child instances

			}
			#endregion //NamedElement serializer
		}

		/// <summary>
		/// Reads NamedElementReferencesDocument, NamedElementReferencesClrAttributes Serializer
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">NamedElement</param>
		/// <param name="reader">XmlReader to read serialized data from</param>
		private static void ReadChildElements(SerializationContext serializationContext, NamedElement element, global::System.Xml.XmlReader reader) {
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				switch (reader.LocalName) {
				#region 1:1 Relationship document
				case "document":
					#region 1:1 Relationship document
					if (reader.IsEmptyElement) {
						SerializationUtilities.Skip(reader);
					}
					else {
						SerializationUtilities.SkipToFirstChild(reader);
						ReadNamedElementReferencesDocumentInstance(serializationContext, element, reader);
						// Read past </document>
						SerializationUtilities.Skip(reader);
					}
					#endregion //1:1 Relationship document
					break;
				#endregion //1:1 Relationship document
				#region *:* Relationship clrAttributes
				case "clrAttributes":
					#region *:* Relationship clrAttributes
					if (reader.IsEmptyElement) {
						SerializationUtilities.Skip(reader);
					}
					else {
						SerializationUtilities.SkipToFirstChild(reader);
						ReadNamedElementReferencesClrAttributesInstances(serializationContext, element, reader);
						// Read past </clrAttributes>
						SerializationUtilities.Skip(reader);
					}
					#endregion //*:* Relationship clrAttributes
					break;
				#endregion //*:* Relationship clrAttributes
				default:
					return;
				}
			}
		}

		/// <summary>
		/// Reads a NamedElementReferencesDocument valuerole instance or a normal instance.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">NamedElement</param>
		/// <param name="reader">XmlReader to read serialized data from</param>
		private static void ReadNamedElementReferencesDocumentInstance(SerializationContext serializationContext, NamedElement element, global::System.Xml.XmlReader reader) {
			#region Read monikerized instance
			// We only allow one instance of the role, but also allow invalid files with multiple instances.
			if (DomainRoleInfo.GetElementLinks<NamedElementReferencesDocument>(element, NamedElementReferencesDocument.NamedElementDomainRoleId).Count > 0) {
				#region Skip all instances
				SerializationUtilities.Skip(reader);
				#endregion //Skip all instances
				return;
			}
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				#region Create Moniker
				{
				DomainClassXmlSerializer roleInstanceSerializer = serializationContext.Directory.GetSerializer(Document.DomainClassId);
				Moniker monikerizedInstance = roleInstanceSerializer.TryCreateMonikerInstance(serializationContext, reader, element, NamedElementReferencesDocument.DomainClassId, element.Partition);
				if (monikerizedInstance != null) {
				new NamedElementReferencesDocument(element.Partition,
					new RoleAssignment(NamedElementReferencesDocument.NamedElementDomainRoleId, element), // NamedElementDomainRoleId
					new RoleAssignment(NamedElementReferencesDocument.DocumentDomainRoleId, monikerizedInstance) // DocumentDomainRoleId
				);
					// Read past </document>
					SerializationUtilities.Skip(reader);
					break;
				}
				#endregion //Create Moniker
				#region Invalid moniker
				else {
					Type relClass = typeof(NamedElementReferencesDocument);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(NamedElementReferencesDocument.DomainClassId) as DomainRelationshipXmlSerializer;
					NamedElementReferencesDocument instance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as NamedElementReferencesDocument;
					if (instance != null) {
						if (instance.GetType() == relClass) {
							ORDesignerSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(NamedElementReferencesDocument));
						}
						DomainRoleInfo.SetRolePlayer(instance, NamedElementReferencesDocument.NamedElementDomainRoleId, element); // NamedElementDomainRoleId

					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					serializer.Read(serializationContext, instance, reader);
					break;
				} else {
						// Skip </document>
						SerializationUtilities.Skip(reader);
					}
				}
				#endregion //Invalid moniker
			}
		}
			#endregion //Read monikerized instance
	}

/// <summary>
/// Reads a NamedElementReferencesClrAttributes valuerole instance or a normal instance.
/// </summary>
/// <param name="serializationContext">Serialization Context</param>
/// <param name="element">NamedElement</param>
/// <param name="reader">XmlReader to read serialized data from</param>
private static void ReadNamedElementReferencesClrAttributesInstances(SerializationContext serializationContext, NamedElement element, global::System.Xml.XmlReader reader) {
			#region Read monikerized instance
			// Read the moniker instances
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				#region Create Moniker
				{
				DomainClassXmlSerializer roleInstanceSerializer = serializationContext.Directory.GetSerializer(ClrAttribute.DomainClassId);
				Moniker monikerizedInstance = roleInstanceSerializer.TryCreateMonikerInstance(serializationContext, reader, element, NamedElementReferencesClrAttributes.DomainClassId, element.Partition);
				if (monikerizedInstance != null) {
				new NamedElementReferencesClrAttributes(element.Partition,
					new RoleAssignment(NamedElementReferencesClrAttributes.NamedElementDomainRoleId, element), // NamedElementDomainRoleId
					new RoleAssignment(NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId, monikerizedInstance) // ClrAttributeDomainRoleId
				);
					// Read past </clrAttributes>
					SerializationUtilities.Skip(reader);
				}
				#endregion //Create Moniker
				#region Invalid moniker
				else {
					Type relClass = typeof(NamedElementReferencesClrAttributes);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(NamedElementReferencesClrAttributes.DomainClassId) as DomainRelationshipXmlSerializer;
					NamedElementReferencesClrAttributes instance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as NamedElementReferencesClrAttributes;
					if (instance != null) {
						if (instance.GetType() == relClass) {
							ORDesignerSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(NamedElementReferencesClrAttributes));
						}
						DomainRoleInfo.SetRolePlayer(instance, NamedElementReferencesClrAttributes.NamedElementDomainRoleId, element); // NamedElementDomainRoleId

					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					serializer.Read(serializationContext, instance, reader);
				} else {
						// Skip </clrAttributes>
						SerializationUtilities.Skip(reader);
					}
				}
				#endregion //Invalid moniker
			}
			}
			#endregion //Read monikerized instance
	}

		/// <summary>
		/// Creates an instance of an element from xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="partition">Partition in which to create the instance.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, Partition partition) {
			return this.CustomTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Default method for creating an instance of an element from xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="partition">Partition in which to create the instance.</param>
		private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, Partition partition) {
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null) {
				throw new global::System.ArgumentNullException("partition");
			}
			ModelElement instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				string tag = reader.LocalName;

				if (this.derivedClasses == null) {
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo derivedClass = null;
				if (this.derivedClasses.TryGetValue(tag, out derivedClass) && derivedClass != null) {
					NamedElementSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as NamedElementSerializer;
					instance = serializer.CreateInstance(serializationContext, reader, partition);
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates an instance of the proper sub-class for a domain class that has derived classes.
		/// It is expected that any domain class that has derived classes has to override this method
		/// and construct the appropriate instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="partition">Partition in which to create the instance.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, Partition partition) {
			return this.CustomCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Default method for creating an instance of the proper sub-class for a domain class that has derived classes.
		/// It is expected that any domain class that has derived classes has to override this method
		/// and construct the appropriate instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="partition">Partition in which to create the instance.</param>
		private ModelElement DefaultCreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, Partition partition) {
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Constructs the lookup table for faster serialization
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo root = domainDataDirectory.GetDomainClass(NamedElement.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = root.AllDescendants;
			if (allDerivedClasses != null) {
				foreach (DomainClassInfo derivedClass in allDerivedClasses) {
					global::System.Type implementationClassType = derivedClass.ImplementationClass;
					if (implementationClassType.IsAbstract) {
						continue;
					}
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null) {
						string xmlTagName = derivedClassSerializer.XmlTagName;
						if (!String.IsNullOrEmpty(xmlTagName)) {
							derivedClasses.Add(xmlTagName, derivedClass);
						}
					}
								}
			}
		}

		/// <summary>
		/// This method monikerizes a node. If tag name exists in hash , it will return an
		/// instance of the respective ModelElement. Else it will return null.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Current Xml reader.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship's domain class Id.</param>
		/// <param name="partition">PartitionInfo</param>
		/// <returns>A moniker that corresponds to the reference. If it cannot find the client,
		/// it will create a 'special' moniker that will be resolved when the client shows up
		/// or may even persist this moniker.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			return this.CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// This method monikerizes a node. If tag name exists in hash , it will return an
		/// instance of the respective ModelElement. Else it will return null.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Current Xml reader.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship's domain class Id.</param>
		/// <param name="partition">PartitionInfo</param>
		/// <returns>A moniker that corresponds to the reference. If it cannot find the client,
		/// it will create a 'special' moniker that will be resolved when the client shows up
		/// or may even persist this moniker.</returns>
		private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null) {
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null) {
				throw new global::System.ArgumentNullException("partition");
			}
			Moniker instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				string tag = reader.LocalName;

				if (this.derivedClassMonikers == null) {
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo derivedClass = null;
				if (this.derivedClassMonikers.TryGetValue(tag, out derivedClass) && derivedClass != null) {
					NamedElementSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as NamedElementSerializer;
					instance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}

			return instance;
		}

		/// <summary>
		/// Creates a moniker object instance for a domain class that has derived classes.
		/// It is expected that any domain class that has derived classes has to override this method
		/// and construct the appropriate moniker instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship's domain class Id.</param>
		/// <param name="partition">PartitionInfo</param>
		/// <returns>A moniker that corresponds the to reference. If it cannot find the client,
		/// it will create a 'special' moniker that will be resolved whenever the client shows up
		/// or may even persist this moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			return this.CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Default method for creating a moniker object instance for a domain class that has derived classes.
		/// It is expected that any domain class that has derived classes has to override this method
		/// and construct the appropriate moniker instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship's domain class Id.</param>
		/// <param name="partition">PartitionInfo</param>
		/// <returns>A moniker that corresponds the to reference. If it cannot find the client,
		/// it will create a 'special' moniker that will be resolved whenever the client shows up
		/// or may even persist this moniker</returns>
		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			string qualifiedMoniker = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (String.IsNullOrEmpty(qualifiedMoniker)) {
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker instance = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, NamedElement.DomainClassId, qualifiedMoniker, partition.Store);
			instance.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null) {
				instance.Line = lineInfo.LineNumber;
				instance.Column = lineInfo.LinePosition;
			}
			return instance;
		}

		/// <summary>
		/// Constructs the lookup table for the monikers for faster serialization
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo root = domainDataDirectory.GetDomainClass(NamedElement.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = root.AllDescendants;
			if (allDerivedClasses != null) {
				foreach (DomainClassInfo derivedClass in allDerivedClasses) {
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null) {
						string monikerTagName = derivedClassSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(monikerTagName)) {
							derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write wrapper element only if only one subtype;
		/// Write moniker prefix only if more than 1 element can monikerize the same reference
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="writer">XmlWriter to write serialized data to</param>
		/// <param name="sourceRolePlayer">The source role player to write the moniker for.</param>
		/// <param name="relSerializer">The serializer for the pointer relationship.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
			#region NamedElement serializer
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "NamedElement");
			#endregion //NamedElement serializer
		}

		/// <summary>
		/// Writes the current instance as an XML element to the specified writer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">The writer to write the element to.</param>
		/// <param name="rootElementSettings">Root settings.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer, RootElementSettings rootElementSettings) {
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Write the properties as attributes for the instance under serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">Writer to which the properties have to be written as XML attributes.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer) {
			this.CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Default method to write the properties as attributes for the instance under serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">Writer to which the properties have to be written as XML attributes.</param>
		private static void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer) {
			#region NamedElement serializer
			NamedElement namedElement = element as NamedElement;
			if (!serializationContext.Result.Failed) {
			#region Step 1: Get the property value
			string name = namedElement.Name;
			#endregion //Step 1: Get the property value
			#region Step 2: Write values
				if (!serializationContext.Result.Failed) {
					writer.WriteAttributeString("Name", name);
				}
			#endregion //Step 2: Write values
			}
			#endregion //NamedElement serializer
		}

		/// <summary>
		/// Write the child nodes for the instance under serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">Writer to which the child nodes have to be written as XML elements.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer) {
			CustomWriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Default method to write the child nodes for the instance under serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">Writer to which the child nodes have to be written as XML elements.</param>
		private static void DefaultWriteElements(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer) {
			#region NamedElement serializer
			NamedElement namedElement = element as NamedElement;
			if (!serializationContext.Result.Failed) {
				#region Write Nested Child Elements
				WriteChildElements(serializationContext, namedElement, writer);
				#endregion //Write Nested Child Elements
			}
			#endregion //NamedElement serializer
		}
		/// <summary>
		/// Write the child nodes as elements for the NamedElement instance under serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">Writer to which the child nodes have to be written as XML elements.</param>
		private static void WriteChildElements(SerializationContext serializationContext, NamedElement element, global::System.Xml.XmlWriter writer) {
			#region 1:1 Relationship document
			NamedElementReferencesDocument linkToDocumentInstance = NamedElementReferencesDocument.GetLinkToDocument(element);
			if (!serializationContext.Result.Failed && linkToDocumentInstance != null) {
				DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(NamedElementReferencesDocument.DomainClassId) as DomainRelationshipXmlSerializer;
				writer.WriteStartElement("document");
				Type relClass = typeof(NamedElementReferencesDocument);
				if (linkToDocumentInstance.GetType() != relClass) {
					DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(linkToDocumentInstance.GetDomainClass().Id);
					relSerializer.Write(serializationContext, linkToDocumentInstance, writer);
				}
				else {
					Document monikerRoleInstance = linkToDocumentInstance.Document;
					DomainClassXmlSerializer roleSerializer = serializationContext.Directory.GetSerializer(monikerRoleInstance.GetDomainClass().Id);
					roleSerializer.WriteMoniker(serializationContext, monikerRoleInstance, writer, element, relationshipSerializer);
				}
				writer.WriteEndElement();
			}
			#endregion //1:1 Relationship document
			#region *:* Relationship clrAttributes
			ReadOnlyCollection<NamedElementReferencesClrAttributes> linkToClrAttributesInstances = NamedElementReferencesClrAttributes.GetLinksToClrAttributes(element);
			if (!serializationContext.Result.Failed && linkToClrAttributesInstances.Count > 0) {
				DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(NamedElementReferencesClrAttributes.DomainClassId) as DomainRelationshipXmlSerializer;
				writer.WriteStartElement("clrAttributes");
				Type relClass = typeof(NamedElementReferencesClrAttributes);
				foreach (NamedElementReferencesClrAttributes linkToClrAttributesInstance in linkToClrAttributesInstances) {
					if (serializationContext.Result.Failed) {
						break;
					}
					if (linkToClrAttributesInstance.GetType() != relClass) {
						DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(linkToClrAttributesInstance.GetDomainClass().Id);
						relSerializer.Write(serializationContext, linkToClrAttributesInstance, writer);
					}
				else {
						ClrAttribute monikerRoleInstance = linkToClrAttributesInstance.ClrAttribute;
						DomainClassXmlSerializer roleSerializer = serializationContext.Directory.GetSerializer(monikerRoleInstance.GetDomainClass().Id);
						roleSerializer.WriteMoniker(serializationContext, monikerRoleInstance, writer, element, relationshipSerializer);
					}
				}
				writer.WriteEndElement();
			}
			#endregion //*:* Relationship clrAttributes
		}

		/// <summary>
		/// Calculates the name of the element in the following manner:
		/// <list type="number">
		/// <description>Queries the all the instances of the specified element.
		/// <item>Retreives the name of the element by querying the 'TID' property.</item>
		/// <item>Constructs the qualifiedname, by querying the embedding element and then recursively 
		/// returning the string '/Name/ChildName/ChildName'.</item>
		/// <example>Example : /Layer1/Lines/Line1/EndPoints.</example>
		/// </description>
		/// </list>
		/// </summary>
		/// <param name="directory">Directory for serializers</param>
		/// <param name="element">Element for which a 'qualified name' is required.</param>
		/// <returns>Returns the 'qualified name' of the element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			return this.CustomCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// Default method to calculate the name of the element in the following manner:
		/// <list type="number">
		/// <description>Queries the all the instances of the specified element.
		/// <item>Retreives the name of the element by querying the 'TID' property.</item>
		/// <item>Constructs the qualifiedname, by querying the embedding element and then recursively 
		/// returning the string '/Name/ChildName/ChildName'.</item>
		/// <example>Example : /Layer1/Lines/Line1/EndPoints.</example>
		/// </description>
		/// </list>
		/// </summary>
		/// <param name="directory">Directory for serializers</param>
		/// <param name="element">Element for which a 'qualified name' is required.</param>
		/// <returns>Returns the 'qualified name' of the element.</returns>
		private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			if (directory == null) {
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			NamedElement namedElement = element as NamedElement;
			string name = namedElement.Name;

			//find the embedding element
			string parentQualifiedName = null;
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(namedElement);
			if (embeddingElement != null) {
				DomainClassXmlSerializer serializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				parentQualifiedName = serializer.CalculateQualifiedName(directory, embeddingElement);
			}

			//no parent
			if (string.IsNullOrEmpty(parentQualifiedName)) {
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}

			//has parent
			if (SimpleMonikerResolver.IsFullyQualified(parentQualifiedName)) {
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, name);
			}

			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, name);
		}

		/// <summary>
		/// Returns the "qualifier" part of the DefaultMonikerUriAttributeValue instances owned by the specified element.
		/// This information is used by the ModelStore to resolve unresolved monikers. The "qualifier" is the client
		/// portion of the moniker URI.
		/// </summary>
		/// <param name="directory">Directory for serializers.</param>
		/// <param name="element">Element for which a moniker qualifier is being generated.</param>
		/// <returns>Returns the qualifier for the element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			return this.CustomGetMonikerQualifier(directory, element);
		}

		/// <summary>
		/// Default method to return the "qualifier" part of the DefaultMonikerUriAttributeValue instances owned by the specified element.
		/// This information is used by the ModelStore to resolve unresolved monikers. The "qualifier" is the client
		/// portion of the moniker URI.
		/// </summary>
		/// <param name="directory">Directory for serializers.</param>
		/// <param name="element">Element for which a moniker qualifier is being generated.</param>
		/// <returns>Returns the qualifier for the element.</returns>
		private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			if (directory == null) {
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			NamedElement namedElement = element as NamedElement;

			//find the embedding element
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(namedElement);
			if (embeddingElement != null) {
				DomainClassXmlSerializer serializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, embeddingElement);
			}

			return String.Empty;
		}

		#region Custom serializer methods

		/// <summary>
		/// Constructor
		/// </summary>
		private void CustomConstructor() {
			this.DefaultConstructor();
		}

		/// <summary>
		/// Reads the properties for the specified element from the data contained in the specified attribute dictionary.
		/// This method is called when the properties are present as XML attributes in <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be deserialized in to.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		private static void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader) {
			DefaultReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads the child elements for the specified element from the passed XML.
		/// This method is called when the elements are present as child XML elements in <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be deserialized in to.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		private static void CustomReadElements(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader) {
			NamedElement namedElement = element as NamedElement;
			if (reader.LocalName == "Document" && !reader.IsEmptyElement) {
				namedElement.Document = new Document(element.Partition);
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(Document.DomainClassId);
				serializer.Read(serializationContext, namedElement.Document, reader);
			}
			if (reader.LocalName == "Attributes" && !reader.IsEmptyElement) {
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
					if (reader.LocalName == "Attribute") {
						ClrAttribute attr = new ClrAttribute(element.Partition, new PropertyAssignment[] { });
						attr.Name = reader.GetAttribute("Name");

						//Tag
						string attrValue = reader.GetAttribute("Tag");
						if (attrValue != null) {
							attr.Tag = Convert.ToInt32(attrValue);
						}
						//Assembly
						attrValue = reader.GetAttribute("Assembly");
						if (attrValue != null) {
							attr.Assembly = attrValue;
						}

						namedElement.ClrAttributes.Add(attr);

						if (!reader.IsEmptyElement) {
							SerializationUtilities.SkipToFirstChild(reader);
							while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
								if (reader.LocalName == "Parameter") {
									AttributeParameter parameter = new AttributeParameter(attr.Partition);

									string val = reader.GetAttribute("Name");
									if (!String.IsNullOrEmpty(val)) {
										parameter.Name = val;
									}

									val = reader.GetAttribute("Value");
									if (!String.IsNullOrEmpty(val)) {
										parameter.Value = val;
									}

									val = reader.GetAttribute("Order");
									if (!String.IsNullOrEmpty(val)) {
										parameter.Order = Convert.ToInt32(val);
									}

									string type = reader.GetAttribute("Type");
									
									if (!String.IsNullOrEmpty(type)) {
										parameter.Type = type;
									}
									attr.Parameters.Add(parameter);

									SerializationUtilities.Skip(reader);
								}

								else {
									ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
									SerializationUtilities.Skip(reader);
								}
							}
							SerializationUtilities.Skip(reader);
						}
						else {
							SerializationUtilities.Skip(reader);
						}
 
					}
					else {
						ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
				SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Creates an instance of an element from xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="partition">Partition in which to create the instance.</param>
		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, Partition partition) {
			return this.DefaultTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Creates an instance of the proper sub-class for a domain class that has derived classes.
		/// It is expected that any domain class that has derived classes has to override this method
		/// and construct the appropriate instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="partition">Partition in which to create the instance.</param>
		private ModelElement CustomCreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, Partition partition) {
			return this.DefaultCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// This method monikerizes a node. If tag name exists in hash , it will return an
		/// instance of the respective ModelElement. Else it will return null.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Current Xml reader.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship's domain class Id.</param>
		/// <param name="partition">PartitionInfo</param>
		/// <returns>A moniker that corresponds to the reference. If it cannot find the client,
		/// it will create a 'special' moniker that will be resolved when the client shows up
		/// or may even persist this moniker.</returns>
		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			return this.DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Creates a moniker object instance for a domain class that has derived classes.
		/// It is expected that any domain class that has derived classes has to override this method
		/// and construct the appropriate moniker instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the element from.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship's domain class Id.</param>
		/// <param name="partition">PartitionInfo</param>
		/// <returns>A moniker that corresponds the to reference. If it cannot find the client,
		/// it will create a 'special' moniker that will be resolved whenever the client shows up
		/// or may even persist this moniker</returns>
		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			return this.DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Write the properties as attributes for the instance under serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">Writer to which the properties have to be written as XML attributes.</param>
		private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer) {
			DefaultWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculates the name of the element in the following manner:
		/// <list type="number">
		/// <description>Queries the all the instances of the specified element.
		/// <item>Retreives the name of the element by querying the 'TID' property.</item>
		/// <item>Constructs the qualifiedname, by querying the embedding element and then recursively 
		/// returning the string '/Name/ChildName/ChildName'.</item>
		/// <example>Example : /Layer1/Lines/Line1/EndPoints.</example>
		/// </description>
		/// </list>
		/// </summary>
		/// <param name="directory">Directory for serializers</param>
		/// <param name="element">Element for which a 'qualified name' is required.</param>
		/// <returns>Returns the 'qualified name' of the element.</returns>
		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			return this.DefaultCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// Write the child nodes for the instance under serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">Writer to which the child nodes have to be written as XML elements.</param>
		private static void CustomWriteElements(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer) {
			NamedElement namedElement = element as NamedElement;
			if (!serializationContext.Result.Failed && namedElement.Document != null) {
				if (!string.IsNullOrEmpty(namedElement.Document.Summary) || !string.IsNullOrEmpty(namedElement.Document.LongDescription)) {
					DomainClassXmlSerializer docSerializer = serializationContext.Directory.GetSerializer(Document.DomainClassId);
					docSerializer.Write(serializationContext, namedElement.Document, writer);
				}
				
			}

			if (!serializationContext.Result.Failed && namedElement.ClrAttributes.Count > 0) {
				writer.WriteStartElement("Attributes");
				foreach (ClrAttribute attribute in namedElement.ClrAttributes) {
					writer.WriteStartElement("Attribute");
					writer.WriteAttributeString("Name", attribute.Name);
					writer.WriteAttributeString("Tag", attribute.Tag.ToString());
					if (!string.IsNullOrEmpty(attribute.Assembly)) {
						writer.WriteAttributeString("Assembly", attribute.Assembly);
					}
					
					//Write parameters
				if (attribute.Parameters != null && attribute.Parameters.Count > 0) {
						foreach (AttributeParameter par in attribute.Parameters) {
							writer.WriteStartElement("Parameter");
							if (!String.IsNullOrEmpty(par.Name)) {
								writer.WriteAttributeString("Name", par.Name);
							}
							if (!String.IsNullOrEmpty(par.Value)) {

							writer.WriteAttributeString("Value", par.Value );
							}
							if (!String.IsNullOrEmpty(par.Type)) {
								writer.WriteAttributeString("Type", par.Type);
							}
							if (par.Order != 0) {

							writer.WriteAttributeString("Order", par.Order.ToString());
							}
							writer.WriteEndElement();
						
					}

					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Returns the "qualifier" part of the DefaultMonikerUriAttributeValue instances owned by the specified element.
		/// This information is used by the ModelStore to resolve unresolved monikers. The "qualifier" is the client
		/// portion of the moniker URI.
		/// </summary>
		/// <param name="directory">Directory for serializers.</param>
		/// <param name="element">Element for which a moniker qualifier is being generated.</param>
		/// <returns>Returns the qualifier for the element.</returns>
		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			return this.DefaultGetMonikerQualifier(directory, element);
		}

		#endregion

	}
}
