using System;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
	partial class AssociationHasForwardPropertySerializer
	{
		#region Constructor
		private void CustomConstructor()
		{
			// Only forwards; the serializer needs no extra setup.
			DefaultConstructor();
		}
		#endregion
		#region Reading methods

		private string CustomXmlTagName
		{
			get
			{
				// Forwards the default tag unchanged; both reading and writing use this value.
				return DefaultXmlTagName;
			}
		}

		/// <summary>
		/// Primary XML deserialization method.
		/// </summary>
		/// <remarks>
		/// The reader is positioned at the start element. This method should
		/// set properties on the element that are specified in the XML. It should also
		/// call ReadElements to get any nested elements, ReadTargetAsMoniker to get
		/// the target of this relationship from a Moniker, or ReadTargetAsElement to read
		/// the entire child target directly.
		/// 
		/// The serializer should either leave the reader at the same depth as when the method
		/// was called (i.e read the end element also) or should use the Skip
		/// method to skip over the nested elements this instance's elements. This means that
		/// when using ReadTargetAsElement the method should NOT skip the ending
		/// tag but when reading children, the method should call Skip.
		/// 
		/// The Microsoft.VisualStudio.Modeling.SerializationResult passed into
		/// the method should be used to report errors and problems that happen during the load.
		/// All loading continues directly afterwards so any error detected here
		/// will be reported and the usual post deserialization event handlers
		/// are called.
		/// </remarks>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from the TryCreateInstance method. May not be null.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// These checks repeat those of DefaultRead because that method is not called from
			// here.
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

			// Attributes are read before anything moves the reader off the start element.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Unlike DefaultRead, an empty element is passed over without a dangling-link report.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Moves onto the first child, so the role-player reader sees the target moniker.
				SerializationUtilities.SkipToFirstChild(reader);
				ReadTargetRolePlayer(serializationContext, element, reader);
				// Each pass either reads children or skips one unexpected element, so the reader
				// always moves forward until an end tag or EOF.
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

			// Always runs, even after a failure, so the caller finds the reader past this element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the target linked to a relationship using the TargetAsMoniker style.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from the TryCreateInstance method. May not be null.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		private void CustomReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Unlike the default version, this reports no dangling link when no moniker is found.
			Moniker monikerInstance = null;
			// The AssociationProperty serializer recognises the moniker, since the target role
			// player is of that class.
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(global::LannoTo.ORDesigner.AssociationProperty.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				monikerInstance = targetSerializer.TryCreateMonikerInstance(serializationContext, reader, ((AssociationHasForwardProperty)element).Association, global::LannoTo.ORDesigner.AssociationHasForwardProperty.DomainClassId, element.Partition);
				if (monikerInstance != null)
				{
					// Stores only a moniker; the target element is bound when the store later
					// resolves monikers.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, global::LannoTo.ORDesigner.AssociationHasForwardProperty.AssociationPropertyDomainRoleId, monikerInstance);
					SerializationUtilities.Skip(reader);
					// Leaves after the first recognised moniker; later children go to the loop in
					// CustomRead.
					return;
				}

				ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				// Skipping guarantees progress; without it an unrecognised element would be tested
				// forever.
				SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Reads the properties of the element that are serialized as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from the TryCreateInstance method. May not be null.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			DefaultReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads the elements that are children of the current element.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from TryCreateNewInstance which should receive the results from reading</param>
		/// <param name="reader">The XmlReader to use to read the XML.</param>
		private void CustomReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The cast throws if the serializer registered for AssociationProperty is not an
			// AssociationPropertySerializer.
			AssociationPropertySerializer propertySerializer = (AssociationPropertySerializer)serializationContext.Directory.GetSerializer(global::LannoTo.ORDesigner.AssociationProperty.DomainClassId);
			// Only an association property element is read and made the forward property; any
			// other element is left to the caller, which reports it as unexpected.
			if (reader.LocalName == propertySerializer.XmlTagName)
			{
				AssociationProperty associationProperty = propertySerializer.TryCreateInstance(serializationContext, reader, element.Partition) as AssociationProperty;
				propertySerializer.Read(serializationContext, associationProperty, reader);
				((AssociationHasForwardProperty)element).AssociationProperty = associationProperty;
			}
		}

		#region Factory methods
		/// <summary>
		/// If the serializer can create instances of this element type, it tries to create the instance if it recognizes it.
		/// If it does not recognize the element, it should leave the reader unmodifed and
		/// return null. If it recognizes it and can create it, it may only then create it in
		/// the partition passed to the method and return the same partition. If it can't
		/// create it, it should report any errors encountered and emit null.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">XmlReader positioned at the start element of the element.</param>
		/// <param name="partition">Partition in which to create the new element instance.</param>
		/// <returns>A newly created ModelElement corresponding to the XML, or null if the element cannot be recognized.</returns>
		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The local name is compared with XmlTagName, the tag that writing uses.
			if (reader.LocalName == XmlTagName)
			{
				// Derived classes are never considered here, unlike DefaultTryCreateInstance.
				return CreateInstance(serializationContext, reader, partition);
			}
			// Null leaves the reader where it was, which callers read as "not this element".
			return null;
		}

		private ModelElement CustomCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Creates the link with placeholder role players; Read fills in the target.
			return DefaultCreateInstance(serializationContext, reader, partition);
		}
		#endregion
		#region Monikers and referencing

		/// <summary>
		/// Read a Moniker for this relationship type from the XmlReader, or
		/// if the current element is not a Moniker or if the Moniker is for a non-derived class
		/// of this relationship, return null. 
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		/// <param name="sourceRolePlayer">The source relationship player for the moniker. May not be null.</param>
		/// <param name="relDomainClassId">The expected Id of the relationship, or the derived relationship, that is being referenced.</param>
		/// <param name="partition">The partition in which to create any objects involved in reading the moniker.</param>
		/// <returns>The requested Moniker, or null if it is not recognized.</returns>
		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Forwards unchanged; since MonikerTagName is empty only derived-class monikers can be
			// produced.
			return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Creates a derived-class-specific Moniker instance for this element and populate it with associated properties from the XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">The XmlReader to use to create the Moniker. May not be null.</param>
		/// <param name="sourceRolePlayer">The source relationship player for the moniker. May not be null.</param>
		/// <param name="relDomainClassId">The expected Id of the relationship, or the derived relationship, that is being referenced.</param>
		/// <param name="partition">The partition in which to create any objects involved in reading the moniker.</param>
		/// <returns>Derived-class-specific Moniker instance for this element.</returns>
		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Forwards to a method that always throws NotSupportedException.
			return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		#endregion
		#endregion

		#region Writing

		/// <summary>
		/// Full-form Xml serialization for an element. The method writes the element tag and attributes itself (even if there are none), but it must not write
		/// the closing end tag. This allows the driving code to handle appropriate settings for an empty element tag. 
		/// The method needs to:
		/// - Write out the XML tag for the element (using writer.WriteStartElement.)
		/// - Write the properties for the element attributes
		/// - Call WriteElements to write nested elements
		/// - Will not skip the ending tag for this element when done. It will not finish the start tag when done.
		/// The rootElementSettings parameter is only not null if serialization is happening in the context of the root element. In this case
		/// the top-level method is responsible for things like writing the schema information, using these settings.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <param name="writer">XmlWriter object to use</param>
		/// <param name="rootElementSettings">If non-null, the method should ignore the element being passed in, and use the element and settings from these settings instead.</param>
		private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Forwards unchanged: the link is written as its tag plus the target moniker.
			DefaultWrite(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Writes the properties on the element that are declared to be serialized as XML attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The ModelElement being serialized.</param>
		/// <param name="writer">XmlWriter object to use to write the attributes.</param>
		private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Nothing to write: the link has no attribute properties.
			DefaultWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Writes the ModelElements that are children of the element. Any ModelElement property elements that are declared
		/// to be serialized using XML elements should write them here.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">ModelElement to get property values from.</param>
		/// <param name="writer">XmlWriter to use to write XML</param>
		private void CustomWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Nothing to write: the target moniker is the only child.
			DefaultWriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Determines the qualified name to use in a Moniker for an instance of this type. The SimpleMonikerResolver class
		/// includes a version of this method which is suitable for classes which do not need to describe their own names and
		/// defer this to their parent classes, but can be overridden for special cases. Note that a class should always use this method
		/// rather than calling SimpleMonikerResolver directly since it's possible that subclasses will override this method and want to
		/// call base.CalculateQualifiedName.
		/// </summary>
		/// <param name="directory">The XmlSerializerDirectory to use to look up serializers for intermediate elements.</param>
		/// <param name="element">The element being serialized.</param>
		/// <returns>The qualified name string</returns>
		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Forwards to the version that takes the name from the source association.
			return DefaultCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// Determines the qualifier to use in a Moniker for an instance of this type. The SimpleMonikerResolver class
		/// includes a version of this method which is suitable for classes which do not need to describe their own names and
		/// defer this to their parent classes, but can be overridden for special cases. Note that a class should always use this method
		/// rather than calling SimpleMonikerResolver directly since it's possible that subclasses will override this method and want to
		/// call base.CalculateQualifiedName.
		/// </summary>
		/// <param name="directory">The XmlSerializerDirectory to use to look up serializers for intermediate elements.</param>
		/// <param name="element">The element being serialized.</param>
		/// <returns>The qualified name string</returns>
		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Forwards to the version that takes the qualifier from the source association.
			return DefaultGetMonikerQualifier(directory, element);
		}
		#endregion
	}
}
