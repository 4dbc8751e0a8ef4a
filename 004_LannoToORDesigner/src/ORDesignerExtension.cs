/*
 * Stores the designer's named view diagrams in an XML file. Each view lists class shapes with an
 * id, a name and X/Y coordinates. CreateInstance writes an empty file if none exists; otherwise it
 * deserializes the file and links each shape to the data class of the same name. Save writes
 * linked class names back before overwriting the file. Type description providers give property
 * grids custom class names and properties: for the list, only properties named "FilePath"; for a
 * view, a Name property whose edits go through the current doc view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using LannoTo.ORDesigner.UI.Explorer;
using System.Reflection;
using System.Xml.Serialization;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner
{
	[System.ComponentModel.TypeDescriptionProviderAttribute(typeof(ViewDiagramsTypeDescriptionProvider))]
	[XmlType("Views")]
	public class ViewDiagrams : List<ViewDiagram>
	{
		/// <summary>
		/// This path is recorded by CreateInstance, so Save writes back to the same file.
		/// </summary>
		string path;
		/// <summary>
		/// This flag is set when the file could not be deserialized; Save then skips writing an
		/// empty list over it.
		/// </summary>
		bool loadFailed;
		internal static ViewDiagrams CreateInstance(string path, DataContext dataContext)
		{
			ViewDiagrams ret;
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ViewDiagrams));
			// A missing file is created at once, holding an empty list.
			if (!System.IO.File.Exists(path))
			{
				using (var writer = new System.Xml.XmlTextWriter(path, System.Text.Encoding.UTF8))
				{
					ret = new ViewDiagrams();
					serializer.Serialize(writer, ret);
					writer.Close();
				}
			}
			else
			{
				using (var reader = new System.Xml.XmlTextReader(path))
				{
					reader.XmlResolver = null;
					try
					{
						var dataClasses = dataContext.DataClasses.Items.Cast<DataClass>();
						ret = (ViewDiagrams)serializer.Deserialize(reader);
						foreach (var viewDiagram in ret)
						{
							foreach (var vs in viewDiagram.ViewShapes)
							{
								// Shapes are matched by name, and no match leaves DataClass null.
								// If two data classes share a name, SingleOrDefault throws
								// InvalidOperationException, which the catch below turns into an
								// empty, load-failed list.
								vs.DataClass = dataClasses.SingleOrDefault(o => o.Name == vs.Name);
							}
						}
					}
					catch (InvalidOperationException)
					{
						// Unreadable content gives an empty list rather than an error. The file
						// stays as it is until Save has views to write.
						ret = new ViewDiagrams();
						ret.loadFailed = true;
					}
					reader.Close();
				}
			}

			// The path is set on both the created and the loaded instance.
			ret.path = path;
			return ret;
		}
		/// <summary>
		/// Each linked shape's name is first refreshed from its data class, so a class rename is
		/// written out. The whole file is then overwritten, unless loading it failed and no view
		/// has been added since.
		/// </summary>
		public void Save()
		{
			if (loadFailed && Count == 0)
				return;
			foreach (var viewDiagram in this)
			{
				foreach (var vs in viewDiagram.ViewShapes)
				{
					if (vs.DataClass != null)
						vs.Name = vs.DataClass.Name;
				}
			}
			// Passing false overwrites the file instead of appending to it.
			using (System.IO.StreamWriter tw = new System.IO.StreamWriter(path, false, System.Text.Encoding.UTF8))
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ViewDiagrams));
				serializer.Serialize(tw, this);
				tw.Close();
			}
		}
		/// <summary>
		/// File.Create replaces any existing file with an empty view list. No instance is returned
		/// or updated.
		/// </summary>
		public static void CreateNew(string path)
		{
			using (var stream = System.IO.File.Create(path))
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ViewDiagrams));
				serializer.Serialize(stream, new ViewDiagrams());
				stream.Close();
			}
		}
	}

	[XmlType("View")]
	[TypeDescriptionProvider(typeof(ViewDiagramTypeDescriptionProvider))]
	public class ViewDiagram : UI.Explorer.IExplorerExtendTreeNodeElement
	{
		bool created = false;
		Microsoft.VisualStudio.Modeling.Shell.VSDiagramView designer;
		string name;
		public ViewDiagram()
		{
			this.ViewShapes = new List<ViewShape>();
		}
		[XmlElement(ElementName = "ClassShape")]
		[System.ComponentModel.Browsable(false)]
		public List<ViewShape> ViewShapes { get; set; }
		[XmlAttribute]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				// The event fires only on a real change after a first value exists. For example,
				// null to "A" raises nothing, "A" to "B" raises it, and "B" to "B" raises nothing,
				// so deserialization does not trigger it.
				var oldName = name;
				name = value;
				if (oldName != null && oldName != name && NameChanged != null)
					NameChanged(this, EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public EventHandler<EventArgs> NameChanged { get; set; }
	}

	[XmlType("ClassShape")]
	public class ViewShape
	{
		string name;
		[XmlAttribute]
		public Guid Id { get; set; }
		[XmlAttribute]
		public string Name {
			get
			{
				// A linked class's name wins over the stored one, so serialization writes the
				// class's current name.
				if (this.DataClass != null)
					return this.DataClass.Name;
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		[XmlAttribute]
		public double X { get; set; }
		[XmlAttribute]
		public double Y { get; set; }

		/// <summary>
		/// XmlSerializer writes only public members, so this link is never stored; CreateInstance
		/// restores it by name on load.
		/// </summary>
		internal DataClass DataClass { get; set; }
	}
	class ViewDiagramsTypeDescriptionProvider : TypeDescriptionProvider
	{
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			string componentName = "";
			return new ViewDiagramsTypeDescription(objectType, componentName);
		}
	}
	class ViewDiagramsTypeDescription : System.ComponentModel.CustomTypeDescriptor
	{
		readonly Type objectType;
		readonly string componentName = "";

		public ViewDiagramsTypeDescription(Type objectType, string componentName)
		{
			this.objectType = objectType;
			this.componentName = componentName;
		}

		public override string GetClassName()
		{
			return "Diagram Views";
		}
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The only properties exposed are public properties of the described type named
			// "FilePath", wrapped for the grid. With none, the grid shows no properties.
			var items = from o in objectType.GetProperties()
						where o.Name == "FilePath"
						select new ModelElementPropertyDescriptor(o);
			return new PropertyDescriptorCollection(items.ToArray());
		}
		public override string GetComponentName()
		{
			return this.componentName;
		}
	}
	class ViewDiagramTypeDescriptionProvider : TypeDescriptionProvider
	{
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			string componentName = "";
			// A null instance gives an empty component name.
			if (instance != null)
				componentName = ((ViewDiagram)instance).Name;
			return new ViewDiagramTypeDescription(objectType, componentName);
		}
	}
	class ViewDiagramTypeDescription : System.ComponentModel.CustomTypeDescriptor
	{
		readonly Type objectType;
		readonly string componentName = "";

		public ViewDiagramTypeDescription(Type objectType, string componentName)
		{
			this.objectType = objectType;
			this.componentName = componentName;
		}

		public override string GetClassName()
		{
			return "Diagram View";
		}
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			var PDC = new PropertyDescriptor[] {
						new NamePropertyDescriptor ()
					};
			return new PropertyDescriptorCollection(PDC.ToArray());
		}
		public override string GetComponentName()
		{
			return this.componentName;
		}
		class NamePropertyDescriptor : PropertyDescriptor
		{
			public NamePropertyDescriptor()
				: base("Name", new Attribute[] { })
			{

			}
			public override bool CanResetValue(object component)
			{
				return true;
			}
			public override Type ComponentType
			{
				get { return typeof(ViewDiagram); }
			}
			public override object GetValue(object component)
			{
				return ((ViewDiagram)component).Name;
			}
			public override bool IsReadOnly
			{
				get { return false; }
			}
			public override void ResetValue(object component)
			{
				
			}

			public override void SetValue(object component, object value)
			{
				// Renames go through the current doc view's ChangeViewName rather than setting
				// Name directly.
				Utility.CurrentDocView.ChangeViewName((ViewDiagram)component, ((string)value));
			}

			public override bool ShouldSerializeValue(object component)
			{
				// Returning false makes the grid treat the name as an unmodified default.
				return false;
			}

			public override Type PropertyType
			{
				get { return typeof(string); }
			}
		}

		
	}
}
