namespace LannoTo.ORDesigner
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Xml;
	using System.Xml.Schema;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using LannoTo.CodeGenerator;
	
	/// <summary>
	/// Serializer base for domain class DataClass.
	/// </summary>
	internal abstract class DataClassSerializerBase : NamedElementSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor, domain class Id

		/// <summary>
		/// Constructor.
		/// </summary>
		protected DataClassSerializerBase()
		{
			CustomConstructor();
		}

		/// <summary>
		/// Default constructor logic.
		/// </summary>
		private void DefaultConstructor()
		{
		}

		#endregion

		#region Standard XML tag and Moniker XM tag

		/// <summary>
		/// Xml tag
		/// </summary>
		public override string XmlTagName
		{
			get { return CustomXmlTagName; }
		}
		/// <summary>
		/// Default Xml tag
		/// </summary>
		private string DefaultXmlTagName
		{
			[DebuggerStepThrough]
			get { return "Type"; }
		}

		/// <summary>
		/// Moniker Xml tag.
		/// </summary>
		public override string MonikerTagName
		{
			get { return CustomMonikerTagName; }
		}
		/// <summary>
		/// Default Moniker Xml tag.
		/// </summary>
		private string DefaultMonikerTagName
		{
			[DebuggerStepThrough]
			get { return "DataClassMoniker"; }
		}


		/// <summary>
		/// Moniker Attribute Name.
		/// </summary>
		public override string MonikerAttributeName
		{
			get { return CustomMonikerAttributeName; }
		}
		/// <summary>
		/// Default Moniker Attribute Name.
		/// </summary>
		private string DefaultMonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Name"; }
		}

		#endregion

		#region Read, ReadPropertiesFromAttributes, ReadElements, CreateInstance

		/// <summary>
		/// Populates a domain model element with data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			CustomRead(serializationContext, element, reader);
		}
		/// <summary>
		/// Default Populates a domain model element with data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
	
					// Each pass hands the children to ReadElements. Whatever it leaves unread is
					// reported as unexpected and skipped, which keeps the loop moving through
					// every element and stops it from spinning forever.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}		
			// Called on every path, including failure, so the reader always ends up past this
			// element's end tag before the caller resumes.
			SerializationUtilities.Skip(reader);
		}


		/// <summary>
		/// Reads properties from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			this.CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		/// <summary>
		/// Default Reads properties from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		private void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The cast assumes the caller passes a DataClass; any other element type throws
			// InvalidCastException here.
			DataClass targetElement = (DataClass) element;
			string s;
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("Source");
				if (s != null)
				{
					string tempValue;
					// An attribute that is present but won't convert is reported and skipped, not
					// thrown, so one bad value leaves the property at its current value and the
					// rest still load.
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.Source = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Source", typeof(string), s);
					}
				}
			}
            if (!serializationContext.Result.Failed)
            {
                s = reader.GetAttribute("Member");
                if (s != null)
                {
                    string tempValue;
                    if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
                    {
                        targetElement.MemberName = tempValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Member", typeof(string), s);
                    }
                }
            }

			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("IsEntityClass");
				if (s != null)
				{
					bool tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.IsEntityClass = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "IsEntityClass", typeof(bool), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("inheritanceModifier");
				if (s != null)
				{
					ClassModifier tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.InheritanceModifier = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "inheritanceModifier", typeof(ClassModifier), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("AccessModifier");
				if (s != null)
				{
					AccessModifier tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.AccessModifier = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "AccessModifier", typeof(AccessModifier), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("discriminatorColumn");
				if (s != null)
				{
					string tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.DiscriminatorColumn = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "discriminatorColumn", typeof(string), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("InheritanceCode");
				if (s != null)
				{
					string tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.DiscriminatorValue = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "InheritanceCode", typeof(string), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("IsInheritanceDefault");
				if (s != null)
				{
					bool tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.IsInheritanceDefault = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "IsInheritanceDefault", typeof(bool), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("ShowPropertiesCompartment");
				if (s != null)
				{
					bool tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.ShowPropertiesCompartment = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "ShowPropertiesCompartment", typeof(bool), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("Lazy");
				if (s != null)
				{
					LannoTo.CodeGenerator.NHibernate.Lazy tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.Lazy = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Lazy", typeof(LannoTo.CodeGenerator.NHibernate.Lazy), s);
					}
				}
			}
		}


		/// <summary>
		/// Reads contained instances from the XmlReader, and adds as needed.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			this.CustomReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Default Reads contained instances from the XmlReader, and adds as needed.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		private void DefaultReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
            DataClass targetElement = (DataClass)element;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
                ReadChildElements(serializationContext, targetElement, reader);
			}
		}

		/// <summary>
		/// This method reads child elements for the given type
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
        private static void ReadChildElements(SerializationContext serializationContext, DataClass element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				switch(reader.LocalName)
				{
					// An empty collection element has no end tag to skip past, so a single Skip
					// consumes it. A non-empty one is entered, read, and then closed with a Skip.
					case "associationProperties":
						// A DataClass is the rolePlayer of one or more DataClassHasAssociationProperties instances
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader); // A possibility for customization since we want to empty the children array
							break; //switch
						}
						SerializationUtilities.SkipToFirstChild(reader); // skip Elements of Type = DataClassHasAssociationProperties
						ReadDataClassHasAssociationPropertiesInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader); // Skip element end for Elements of Type = DataClassHasAssociationProperties
						break; //switch
					case "dataContextProperties":
						// A DataClass is relatedto one or more DataContextProperty using DataClassReferencesDataContextProperties
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader); // A possibility for customization since we want to empty the children array
							break; //switch
						}
						SerializationUtilities.SkipToFirstChild(reader); // skip Elements of Type = DataClassReferencesDataContextProperties
						ReadDataClassReferencesDataContextPropertiesInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader); // Skip element end for Elements of Type = DataClassReferencesDataContextProperties
						break; //switch
					// The fallbacks are tried in a fixed order: contained MemberProperty, derived
					// DataClassHasProperties link, Association as parent, Inheritance,
					// RelatedMethod moniker, derived ClassHasRelatedMethods link. The first match
					// consumes the element.
					default:
						// Check for containment
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
                        MemberProperty targetInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as MemberProperty;
						if (null != targetInstance)
						{
                            element.MemberProperty.Add(targetInstance);
							DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(targetInstance.GetDomainClass().Id);
							classSerializer.Read(serializationContext, targetInstance, reader);
							break; //switch
						}
						// Check for contained relationships
                        DomainRelationshipXmlSerializer ndataclasshasmemberproperty = serializationContext.Directory.GetSerializer(DataClassHasProperties.DomainClassId) as DomainRelationshipXmlSerializer;
						DataClassHasProperties targetRelationInstance = ndataclasshasmemberproperty.TryCreateDerivedInstance(serializationContext, reader, element.Partition) as DataClassHasProperties;
						if (null != targetRelationInstance)
						{
							DomainRoleInfo.SetRolePlayer(targetRelationInstance, DataClassHasProperties.DataClassDomainRoleId, element);
							DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(targetRelationInstance.GetDomainClass().Id);
							classSerializer.Read(serializationContext, targetRelationInstance, reader);
							break; //switch
						}
						// Check for parent/child Association instances
						DomainClassXmlSerializer assoSerializer = serializationContext.Directory.GetSerializer(Association.DomainClassId);
                        Association assoInstance = assoSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Association;
						if (null != assoInstance)
						{
							DomainRoleInfo.SetRolePlayer(assoInstance, Association.ParentDomainRoleId, element);
							DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(assoInstance.GetDomainClass().Id);
							classSerializer.Read(serializationContext, assoInstance, reader);
							break; //switch
						}
                        // An Inheritance child is read only while this class has no base link yet,
                        // so a class gets at most one base through this path.
                        if (Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<Inheritance>(element, Inheritance.DerivedClassesDomainRoleId).Count == 0)
						{
                            DomainClassXmlSerializer inheritanceSerializer = serializationContext.Directory.GetSerializer(Inheritance.DomainClassId);
							Inheritance inheritance = inheritanceSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Inheritance;
							if (null != inheritance)
							{
								DomainRoleInfo.SetRolePlayer(inheritance, Inheritance.DerivedClassesDomainRoleId, element);
								DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(inheritance.GetDomainClass().Id);
								classSerializer.Read(serializationContext, inheritance, reader);
								break; //switch
							}
						}
						// Check for non-containment relationships
                        DomainClassXmlSerializer methodSerializer = serializationContext.Directory.GetSerializer(RelatedMethod.DomainClassId);
						// A related method reference arrives as a moniker and is resolved later;
						// the link is made now against the unresolved moniker, and its element is
						// skipped because it holds nothing more to read.
						Moniker monikerTarget = methodSerializer.TryCreateMonikerInstance(serializationContext, reader, element, ClassHasRelatedMethods.DomainClassId, element.Partition);
						if (monikerTarget != null)
						{
							new ClassHasRelatedMethods(
								element.Partition,
								new RoleAssignment(ClassHasRelatedMethods.DataClassDomainRoleId, element),
								new RoleAssignment(ClassHasRelatedMethods.RelatedMethodDomainRoleId, monikerTarget)
								);
                            SerializationUtilities.Skip(reader);
							break; //switch
						}
						// Check for non-containment derived relationships
                        DomainRelationshipXmlSerializer classHasrelatedmethodsSerializer = serializationContext.Directory.GetSerializer(ClassHasRelatedMethods.DomainClassId) as DomainRelationshipXmlSerializer;
						ClassHasRelatedMethods targetMonikerRelationInstance = classHasrelatedmethodsSerializer.TryCreateDerivedInstance(serializationContext, reader, element.Partition) as ClassHasRelatedMethods;
						if (null != targetMonikerRelationInstance)
						{
							DomainRoleInfo.SetRolePlayer(targetMonikerRelationInstance, ClassHasRelatedMethods.DataClassDomainRoleId, element);
							DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(targetMonikerRelationInstance.GetDomainClass().Id);
							classSerializer.Read(serializationContext, targetMonikerRelationInstance, reader);
							break; //switch
						}
						// Let the base classes pick it up
						return;
				}
			}
		}
		
		/// <summary>
		/// This method reads child elements for DataClassHasAssociationProperties relationship
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
        private static void ReadDataClassHasAssociationPropertiesInstances(SerializationContext serializationContext, DataClass element, XmlReader reader)
		{
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
	            DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(AssociationProperty.DomainClassId);
	            Moniker targetObject = targetSerializer.TryCreateMonikerInstance(serializationContext,
                    reader,
                    element,
                    DataClassHasAssociationProperties.DomainClassId,
                    element.Partition);
				if (null != targetObject)
                {
	                new DataClassHasAssociationProperties(
	                    element.Partition,
	                    new RoleAssignment(DataClassHasAssociationProperties.DataClassDomainRoleId, element),
	                    new RoleAssignment(DataClassHasAssociationProperties.AssociationPropertyDomainRoleId, targetObject)
	                    );
                    SerializationUtilities.Skip(reader);
					continue;
	            }
                Type contextDomainClass = typeof(DataClassHasAssociationProperties);
                DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(DataClassHasAssociationProperties.DomainClassId) as DomainRelationshipXmlSerializer;
                DataClassHasAssociationProperties relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataClassHasAssociationProperties;
                if (null != relInstance)
                {
                    // A plain link in full form is still accepted but flagged, since the writer
                    // emits this relationship in short moniker form. Derived link types are
                    // accepted without the warning.
                    if (relInstance.GetType() == contextDomainClass)
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(DataClassHasAssociationProperties));
                    }
                    DomainRoleInfo.SetRolePlayer(relInstance, DataClassHasAssociationProperties.DataClassDomainRoleId, element);
                    DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
                    classSerializer.Read(serializationContext, relInstance, reader);
                }
                else
                {
                    // An element that is neither a moniker nor a relationship is skipped silently,
                    // which keeps the loop moving.
                    SerializationUtilities.Skip(reader);
                }
			}
		}
		
		/// <summary>
		/// This method reads child elements for DataClassReferencesDataContextProperties relationship
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
        private static void ReadDataClassReferencesDataContextPropertiesInstances(SerializationContext serializationContext, DataClass element, XmlReader reader)
		{
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
	            DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(DataContextProperty.DomainClassId);
	            Moniker targetObject = targetSerializer.TryCreateMonikerInstance(serializationContext,
                    reader,
                    element,
                    DataClassReferencesDataContextProperties.DomainClassId,
                    element.Partition);
				if (null != targetObject)
                {
	                new DataClassReferencesDataContextProperties(
	                    element.Partition,
	                    new RoleAssignment(DataClassReferencesDataContextProperties.DataClassDomainRoleId, element),
	                    new RoleAssignment(DataClassReferencesDataContextProperties.DataContextPropertyDomainRoleId, targetObject)
	                    );
                    SerializationUtilities.Skip(reader);
					continue;
	            }
                Type contextDomainClass = typeof(DataClassReferencesDataContextProperties);
                DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(DataClassReferencesDataContextProperties.DomainClassId) as DomainRelationshipXmlSerializer;
                DataClassReferencesDataContextProperties relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataClassReferencesDataContextProperties;
                if (null != relInstance)
                {
                    if (relInstance.GetType() == contextDomainClass)
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(DataClassReferencesDataContextProperties));
                    }
                    DomainRoleInfo.SetRolePlayer(relInstance, DataClassReferencesDataContextProperties.DataClassDomainRoleId, element);
                    DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
                    classSerializer.Read(serializationContext, relInstance, reader);
                }
                else
                {
                    SerializationUtilities.Skip(reader);
                }
			}
		}

		/// <summary>
		/// Creates a model element instance from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		/// <param name="partition">The Partition in which the new element should be created.</param>
		/// <returns>New instance, or null if the XML is incorrect and the context contains the error.
		/// Does not fire Loaded event, since the properties are not populated yet.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}
		/// <summary>
		/// Creates a model element instance from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		/// <param name="partition">The Partition in which the new element should be created.</param>
		/// <returns>New instance, or null if the XML is incorrect and the context contains the error.
		/// Does not fire Loaded event, since the properties are not populated yet.</returns>
		private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			ModelElement rootElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string id = reader.LocalName;
				// An exact tag match creates a DataClass. Otherwise the tag is looked up among
				// concrete descendants of DataClassBase, and an unknown tag returns null with
				// nothing consumed.
				if (XmlTagName.CompareTo(id) == 0)
				{
					rootElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built on first use and cached on this serializer
					// instance for later reads.
					if (null == derivedClasses)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClasses.TryGetValue(id, out derivedClassInfo))
					{
						if (null != derivedClassInfo)
						{
							DataClassSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DataClassSerializerBase;
							rootElement = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return rootElement;
		}
		/// <summary>
		/// Creates an instance from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		/// <param name="partition">The Partition in which the new element should be created.</param>
		/// <returns>New instance, or null if the XML is incorrect and the context contains the error.
		/// Does not fire Loaded event, since the properties are not populated yet.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return CustomCreateInstance(serializationContext, reader, partition);
		}
		/// <summary>
		/// Default Creates an instance from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		/// <param name="partition">The Partition in which the new element should be created.</param>
		/// <returns>New instance, or null if the XML is incorrect and the context contains the error.
		/// Does not fire Loaded event, since the properties are not populated yet.</returns>
		private ModelElement DefaultCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new DataClass(partition);
		}
		
		/// <summary>
		/// Read a short form XML element based on the tag
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory for the current model</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tags are compared with the current culture, so lookups can behave differently from
			// the ordinal CompareTo path for the class's own tag. Duplicate tags among descendants
			// make Add throw.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseDomainClass = domainDataDirectory.GetDomainClass(DataClassBase.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> descendants = baseDomainClass.AllDescendants;
			if (null != descendants)
			{
				foreach (DomainClassInfo childInfo in descendants)
				{
					Type t = childInfo.ImplementationClass;
					// Abstract classes can't be instantiated, so they are left out of the creation
					// table; the moniker table includes them because it never creates elements.
					if (t.IsAbstract == false)
					{
						DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childInfo.Id);
					
						if (null != childSerializer)
						{
							string tag = childSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tag))
							{
								derivedClasses.Add(tag, childInfo);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reads a Moniker from the XmlReader.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">An Xml reader.</param>
		/// <param name="sourceRolePlayer">Role player for Role that does not understand Moniker serialization.</param>
		/// <param name="relDomainClassId">Containing relationship domain class</param>
		/// <param name="partition">Parent partition.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		/// <summary>
		/// Default Reads a Moniker from the XmlReader.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">An Xml reader.</param>
		/// <param name="sourceRolePlayer">Role player for Role that does not understand Moniker serialization.</param>
		/// <param name="relDomainClassId">Containing relationship domain class</param>
		/// <param name="partition">Parent partition.</param>
		private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string id = reader.LocalName;
				if(MonikerTagName.CompareTo(id) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (null == derivedClassMonikers)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(id, out derivedClassInfo))
					{
						if (null != derivedClassInfo)
						{
							DataClassSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DataClassSerializerBase;
							moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// Creates an Moniker instance from XML.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">An Xml reader.</param>
		/// <param name="sourceRolePlayer">Role player for Role that does not understand Moniker serialization.</param>
		/// <param name="relDomainClassId">Containing relationship domain class</param>
		/// <param name="partition">Parent partition.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		/// <summary>
		/// Creates an Moniker instance from XML.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">An Xml reader.</param>
		/// <param name="sourceRolePlayer">Role player for Role that does not understand Moniker serialization.</param>
		/// <param name="relDomainClassId">Containing relationship domain class</param>
		/// <param name="partition">Parent partition.</param>
		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerSerialization = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));

			// A missing or empty Name attribute is reported and yields null, so the caller falls
			// through to its other element checks.
			if (String.IsNullOrEmpty(monikerSerialization))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, DataClassBase.DomainClassId, monikerSerialization, partition.Store);
			// Records the file location, line and column on the moniker so a later resolution
			// failure can point at the source position.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if (null != xmlLineInfo)
			{
				moniker.Line = xmlLineInfo.LineNumber;
				moniker.Column = xmlLineInfo.LinePosition;
			}
			return moniker;
		}
		/// <summary>
		/// Read a short form Moniker XML element based on the tag
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory for the current model</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseDomainClass = domainDataDirectory.GetDomainClass(DataClassBase.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> descendants = baseDomainClass.AllDescendants;
			if (null != descendants)
			{
				foreach (DomainClassInfo childInfo in descendants)
				{
					DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childInfo.Id);
					if (null != childSerializer)
					{
						string tag = childSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tag))
						{
							derivedClassMonikers.Add(tag, childInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a Moniker to the XmlWriter.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="element">Element.</param>
		/// <param name="writer">An Xml writer.</param>
		/// <param name="sourceRolePlayer">Containing element</param>
		/// <param name="relSerializer">Serializer for relationship on which role appears, for Moniker serialization.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}
		/// <summary>
		/// Default Writes a Moniker to the XmlWriter.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="element">Element.</param>
		/// <param name="writer">An Xml writer.</param>
		/// <param name="sourceRolePlayer">Containing element</param>
		/// <param name="relSerializer">Serializer for relationship on which role appears, for Moniker serialization.</param>
		private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == relSerializer)
			{
				throw new ArgumentNullException("relSerializer");
			}
			string monikerSerialization = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element as ModelElement);
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerSerialization);
			writer.WriteEndElement();
		}

		#endregion

		#region Write, WritePropertiesAsAttributes, WriteElements

		/// <summary>
		/// Serializes an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		/// <param name="rootElementSettings">Settings for the start element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}
		/// <summary>
		/// Default Serializes an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		/// <param name="rootElementSettings">Settings for the start element.</param>
		private void DefaultWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			// The namespace is applied only when settings supply one; nested elements are written
			// without it and inherit the default namespace.
			if (rootElementSettings == null || string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName);
			}
			else
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Writes the version as four parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes element properties as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}
		/// <summary>
		/// Default Writes element properties as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		private void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			DataClass targetElement = (DataClass)element;
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = targetElement.Source;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
				{
					writer.WriteAttributeString("Source", propertyValue);
				}
			}
            if (!serializationContext.Result.Failed)
            {
                string propertyValue = targetElement.MemberName;
                if (!serializationContext.Result.Failed && propertyValue != null)
                {
                    writer.WriteAttributeString("Member", propertyValue);
                }
            }
			if (!serializationContext.Result.Failed)
			{
				Boolean propertyValue = targetElement.IsEntityClass;
				string stringValue = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// Default values are left out unless the context asks for them: IsEntityClass
					// "true", InheritanceModifier "None", AccessModifier "Public" and Lazy "None".
					// The reader leaves a missing attribute at the element's current value.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringValue, "true") != 0)
					{
						writer.WriteAttributeString("IsEntityClass", stringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				ClassModifier propertyValue = targetElement.InheritanceModifier;
				string stringValue = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringValue, "None") != 0)
					{
						writer.WriteAttributeString("inheritanceModifier", stringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				AccessModifier propertyValue = targetElement.AccessModifier;
				string stringValue = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringValue, "Public") != 0)
					{
						writer.WriteAttributeString("AccessModifier", stringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = targetElement.DiscriminatorColumn;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
				{
					writer.WriteAttributeString("discriminatorColumn", propertyValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = targetElement.DiscriminatorValue;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
				{
					writer.WriteAttributeString("InheritanceCode", propertyValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				Boolean propertyValue = targetElement.IsInheritanceDefault;
				string stringValue = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// IsInheritanceDefault and ShowPropertiesCompartment are always written, even
					// when they hold their default values.
					writer.WriteAttributeString("IsInheritanceDefault", stringValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				Boolean propertyValue = targetElement.ShowPropertiesCompartment;
				string stringValue = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					writer.WriteAttributeString("ShowPropertiesCompartment", stringValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				LannoTo.CodeGenerator.NHibernate.Lazy propertyValue = targetElement.Lazy;
				string stringValue = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringValue, "None") != 0)
					{
						writer.WriteAttributeString("Lazy", stringValue);
					}
				}
			}
		}

		/// <summary>
		/// Serializes contained instances of this element as XML. 
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			this.CustomWriteElements(serializationContext, element, writer);
		}
		/// <summary>
		/// Default Serializes contained instances of this element as XML. 
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		private void DefaultWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			DataClass targetElement = (DataClass)element;
			if (!serializationContext.Result.Failed)
			{
                WriteChildElements(serializationContext, targetElement, writer);
			}
		}

		/// <summary>
		/// This method writes child elements of given type
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
        private static void WriteChildElements(SerializationContext serializationContext, DataClass element, XmlWriter writer)
		{
            ReadOnlyCollection<DataClassHasProperties> MemberPropertyRelInstances = DataClassHasProperties.GetLinksToMemberProperty(element);
			if (!serializationContext.Result.Failed && MemberPropertyRelInstances.Count > 0)
			{
				Type contextDomainClass = typeof(DataClassHasProperties);
				foreach (DataClassHasProperties relInstance in MemberPropertyRelInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Subclassed links are written in full through their own serializer, while
					// plain links write only the target element.
					if (relInstance.GetType() != contextDomainClass)
					{
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						classSerializer.Write(serializationContext, relInstance, writer);
					}
					else
					{
						ModelElement target = relInstance.MemberProperty;
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
						classSerializer.Write(serializationContext, target, writer);
					}
				}
			}

			ReadOnlyCollection<Association> ChildrenInstances = Association.GetLinksToChildren(element);
			if (!serializationContext.Result.Failed && ChildrenInstances.Count > 0)
			{
				foreach (Association relInstance in ChildrenInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
					classSerializer.Write(serializationContext, relInstance, writer);
				}
			}

			Inheritance BaseClassInstance = Inheritance.GetLinkToBaseClass(element);
			if (!serializationContext.Result.Failed && BaseClassInstance != null)
			{
				DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(BaseClassInstance.GetDomainClass().Id);
				classSerializer.Write(serializationContext, BaseClassInstance, writer);
			}

			ReadOnlyCollection<ClassHasRelatedMethods> RelatedMethodRelInstances = ClassHasRelatedMethods.GetLinksToRelatedMethod(element);
			if (!serializationContext.Result.Failed && RelatedMethodRelInstances.Count > 0)
			{
				DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(ClassHasRelatedMethods.DomainClassId) as DomainRelationshipXmlSerializer;
				Type contextDomainClass = typeof(ClassHasRelatedMethods);
				foreach (ClassHasRelatedMethods relInstance in RelatedMethodRelInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					if (relInstance.GetType() != contextDomainClass)
					{
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						classSerializer.Write(serializationContext, relInstance, writer);
					}
					else
					{
						ModelElement target = relInstance.RelatedMethod;
						DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
						targetSerializer.WriteMoniker(serializationContext, target, writer, element, relSerializer);
					}
				}
			}

			ReadOnlyCollection<DataClassHasAssociationProperties> AssociationPropertyRelInstances = DataClassHasAssociationProperties.GetLinksToAssociationProperties(element);
			if (!serializationContext.Result.Failed && AssociationPropertyRelInstances.Count > 0)
			{
				DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(DataClassHasAssociationProperties.DomainClassId) as DomainRelationshipXmlSerializer;
				// These wrapper tags must match the case names in ReadChildElements, or the
				// contents are not recognized on load.
				writer.WriteStartElement("associationProperties");
				Type contextDomainClass = typeof(DataClassHasAssociationProperties);
				foreach (DataClassHasAssociationProperties relInstance in AssociationPropertyRelInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					if (relInstance.GetType() != contextDomainClass)
					{
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						classSerializer.Write(serializationContext, relInstance, writer);
					}
					else
					{
						ModelElement target = relInstance.AssociationProperty;
						DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
						targetSerializer.WriteMoniker(serializationContext, target, writer, element, relSerializer);
					}
				}
				writer.WriteEndElement();
			}

			ReadOnlyCollection<DataClassReferencesDataContextProperties> DataContextPropertyRelInstances = DataClassReferencesDataContextProperties.GetLinksToDataContextProperties(element);
			if (!serializationContext.Result.Failed && DataContextPropertyRelInstances.Count > 0)
			{
				DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(DataClassReferencesDataContextProperties.DomainClassId) as DomainRelationshipXmlSerializer;
				writer.WriteStartElement("dataContextProperties");
				Type contextDomainClass = typeof(DataClassReferencesDataContextProperties);
				foreach (DataClassReferencesDataContextProperties relInstance in DataContextPropertyRelInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					if (relInstance.GetType() != contextDomainClass)
					{
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						classSerializer.Write(serializationContext, relInstance, writer);
					}
					else
					{
						ModelElement target = relInstance.DataContextProperty;
						DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
						targetSerializer.WriteMoniker(serializationContext, target, writer, element, relSerializer);
					}
				}
				writer.WriteEndElement();
			}
		}
		
		#endregion

		#region CalculateQualifiedName, GetMonikerQualifier

		/// <summary>
		/// Calculates a qualified name for this Element.
		/// </summary>
		/// <param name="directory">Serializer directory, for obtaining other serializers by DomainClass id.</param>
		/// <param name="element">An element.</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return CustomCalculateQualifiedName(directory, element);
		}
		/// <summary>
		/// Default Calculates a qualified name for this Element.
		/// </summary>
		/// <param name="directory">Serializer directory, for obtaining other serializers by DomainClass id.</param>
		/// <param name="element">An element.</param>
		private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			DataClass targetElement = (DataClass) element;
			string elementName = targetElement.Name;
			string rolePlayerQualifier = null;
			{
				ModelElement rolePlayer = targetElement.DataContext;
				if (null != rolePlayer)
				{
					DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
					rolePlayerQualifier = rolePlayerSerializer.CalculateQualifiedName(directory, rolePlayer);
				}
			}
			// With no DataContext the name is rooted, for example "/Customer". Under a qualifier
			// "Db" that is not fully qualified, the result is "/Db/Customer".
			if (string.IsNullOrEmpty(rolePlayerQualifier))
			{
				return string.Format((IFormatProvider)CultureInfo.CurrentCulture, "/{0}", elementName);
			}
			if (SimpleMonikerResolver.IsFullyQualified(rolePlayerQualifier))
			{
				return string.Format((IFormatProvider)CultureInfo.CurrentCulture, "{0}/{1}", rolePlayerQualifier, elementName);
			}
			return string.Format((IFormatProvider)CultureInfo.CurrentCulture, "/{0}/{1}", rolePlayerQualifier, elementName);
		}

		/// <summary>
		/// Gets a Moniker Qualifier for this element.
		/// </summary>
		/// <param name="directory">Serializer directory, for obtaining other serializers by DomainClass id.</param>
		/// <param name="element">An element.</param>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return CustomGetMonikerQualifier(directory, element);
		}
		/// <summary>
		/// Default Gets a Moniker Qualifier for this element.
		/// </summary>
		/// <param name="directory">Serializer directory, for obtaining other serializers by DomainClass id.</param>
		/// <param name="element">An element.</param>
		private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			DataClass targetElement = (DataClass) element;
			{
				ModelElement rolePlayer = targetElement.DataContext;
				if (null != rolePlayer)
				{
					DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
					return rolePlayerSerializer.GetMonikerQualifier(directory, rolePlayer);
				}
			}
			// With no DataContext there is no qualifier, and an empty string is returned rather
			// than null.
			return string.Empty;
		}
		#endregion
		// Constructor and custom code
		#region Custom tag names and constructor
		/// <summary>
		/// Custom Xml tag.
		/// </summary>
		private string CustomXmlTagName
		{
			get { return DefaultXmlTagName; }
		}

		/// <summary>
		/// Custom Moniker Attribute Name.
		/// </summary>
		private string CustomMonikerAttributeName
		{
			get { return DefaultMonikerAttributeName; }
		}

		/// <summary>
		/// Custom Moniker Xml tag.
		/// </summary>
		private string CustomMonikerTagName
		{
			get { return DefaultMonikerTagName; }
		}

		/// <summary>
		/// Custom constructor logic.
		/// </summary>
		private void CustomConstructor()
		{
			DefaultConstructor();
		}
		#endregion

		#region Custom Read methods
		/// <summary>
		/// Custom Reads properties from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			DataClass targetElement = (DataClass)element;
			string s;
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("Name");
				// The Name attribute is copied into Source, not Name, and only when it differs
				// from the Name the base reader already set; a matching Name leaves Source
				// untouched.
				if (s != null && s != targetElement.Name)
				{
					string tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.Source = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Name", typeof(string), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("IsEntityClass");
				if (s != null)
				{
					bool tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.IsEntityClass = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "IsEntityClass", typeof(bool), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// The custom format stores the inheritance modifier under "Modifier", while the
				// default reader uses "inheritanceModifier"; both fill InheritanceModifier, so a
				// writer change must keep this tag in step.
				s = reader.GetAttribute("Modifier");
				if (s != null)
				{
					LannoTo.CodeGenerator.ClassModifier tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.InheritanceModifier = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Modifier", typeof(InheritanceModifier), s);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				s = reader.GetAttribute("AccessModifier");
				if (s != null)
				{
					AccessModifier tempValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(s), out tempValue))
					{
						targetElement.AccessModifier = tempValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "AccessModifier", typeof(System.CodeDom.MemberAttributes), s);
					}
				}
			}
			// From here on, values are read without checking Result.Failed and without the
			// IgnoredPropertyValue reporting used above. A bad value is either applied directly or
			// throws from Convert or Enum.Parse.
			string InheritanceCode = reader.GetAttribute("InheritanceCode");
			if (!string.IsNullOrEmpty(InheritanceCode))
			{
				targetElement.DiscriminatorValue = InheritanceCode;
			}

            // IsInheritanceDefault can only be switched on here, never off. A "false" value leaves
            // whatever the element already held.
            InheritanceCode = reader.GetAttribute("IsInheritanceDefault");
            if (InheritanceCode != null)
            {
                if (Convert.ToBoolean(InheritanceCode))
                {
                    targetElement.IsInheritanceDefault = true;
                }
            }
            InheritanceCode = reader.GetAttribute("Lazy");
			if (!string.IsNullOrEmpty(InheritanceCode))
			{
				// Enum.Parse is case-insensitive here, which matches the lower-case text that
				// CustomWritePropertiesAsAttributes writes for Lazy. An unknown name throws
				// instead of being reported.
				targetElement.Lazy = (LannoTo.CodeGenerator.NHibernate.Lazy)Enum.Parse(typeof(LannoTo.CodeGenerator.NHibernate.Lazy), InheritanceCode, true);
			}
		}

		/// <summary>
		/// Custom Populates a domain model element with data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			DefaultRead(serializationContext, element, reader);
		}

		/// <summary>
		/// Custom Reads contained instances from the XmlReader, and adds as needed.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		private void CustomReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
            DataClass targetElement = (DataClass)element;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				CustomReadChildElements(serializationContext, targetElement, reader);
			}
		}

        /// <summary>
		/// This method reads child elements for the given type
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
        private void CustomReadChildElements(SerializationContext serializationContext, DataClass element, XmlReader reader)
		{
			// Reads the designer's own layout, keyed by qualified element name: Column,
			// DataContextProperty, nested Type for derived classes, and Association for both sides
			// of a link. Any other element is skipped, so unknown content is dropped on load
			// rather than reported.
			DataClass parentElement = element;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.Name;
				switch (name)
				{
					// Every Column element becomes a MemberProperty owned by this class, added
					// before its attributes are read so the property already sits in the partition
					// under its owner while Read populates it.
					case "Column":
						{
							DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
                            MemberProperty targetInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as MemberProperty;
                            parentElement.MemberProperty.Add(targetInstance);
							serializer.Read(serializationContext, targetInstance, reader);
							break; // switch
						}
					// Each DataContextProperty element creates a new property and links it to this
					// class through the DataContextProperties collection, mirroring how
					// CustomWriteElements writes them back as full elements rather than monikers.
					case "DataContextProperty":
						{
							// A DataClass is relatedto one or more DataContextProperty using DataClassReferencesDataContextProperties
							DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(DataContextProperty.DomainClassId);
                            DataContextProperty targetInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataContextProperty;
                            parentElement.DataContextProperties.Add(targetInstance);
							serializer.Read(serializationContext, targetInstance, reader);
							break; // switch
						}

					// A nested Type element is a class derived from this one. It takes the
					// parent's DataContext before Read runs, and the Inheritance link is created
					// only after Read returns, so the derived class is fully populated before it
					// joins the hierarchy.
					case "Type":
						{
							// A fresh DataClassSerializer is made here instead of taking one from
							// the directory, so its derived-class lookup tables start empty for
							// each nested Type.
							DomainClassXmlSerializer serializer = new DataClassSerializer();
                            DataClass targetInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataClass;
							targetInstance.DataContext = parentElement.DataContext;
							serializer.Read(serializationContext, targetInstance, reader);
							new Inheritance(targetInstance, parentElement);
							break; // switch
						}

					// An Association with IsForeignKey true is the foreign key side: this class
					// plays the child role. Any other Association element is read as a collection
					// property on the parent side, matched to an existing Association by name.
					case "Association":
						if (reader.GetAttribute("IsForeignKey") != null 
                            && Convert.ToBoolean(reader.GetAttribute("IsForeignKey")))
                        {
                            DomainClassXmlSerializer serializer = new AssociationSerializer();
                            Association targetInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as Association;
                            DomainRoleInfo.SetRolePlayer(targetInstance, Association.ChildDomainRoleId, element);   
                            serializationContext.Directory.GetSerializer(targetInstance.GetDomainClass().Id);
                            serializer.Read(serializationContext, targetInstance, reader);
                           // Pairs the new association with the first AssociationProperty in the
                           // whole store whose AssociationName equals the association's name and
                           // that has no forward association yet. The search spans every class in
                           // the store, not just this one, so two associations with the same name
                           // would link to whichever property is found first.
                           var propertyList=element.Store.ElementDirectory.FindElements(AssociationProperty.DomainClassId);
                            for (int i=0;i<propertyList.Count;i++)
                            {
                                var property = propertyList[i] as AssociationProperty;
                                // Only a property with no ForwardAssociation is taken, so a
                                // property already claimed as the forward side is never reused as
                                // the reverse side here.
                                if (property.AssociationName == targetInstance.Name && property.ForwardAssociation==null)
                                {
                                    targetInstance.ChildCollectionProperty = property;
                                    property.ReverseAssociation = targetInstance;
                                    targetInstance.BiDirectional = true;
                                    break;
                                }
                            }
                            break; // switch
                        }else
                        {
                            // Reverse side of an association: the pairing is made from the Name
                            // attribute before Read runs, against whichever Association with that
                            // name has already been loaded. If the foreign key side appears later
                            // in the file, no link is made here.
                            DomainClassXmlSerializer serializer = new AssociationPropertySerializer();
                            AssociationProperty targetInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as AssociationProperty;
                            Association targetReferenceInstance = null;
                            // Takes the first association in the store whose Name equals the raw
                            // Name attribute; the attribute is not unescaped, so the comparison
                            // uses the text exactly as it appears in the XML.
                            foreach (Association Association in element.Store.ElementDirectory.AllElements.OfType<Association>())
                            {
                                if (Association.Name == reader.GetAttribute("Name"))
                                {
                                    targetReferenceInstance = Association;
                                    break;
                                }
                            }
                            if (targetReferenceInstance != null)
                            {
                                targetReferenceInstance.ChildCollectionProperty = targetInstance;
                                targetInstance.ReverseAssociation = targetReferenceInstance;
                                targetReferenceInstance.BiDirectional = true;
                            }

                            serializer.Read(serializationContext, targetInstance, reader);
                                
						    break; // switch
                        }

					default:
						// Do not recognize this element. Skip over it and go to next.
						SerializationUtilities.Skip(reader);
						break; // switch
				}
			}
		}
		#endregion

		#region Custom Write methods
		/// <summary>
		/// Custom Serializes an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		/// <param name="rootElementSettings">Settings for the start element.</param>
		private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			DefaultWrite(serializationContext, element, writer, rootElementSettings);
		}
		/// <summary>
		/// Custom Writes element properties as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Writes only non-default values: Name when it is non-empty, InheritanceCode when
			// non-empty, IsInheritanceDefault only when true, IsEntityClass only when false, and the three enums only when not
			// None. The base class's attributes are not written here, so this attribute set is the
			// whole custom format.
			DataClass targetDataClass = element as DataClass;
			if (!string.IsNullOrEmpty(targetDataClass.Name))
			{
				writer.WriteAttributeString("Name", targetDataClass.Name);
			}
			if(!string.IsNullOrEmpty(targetDataClass.DiscriminatorValue))
			{
				writer.WriteAttributeString("InheritanceCode", targetDataClass.DiscriminatorValue);
			}
            
            if (targetDataClass.IsInheritanceDefault == true)
            {
                writer.WriteAttributeString("IsInheritanceDefault", "true");
            }

            if (targetDataClass.IsEntityClass == false)
            {
                writer.WriteAttributeString("IsEntityClass", "false");
            }

			if (targetDataClass.AccessModifier != LannoTo.CodeGenerator.AccessModifier.None)
			{
                writer.WriteAttributeString("AccessModifier", targetDataClass.AccessModifier.ToString());
			}
			if (targetDataClass.InheritanceModifier != LannoTo.CodeGenerator.ClassModifier.None)
			{
				writer.WriteAttributeString("Modifier", targetDataClass.InheritanceModifier.ToString());
			}
			if (targetDataClass.Lazy != LannoTo.CodeGenerator.NHibernate.Lazy.None)
			{
				// Lazy is written in lower case; the case-insensitive Enum.Parse in
				// CustomReadPropertiesFromAttributes reads it back.
				writer.WriteAttributeString("Lazy", targetDataClass.Lazy.ToString().ToLower());
			}
		}

		/// <summary>
		/// Custom Serializes contained instances of this element as XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		private void CustomWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
            DataClass parentElement = element as DataClass;
			base.WriteElements(serializationContext, element, writer);

            ReadOnlyCollection<DataClassHasProperties> MemberPropertyRelInstances = DataClassHasProperties.GetLinksToMemberProperty(parentElement);
			if (!serializationContext.Result.Failed && MemberPropertyRelInstances.Count > 0)
			{
				Type contextDomainClass = typeof(DataClassHasProperties);
				foreach (DataClassHasProperties relInstance in MemberPropertyRelInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					if (relInstance.GetType() != contextDomainClass)
					{
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						classSerializer.Write(serializationContext, relInstance, writer);
					}
					else
					{
						ModelElement target = relInstance.MemberProperty;
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
						classSerializer.Write(serializationContext, target, writer);
					}
				}
			}

			int DataContextPropertyInstanceCount = parentElement.DataContextProperties.Count;
			if (!serializationContext.Result.Failed && DataContextPropertyInstanceCount > 0)
			{
				foreach (DataContextProperty elementInstance in parentElement.DataContextProperties)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(DataContextProperty.DomainClassId);
					classSerializer.Write(serializationContext, elementInstance, writer);
				}
			}

			// For each association where this class is the parent, writes the parent's reference
			// property through the AssociationProperty serializer, not the association link
			// itself.
			ReadOnlyCollection<Association> ParentInstances = Association.GetLinksToParent(parentElement);
			int ParentInstanceCount = ParentInstances.Count;
			int ownedElementsCount = ParentInstanceCount;
			if (!serializationContext.Result.Failed && ownedElementsCount > 0)
			{
				DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(AssociationProperty.DomainClassId);
				foreach (Association relInstance in ParentInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					classSerializer.Write(serializationContext, relInstance.ParentReferenceProperty, writer);
				}
			}
			ReadOnlyCollection<Association> ChildInstances = Association.GetLinksToChild(parentElement);
			int ChildInstanceCount = ChildInstances.Count;
			if (!serializationContext.Result.Failed && ChildInstanceCount > 0)
			{
				DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(AssociationProperty.DomainClassId);
				foreach (Association relInstance in ChildInstances)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
                    // The child-side collection property is written only for two-way associations
                    // that have one, because the reader pairs each written property back to an
                    // association by name.
                    if (relInstance.BiDirectional == true&&relInstance.ChildCollectionProperty!=null)
					    classSerializer.Write(serializationContext, relInstance.ChildCollectionProperty, writer);
				}
			}
			// Derived classes are written nested inside their base class, which matches the nested
			// "Type" case that CustomReadChildElements reads. This step does not check
			// Result.Failed, so derived classes are still written after a failure.
			LinkedElementCollection<DataClass> derivedInstances = Inheritance.GetDerivedClasses(parentElement);
			int derivedCount = derivedInstances.Count;
			if (derivedCount > 0)
			{
				foreach (DataClass derivedInstance in derivedInstances)
				{
					// The serializer is looked up by DataClassBase's id, not the derived
					// instance's own class, so every derived class is written with that one
					// serializer.
					DomainClassXmlSerializer DataClassInstanceSerializer = serializationContext.Directory.GetSerializer(DataClassBase.DomainClassId);
					DataClassInstanceSerializer.Write(serializationContext, derivedInstance, writer);
				}
			}
		}
		#endregion
		#region Custom creation methods
		/// <summary>
		/// Custom Creates a model element instance from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader used to deserialize the data.</param>
		/// <param name="partition">The Partition in which the new element should be created.</param>
		/// <returns>New instance, or null if the XML is incorrect and the context contains the error.
		/// Does not fire Loaded event, since the properties are not populated yet.</returns>
		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return DefaultTryCreateInstance(serializationContext, reader, partition);
		}

        /// <summary>
        /// Custom Creates an instance from XML.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">The XmlReader used to deserialize the data.</param>
        /// <param name="partition">The Partition in which the new element should be created.</param>
        /// <returns>New instance, or null if the XML is incorrect and the context contains the error.
        /// Does not fire Loaded event, since the properties are not populated yet.</returns>
        private ModelElement CustomCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return DefaultCreateInstance(serializationContext, reader, partition);
        }
		#endregion

		#region Custom moniker methods
		/// <summary>
		/// Reads a Moniker from the XmlReader.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">An Xml reader.</param>
		/// <param name="sourceRolePlayer">Role player for Role that does not understand Moniker serialization.</param>
		/// <param name="relDomainClassId">Containing relationship domain class</param>
		/// <param name="partition">Parent partition.</param>
		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		/// <summary>
		/// Custom Creates an Moniker instance from XML.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">An Xml reader.</param>
		/// <param name="sourceRolePlayer">Role player for Role that does not understand Moniker serialization.</param>
		/// <param name="relDomainClassId">Containing relationship domain class</param>
		/// <param name="partition">Parent partition.</param>
		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		/// <summary>
		/// Custom Writes a Moniker to the XmlWriter.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="element">Element.</param>
		/// <param name="writer">An Xml writer.</param>
		/// <param name="sourceRolePlayer">Containing element</param>
		/// <param name="relSerializer">Serializer for relationship on which role appears, for Moniker serialization.</param>
		private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}
		#endregion

		#region Qualified names and monikers
		/// <summary>
		/// Custom Calculates a qualified name for this Element.
		/// </summary>
		/// <param name="directory">Serializer directory, for obtaining other serializers by DomainClass id.</param>
		/// <param name="element">An element.</param>
		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return DefaultCalculateQualifiedName(directory, element);
		}

		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return DefaultGetMonikerQualifier(directory, element);
		}
		#endregion
	}
}
