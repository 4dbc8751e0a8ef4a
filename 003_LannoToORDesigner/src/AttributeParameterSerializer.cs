/*
 * Converts AttributeParameter model elements to and from XML in a Visual Studio modeling store,
 * and handles the monikers that point to them. On load, TryCreateInstance matches the current tag
 * to this class or to a derived class and builds an element whose Id comes from the "Id"
 * attribute. Read then copies the name, value, order and type attributes into its properties and
 * skips any child elements. Monikers follow the same path through TryCreateMonikerInstance and
 * CreateMonikerInstance, and are keyed by the Id in "D" format, the same format that Write and
 * WriteMoniker emit. Two tag lookup tables are built the first time a tag does not match and are
 * then cached on the serializer instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
	internal class AttributeParameterSerializer : DomainClassXmlSerializer
	{
		#region Private fields
		/// <summary>
		/// Maps the XmlTagName of each concrete descendant class to its class info. It stays null
		/// until TryCreateInstance first meets a tag other than this class's own tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the MonikerTagName of each descendant class to its class info. It is built lazily
		/// by TryCreateMonikerInstance, in the same way as derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region Constructor
		public AttributeParameterSerializer()
		{
		}
		#endregion

		#region Override methods
		/// <summary>
		/// Write uses this tag for the element, and TryCreateInstance compares incoming tags
		/// against it, so changing it changes the file format in both directions.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return @"AttributeParameter"; }
		}
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return @"attributeParameterMoniker"; }
		}
		/// <summary>
		/// The attribute that holds the Guid, both in moniker elements written by WriteMoniker and
		/// when CreateMonikerInstance reads them back.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return @"Id"; }
		}
		#endregion

		#region Implemented abstract methods
		/// <summary>
		/// Expects the reader to sit on the element's start tag, and leaves it just past that
		/// element once Read returns.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (reader == null) throw new ArgumentNullException("reader");
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <AttributeParameter .../> has no children, so the child
			// loop is skipped and only the final Skip runs.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// ReadElements consumes nothing here, so every child element reaches the check
				// below, is reported as unexpected and is skipped. That skip is what moves the
				// loop forward.
				while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
				{
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves past the end of the AttributeParameter element so that the caller's reader
			// sits on the next sibling.
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Each attribute is handled on its own. An absent attribute leaves its property at the
		/// current value. A value that cannot be converted is reported as ignored and reading goes
		/// on. For example, order="abc" fails TryGetValue&lt;int&gt;, so Order is not changed. Each
		/// block first checks Result.Failed, so once a failure is recorded, the remaining
		/// attributes are not read.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			AttributeParameter instance = ((Object)element) as AttributeParameter;
			if (!serializationContext.Result.Failed)
			{
				string attributeValue = reader.GetAttribute(@"name");
				if (attributeValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(attributeValue), out propertyValue))
						instance.Name = propertyValue;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(System.String), attributeValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string attributeValue = reader.GetAttribute(@"value");
				if (attributeValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(attributeValue), out propertyValue))
						instance.Value = propertyValue;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "value", typeof(System.String), attributeValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string attributeValue = reader.GetAttribute(@"order");
				if (attributeValue != null)
				{
					int propertyValue;
					if (SerializationUtilities.TryGetValue<int>(SerializationUtilities.UnescapeXmlString(attributeValue), out propertyValue))
						instance.Order = propertyValue;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "order", typeof(System.Int32), attributeValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string attributeValue = reader.GetAttribute(@"type");
				if (attributeValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(attributeValue), out propertyValue))
						instance.Type = propertyValue;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(System.String), attributeValue);
				}
			}
		}
		/// <summary>
		/// Does nothing here, so Read treats every child element as unexpected.
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		/// <summary>
		/// Returns null when the reader is not on an element, when a failure is already recorded,
		/// or when the tag belongs to neither this class nor any registered descendant.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (partition == null) throw new ArgumentNullException("partition");
			ModelElement retVal = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				// StringComparison.CurrentCulture is case-sensitive, so a tag such as
				// "attributeparameter" does not match here and falls through to the derived
				// lookup.
				if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo thisClassInfo = null;
					if (derivedClasses.TryGetValue(localName, out thisClassInfo) && (thisClassInfo != (DomainClassInfo)null))
					{
						// The derived class's registered serializer creates the element, so the
						// resulting instance has the derived type.
						AttributeParameterSerializer classSerializer = (Object)serializationContext.Directory.GetSerializer(thisClassInfo.Id) as AttributeParameterSerializer;
						retVal = classSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// Reads the Guid from "Id". If the attribute is missing or empty, a new Guid is generated
		/// with a warning, so loading still succeeds. If the text is present but malformed, such as
		/// "xyz", the Guid constructor throws, the value is reported as invalid and null is
		/// returned.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			System.String idAttributeValue = reader.GetAttribute("Id");

			try
			{
				Guid newId;
				if (String.IsNullOrEmpty(idAttributeValue))
				{
					// Generate a new Id and supply a warning message.
					newId = Guid.NewGuid();
					ORDesignerSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newId);
				}
				else
				{
					newId = new Guid(idAttributeValue);
				}
				// Assigning the Id through a PropertyAssignment at construction keeps the identity
				// that is stored in the file. Monikers elsewhere refer to that identity.
				return new AttributeParameter(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, newId)
				);
			}
			catch (ArgumentNullException)
			{
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			catch (FormatException)
			{
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			catch (OverflowException)
			{
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}

			return null;
		}
		/// <summary>
		/// Only non-abstract descendants are added, because each entry is used to create an
		/// instance. Descendants without a serializer or without a tag are left out. Dictionary.Add
		/// throws if two descendants declare the same tag.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses the same culture-sensitive comparison as the string.Compare call in
			// TryCreateInstance, so a lookup here agrees with the direct tag check.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(AttributeParameter.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> descendants = domainClass.AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo derivedClassInfo in descendants)
				{
					Type classType = derivedClassInfo.ImplementationClass;
					if (!classType.IsAbstract)
					{
						DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (classSerializer != null)
						{
							string derivedXmlTag = classSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedXmlTag))
								derivedClasses.Add(derivedXmlTag, derivedClassInfo);
						}
					}
				}
			}
		}
		/// <summary>
		/// Mirrors TryCreateInstance, but matches MonikerTagName and builds a reference to an
		/// element instead of the element itself.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null) throw new ArgumentNullException("partition");
			Moniker retVal = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo thisClassInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out thisClassInfo) && (thisClassInfo != (DomainClassInfo)null))
					{
						AttributeParameterSerializer classSerializer = (Object)serializationContext.Directory.GetSerializer(thisClassInfo.Id) as AttributeParameterSerializer;
						retVal = classSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// Returns null after reporting a problem if the Id attribute is missing or empty, or if it
		/// is not a Guid.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerQualifier = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerQualifier))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				Guid monikerGuid = new Guid(monikerQualifier);
				// Rewrites the Guid in the hyphenated "D" form, so a braced or differently cased
				// Id in the file gives the same key string that CalculateQualifiedName produces
				// for the target element.
				monikerQualifier = monikerGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the Id, the relationship's class and
				// AttributeParameter.DomainClassId, so the same Id used under a different
				// relationship gives a different key.
				Moniker retVal = new Moniker(new MonikerKey(monikerQualifier, relDomainClassId, AttributeParameter.DomainClassId, partition.Store), partition.Store);
				// Records where the moniker came from, including the line and column when the
				// reader can supply them, so any report about resolving it can point back to this
				// spot in the file.
				retVal.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					retVal.Line = lineInfo.LineNumber;
					retVal.Column = lineInfo.LinePosition;
				}

				return retVal;
			}
			catch (FormatException)
			{
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerQualifier);
				return null;
			}
			catch (OverflowException)
			{
				ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerQualifier);
				return null;
			}
		}
		/// <summary>
		/// Unlike the element table, this one also includes abstract descendants, because a moniker
		/// only refers to an element and does not create one.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(AttributeParameter.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> descendants = domainClass.AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo derivedClassInfo in descendants)
				{
					DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (classSerializer != null)
					{
						string derivedXmlTag = classSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedXmlTag))
							derivedClassMonikers.Add(derivedXmlTag, derivedClassInfo);
					}
				}
			}
		}
		/// <summary>
		/// Writes an empty element such as &lt;attributeParameterMoniker Id="..."/&gt;.
		/// CreateMonikerInstance reads this form back.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");
			string monikerQualifier = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, monikerQualifier);
			writer.WriteEndElement();
		}

		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written in "D" form. CreateInstance reads it back, and moniker keys
			// are built from the same form.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// WriteEndElement still runs after a failure, so the start tag written above is always
			// closed.
			if (!serializationContext.Result.Failed)
				this.WriteElements(serializationContext, element, writer);
			writer.WriteEndElement();
		}
		/// <summary>
		/// The string properties are omitted when null or empty, so reading the file later leaves
		/// those properties at their defaults. Order is always written, even when it is 0. Each
		/// value is checked again after it is fetched, so no attribute is written once a failure
		/// has been recorded.
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			AttributeParameter instance = ((Object)element) as AttributeParameter;
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = instance.Name;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
					writer.WriteAttributeString("name", propertyValue);
			}
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = instance.Value;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
					writer.WriteAttributeString("value", propertyValue);
			}
			if (!serializationContext.Result.Failed)
			{
				int propertyValue = instance.Order;
				// GetString may record a failure in the context instead of returning usable text,
				// which is why Result.Failed is checked again before writing.
				string strPropertyValue = SerializationUtilities.GetString<int>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
					writer.WriteAttributeString("order", strPropertyValue);
			}
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = instance.Type;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
					writer.WriteAttributeString("type", propertyValue);
			}
		}
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		/// <summary>
		/// The result has to match the key that CreateMonikerInstance rebuilds, so that a written
		/// moniker resolves to this element.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");
			AttributeParameter instance = ((Object)element) as AttributeParameter;
			// The element is uniquely identified by Id.
			return instance.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Always returns an empty string, whatever the element. CalculateQualifiedName alone
		/// supplies the identifying text.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");
			return string.Empty;
		}

		#endregion
	}
}
