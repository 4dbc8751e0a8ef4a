/*
 * The Custom members here are the hooks that the public overrides in DesignConnectionSerializer
 * call, and most of them simply forward to the matching Default implementation. Two do their own
 * work. CustomCreateInstance builds the DesignConnection from the start tag's attributes, and
 * CustomWritePropertiesAsAttributes replaces the default attribute writer. The attributes written
 * by the second are the ones the first reads back.
 */
#pragma warning disable 1591

using System;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
	#region Serializer
	/// <summary>
	/// Serializes and deserializes instances of DesignConnection.
	/// </summary>
	internal partial class DesignConnectionSerializer : NamedElementSerializer
	{
		#region Constructor wrapper for extensibility
		
		private void CustomConstructor()
		{
			// Do the default implementation
			DefaultConstructor();
		}
		#endregion

		#region XmlTagName wrapper for extensibility

		/// <summary>
		/// XmlTagName returns this value ("Connection"). DefaultTryCreateInstance compares
		/// reader.LocalName against it, and DefaultWrite uses it as the element name, so changing
		/// it changes both what is recognised and what is written.
		/// </summary>
		private string CustomXmlTagName
		{
			get
			{
				// Do the default behavior
				return DefaultXmlTagName;
			}
		}
		
		#endregion

		#region MonikerTagName wrapper for extensibility

		private string CustomMonikerTagName
		{
			get
			{
				// Do the default behavior
				return DefaultMonikerTagName;
			}
		}
		
		#endregion

		#region MonikerAttributeName wrapper for extensibility

		/// <summary>
		/// The "Name" attribute carries the moniker string. DefaultWriteMoniker writes it and
		/// DefaultCreateMonikerInstance reads it back; an empty or absent value there is reported
		/// as a missing moniker.
		/// </summary>
		private string CustomMonikerAttributeName
		{
			get
			{
				// Do the default behavior
				return DefaultMonikerAttributeName;
			}
		}
		
		#endregion

		#region Read wrapper for extensibility

		private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Do the default implementation
			DefaultRead(serializationContext, element, reader);
		}
		
		#endregion

		#region ReadPropertiesFromAttributes wrapper for extensibility

		private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Do the default implementation
			DefaultReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		
		#endregion
		#region TryCreateInstance wrapper for extensibility

		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Do the default implementation
			return DefaultTryCreateInstance(serializationContext, reader, partition);
		}
		
		#endregion

		#region CreateInstance wrapper for extensibility

		/// <summary>
		/// This replaces DefaultCreateInstance, which only constructs the element, so attribute
		/// values are applied at creation time. ConnectionString and Provider are read again,
		/// unescaped, by DefaultReadPropertiesFromAttributes.
		/// </summary>
		private ModelElement CustomCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			DesignConnection newElement = new DesignConnection(partition);
			string s = reader.GetAttribute("ConnectionString");
			// The test is only for null, so ConnectionString="" sets an empty string. An absent
			// attribute leaves the property untouched.
			if (s != null)
			{
				newElement.ConnectionString = s;
			}

			s = reader.GetAttribute("Provider");
			if (s != null)
			{
				newElement.Provider = s;
			}

			s = reader.GetAttribute("SettingsPropertyName");
			// Unlike the two attributes above, an empty SettingsPropertyName or SettingsObjectName
			// is treated as absent.
			if (!String.IsNullOrEmpty(s))
			{
				newElement.SettingsPropertyName = s;
			}
			s = reader.GetAttribute("SettingsObjectName");
			if (!String.IsNullOrEmpty(s))
			{
				newElement.SettingsObjectName = s;
			}
			// Mode is honoured only inside a project. For example, Mode="AppSettings" read when
			// IsInProject is false leaves ApplicationSettings unset here. The string match is
			// exact and case-sensitive.
			if (LannoTo.ORDesigner.Common.MyProjectUtil.IsInProject)
			{
				s = reader.GetAttribute("Mode");
				if (s == "AppSettings")
				{
					newElement.ApplicationSettings = true;
				}
			}

			return newElement;
		}
		
		#endregion


		#region TryCreateMonikerInstance wrapper for extensibility

		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Do the default implementation
			return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		
		#endregion

		#region CreateMonikerInstance wrapper for extensibility

		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Do the default implementation
			return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		
		#endregion

		#region WriteMoniker wrapper for extensibility

		private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Do the default implementation
			DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}
		
		#endregion
		#region Write wrapper for extensibility

		private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Do the default implementation
			DefaultWrite(serializationContext, element, writer, rootElementSettings);
		}
		
		#endregion

		#region CalculateQualifiedName wrapper for extensibility

		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Do the default implementation
			return DefaultCalculateQualifiedName(directory, element);
		}
		
		#endregion

		#region WritePropertiesAsAttributes wrapper for extensibility

		/// <summary>
		/// Unlike DefaultWritePropertiesAsAttributes, this does not call the base writer and does
		/// not write driverClass. The attributes below are all that WritePropertiesAsAttributes
		/// emits for a DesignConnection.
		/// </summary>
		private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			DesignConnection dc = element as DesignConnection;
			// If the context has already failed, no attributes are written, but DefaultWrite still
			// closes the element.
			if (!serializationContext.Result.Failed)
			{
				string str = dc.ConnectionString;
				if (!String.IsNullOrEmpty(str))
				{
					writer.WriteAttributeString("ConnectionString", str);
				}
				str = dc.Provider;
				if (!String.IsNullOrEmpty(str))
				{
					writer.WriteAttributeString("Provider", str);
				}
				// Mode is written only when ApplicationSettings is true, and always as
				// "AppSettings", which is the exact value CustomCreateInstance checks for.
				if (dc.ApplicationSettings)
				{
					writer.WriteAttributeString("Mode", "AppSettings");
				}
				// Empty settings names are skipped, matching the reader, which ignores them as
				// well.
				if (!String.IsNullOrEmpty(dc.SettingsPropertyName))
				{
					writer.WriteAttributeString("SettingsPropertyName", dc.SettingsPropertyName);
				}
				if (!String.IsNullOrEmpty(dc.SettingsObjectName))
				{
					writer.WriteAttributeString("SettingsObjectName", dc.SettingsObjectName);
				}
			}
		}
		
		#endregion

		#region GetMonikerQualifier wrapper for extensibility

		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Do the default implementation
			return DefaultGetMonikerQualifier(directory, element);
		}
		
		#endregion

	}
	#endregion
} // End namespace
#pragma warning restore 1591
