/*
 * Wraps a MemberProperty for display, optionally appending a PropertyVersion to its name. A null
 * property shows as the MapEd_None resource text and has a null Name.
 */
using System.Globalization;

namespace LannoTo.ORDesigner.UI
{
	internal class MemberPropertyEntry
	{
		private readonly MemberProperty _property;
		private readonly bool _useVersion;
		/// <summary>
		/// Stays Current unless the two-argument constructor is used.
		/// </summary>
		private readonly PropertyVersion _version = PropertyVersion.Current;

		public MemberPropertyEntry()
		{
		}

		public MemberPropertyEntry(MemberProperty property)
		{
			_property = property;
			_useVersion = false;
		}

		public MemberPropertyEntry(MemberProperty property, PropertyVersion version)
		{
			_property = property;
			_version = version;
			_useVersion = true;
		}

		public string DisplayValue
		{
			get
			{
				if (_property == null)
				{
					return LannoTo.ORDesigner.Resources.ResourceStrings.MapEd_None;
				}
				// Only the two-argument constructor sets this flag, so a version is shown only
				// when one was passed in.
				if (_useVersion)
				{
					return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", _property.Name, _version);
				}
				return _property.Name;
			}
		}

		public string Name
		{
			get
			{
				if (_property != null)
				{
					return _property.Name;
				}
				return null;
			}
		}

		public MemberProperty Property
		{
			get { return _property; }
		}

		public bool UseVersion
		{
			get { return _useVersion; }
		}

		public MemberPropertyEntry Value
		{
			get { return this; }
		}

		public PropertyVersion Version
		{
			get { return _version; }
		}
	}
}
