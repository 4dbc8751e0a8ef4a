using System;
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
		#region Constructor

		/// <summary>
		/// RelatedMethodSerializer Constructor
		/// </summary>
		private void CustomConstructor()
		{
			this.DefaultConstructor();
		}

		#endregion

		#region XmlTagName

		/// <summary>
		/// CustomXmlTagName.
		/// </summary>
		private string CustomXmlTagName
		{
			// The tag is "Function" rather than the default "RelatedMethod". CustomWrite below
			// writes "Function" as a literal, so the two must stay equal.
			get { return "Function"; }
		}
		#endregion

		#region MonikerTagName

		/// <summary>
		/// CustomMonikerTagName.
		/// </summary>
		private string CustomMonikerTagName
		{
			get { return this.DefaultMonikerTagName; }
		}
		#endregion

		#region MonikerAttributeName

		/// <summary>
		/// CustomMonikerAttributeName.
		/// </summary>
		private string CustomMonikerAttributeName
		{
			get { return this.DefaultMonikerAttributeName; }
		}
		#endregion

		#region Read property values from attributes

		/// <summary>
		/// Reads properties from attributes in reader. Places property values in propertyList. 
		/// </summary>
		private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			this.DefaultReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		#endregion

		#region Read methods

		/// <summary>
		/// Read RelatedMethod.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of  RelatedMethod to deserialize data into.</param>
		/// <param name="reader">Xml reader.</param>
		private void CustomRead(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// This replaces DefaultRead entirely, so IsDefault, MethodType, IsScalar and
			// HasMultipleResults are not read from attributes here. The hard cast throws for an
			// element of any other type.
			RelatedMethod method = (RelatedMethod)element;

			String methodName = reader.GetAttribute("Method");
			// A missing or empty Method attribute keeps the current name.
			if (!string.IsNullOrEmpty(methodName))
				method.Name = methodName;

			// parameters
			if (!reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					DomainClassXmlSerializer memberSerializer;
					// Both Return and Parameter children become MethodParameter elements. Reading
					// the return value's direction is left to the parameter serializer.
					switch (reader.Name)
					{
						case "Return":
						case "Parameter":
							memberSerializer = serializationContext.Directory.GetSerializer(MethodParameter.DomainClassId);
							// The parameter serializer is expected to recognise both tags. If
							// TryCreateInstance returns null, the Read call that follows throws on
							// the null element.
							MethodParameter pm = memberSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as MethodParameter;
							memberSerializer.Read(serializationContext, pm, reader);
							// Children are appended in file order, so a Return element keeps its
							// position relative to the other parameters.
							method.MethodParameters.Add(pm);
							break;
						default:
							// Unknown children are skipped so that the loop always moves forward.
							SerializationUtilities.Skip(reader);
							break;
					}
				}
			}
			// Always runs, so the reader leaves past this element's end tag even for an empty
			// element.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		#region Read elements

		/// <summary>
		/// Read CustomReadChildElements.
		/// </summary>
		private void CustomReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			this.DefaultReadElements(serializationContext, element, reader);
		}
		#endregion

		#region TryCreateInstance

		/// <summary>
		/// CustomTryCreateInstance.
		/// </summary>
		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			return this.DefaultTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// CustomCreateInstance.
		/// </summary>
		private ModelElement CustomCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			return this.DefaultCreateInstance(serializationContext, reader, partition);
		}
		#endregion

		#region MonikerTryCreateInstance

		/// <summary>
		/// CustomTryCreateMonikerInstance.
		/// </summary>
		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return this.DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// CustomCreateMonikerInstance.
		/// </summary>
		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return this.DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		#endregion

		#region WriteMoniker method

		/// <summary>
		/// Write moniker element.
		/// </summary>
		private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			this.DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}
		#endregion

		#region Write methods

		/// <summary>
		/// Write RelatedMethod.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of  RelatedMethod to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		private void CustomWrite(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// This replaces DefaultWrite, so no namespace, dslVersion or other property attributes
			// are written. MonikerName is written as Id and Name as Method.
			RelatedMethod method = (RelatedMethod)element;
			writer.WriteStartElement("Function");
			// The moniker name is written under the attribute "Id", but CustomRead never reads Id
			// back.
			writer.WriteAttributeString("Id", method.MonikerName);
			writer.WriteAttributeString("Method", method.Name);


			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(MethodParameter.DomainClassId);
			foreach (MethodParameter parameter in method.MethodParameters)
			{
				// Ordinary parameters are written by the parameter serializer. The return value is
				// written inline, with only its CLR and database types.
				if (parameter.Direction != ParameterDirection.Return)
					serializer.Write(serializationContext, parameter, writer);
				else
				{
					writer.WriteStartElement("Return");
					writer.WriteAttributeString("Type", parameter.CLRType);
					// DbType is written only when it is not empty. The Type attribute is always
					// written.
					if (!string.IsNullOrEmpty(parameter.DBType))
						writer.WriteAttributeString("DbType", parameter.DBType);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}
		#endregion

		#region Write property values as attributes

		/// <summary>
		/// Write properties as attributes.
		/// </summary>
		private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			this.DefaultWritePropertiesAsAttributes(serializationContext, element, writer);
		}
		#endregion

		#region Write child elements

		/// <summary>
		/// Write child elements.
		/// </summary>
		private void CustomWriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			this.DefaultWriteElements(serializationContext, element, writer);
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
		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return this.DefaultCalculateQualifiedName(directory, element);
		}
		#endregion

		#region GetMonikerQualifier method

		/// <summary>
		/// This method returns the part of the qualified name for a given model element that generates an XML qualifier.
		/// </summary>
		/// <param name="directory">Namespaces to perform lookup in.</param>
		/// <param name="element">Model element to find namespaces for.</param>
		/// <returns>String that represents part of the qualified name for the specified model element that generates an XML qualifier.</returns>
		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return this.DefaultGetMonikerQualifier(directory, element);
		}
		#endregion
	}
	#endregion
}
