/*
 * Wraps diagram-SDK anchoring objects reached by type name from the Modeling_Sdk_Diagram assembly,
 * reading their fields by name through the ReflectObject base. MyAnchoringBehavior exposes the
 * anchor and spring fields of an anchoring behavior. Each anchor object is passed to
 * MyAnchorTarget.CreateObject, which picks the wrapper subclass from the object's runtime type
 * name. MySuspension does the same for its Head and Foot targets, so callers get typed wrappers
 * instead of raw objects.
 */
#region Using Directives
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;



#endregion

namespace LannoTo.ORDesigner.UI.Diagrams {
	abstract class MyAnchorTarget : ReflectObject {
		private const string TypeName = "Microsoft.VisualStudio.Modeling.Diagrams.AnchorTarget";
		protected MyAnchorTarget(object sourceObject)
			: base(sourceObject) { }
		/// <summary>
		/// Passes the assembly, type name and arguments to the base, which builds the SDK object;
		/// subclasses supply their own type name through the next overload.
		/// </summary>
		protected MyAnchorTarget(Microsoft.VisualStudio.Modeling.Diagrams.AnchoringBehavior.Edge side, double margin, double percentage)
			: base(Assemblies.Modeling_Sdk_Diagram, "Microsoft.VisualStudio.Modeling.Diagrams.AnchorTarget", side, margin, percentage) { }
		protected MyAnchorTarget(string typeName, Microsoft.VisualStudio.Modeling.Diagrams.AnchoringBehavior.Edge side, double margin, double percentage)
			: base(Assemblies.Modeling_Sdk_Diagram, typeName, side, margin, percentage) { }

		#region public properties
		public Microsoft.VisualStudio.Modeling.Diagrams.AnchoringBehavior.Edge Side {
			// Each getter unboxes the field value, so it throws if the field is null or of another
			// type.
			get { return (Microsoft.VisualStudio.Modeling.Diagrams.AnchoringBehavior.Edge)GetPublicField("Side"); }
		}
		public double Percentage {
			get { return (double)GetPublicField("Percentage"); }
		}

		public double Margin {
			get { return (double)GetPublicField("Margin"); }
		}
		#endregion

		#region Create Object
		/// <summary>
		/// A null source gives null. A type with no wrapper, including the base AnchorTarget type
		/// itself, throws NotImplementedException.
		/// </summary>
		public static MyAnchorTarget CreateObject(object source) {
			if (source == null) return null;
			string fullName = source.GetType().FullName;
			switch (fullName) {
				// The TypeName constants must equal the runtime FullName exactly, namespace
				// included, for a match.
				case MyAnchorTargetParentEdge.TypeName:
					return new MyAnchorTargetParentEdge(source);
				case MyAnchorTargetShape.TypeName:
					return new MyAnchorTargetShape(source);
				case MyAnchorTargetShapeField.TypeName:
					return new MyAnchorTargetShapeField(source);
			}
			throw new NotImplementedException();
		}
		#endregion

		private static Type SourceType = Assemblies.Modeling_Sdk_Diagram.GetType("Microsoft.VisualStudio.Modeling.Diagrams.AnchorTarget");
		#region Public method
		public double GetCoordinate(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement parent) {
			return (double)InvokePublicMethod("GetCoordinate", parent);
		}
		#endregion
	}

	class MyAnchorTargetShape : MyAnchorTarget {
		internal const string TypeName = "Microsoft.VisualStudio.Modeling.Diagrams.AnchorTargetShape";
		public MyAnchorTargetShape(object sourceObject)
			: base(sourceObject) { }
		public MyAnchorTargetShape(Microsoft.VisualStudio.Modeling.Diagrams.AnchoringBehavior.Edge side, double margin, double percentage)
			: base(TypeName, side, margin, percentage) { }
		#region public properties
		public Microsoft.VisualStudio.Modeling.Diagrams.NodeShape TargetShape {
			get { return (Microsoft.VisualStudio.Modeling.Diagrams.NodeShape)GetPublicField("TargetShape"); }
		}
		#endregion
		internal static Type SourceType = ReflectObject.GetType("Microsoft.VisualStudio.Modeling.Diagrams.AnchorTargetShape");
	}

	class MyAnchorTargetShapeField : MyAnchorTarget {
		internal const string TypeName = "Microsoft.VisualStudio.Modeling.Diagrams.AnchorTargetShapeField";
		public MyAnchorTargetShapeField(object sourceObject) : base(sourceObject) { }
		public MyAnchorTargetShapeField(Microsoft.VisualStudio.Modeling.Diagrams.AnchoringBehavior.Edge side, double margin, double percentage)
			: base(TypeName, side, margin, percentage) { }
		#region public properties
		public Microsoft.VisualStudio.Modeling.Diagrams.ShapeField TargetShapeField {
			get { return (Microsoft.VisualStudio.Modeling.Diagrams.ShapeField)GetPublicField("TargetShapeField"); }
		}
		#endregion
		internal static Type SourceType = ReflectObject.GetType("Microsoft.VisualStudio.Modeling.Diagrams.AnchorTargetShapeField");
	}

	/// <summary>
	/// Has only the wrapping constructor, so it can be obtained only from an existing SDK object,
	/// such as through CreateObject.
	/// </summary>
	class MyAnchorTargetParentEdge : MyAnchorTarget {
		internal const string TypeName = "Microsoft.VisualStudio.Modeling.Diagrams.AnchorTargetParentEdge";
		public MyAnchorTargetParentEdge(object sourceObject) : base(sourceObject) { }
		internal static Type SourceType = Assemblies.Modeling_Sdk_Diagram.GetType("Microsoft.VisualStudio.Modeling.Diagrams.AnchorTargetParentEdge");
	}

	class MySuspension : ReflectObject {
		private const string TypeName = "Microsoft.VisualStudio.Modeling.Diagrams.Suspension";
		public MySuspension(object sourceObject) : base(sourceObject) { }
		#region public properties
		public MyAnchorTarget Foot {
			get {
				object foot = GetPublicField("Foot");
				return MyAnchorTarget.CreateObject(foot);
			}
		}
		public MyAnchorTarget Head {
			get {
				object head = GetPublicField("Head");
				return MyAnchorTarget.CreateObject(head);
			}
		}
		/// <summary>
		/// Unboxing throws if the field does not hold a double.
		/// </summary>
		public double Percentage {
			get {
				object ret = GetPublicField("Percentage");
				return (double)ret;
			}
		}
		#endregion
	}


	class MyAnchoringBehavior : ReflectObject {
		public MyAnchoringBehavior(object sourceObject)
			: base(sourceObject) { }
		public MyAnchoringBehavior(Assembly assembly, string typeName)
			: base(assembly, typeName) { }
		public MyAnchoringBehavior(Assembly assembly, string typeName, params object[] args)
			: base(assembly, typeName, args) { }
		#region private properties
		/// <summary>
		/// Returns null when the behavior has no horizontal springs, instead of wrapping null.
		/// </summary>
		internal MySuspension horizontalSprings {
			get {
				object horizontalSpringsSource = GetNonePublicField("horizontalSprings");
				if (horizontalSpringsSource == null)
					return null;
				return new MySuspension(horizontalSpringsSource);
			}
		}
		internal MySuspension verticalSprings {
			get {
				object verticalSpringsSource = GetNonePublicField("verticalSprings");
				if (verticalSpringsSource == null)
					return null;
				return new MySuspension(verticalSpringsSource);
			}
		}
		#endregion
		#region public properties
		/// <summary>
		/// The four anchor getters return null for an unset anchor and otherwise the wrapper that
		/// CreateObject picks for the target's type.
		/// </summary>
		public MyAnchorTarget leftAnchor {
			get {
				object target = GetNonePublicField("leftAnchor");
				if (target == null)
					return null;
				return MyAnchorTarget.CreateObject(target);
			}
		}
		public MyAnchorTarget rightAnchor {
			get {
				object target = GetNonePublicField("rightAnchor");
				if (target == null)
					return null;
				return MyAnchorTarget.CreateObject(target);
			}
		}
		public MyAnchorTarget topAnchor {
			get {
				object target = GetNonePublicField("topAnchor");
				if (target == null)
					return null;
				return MyAnchorTarget.CreateObject(target);
			}
		}
		public MyAnchorTarget bottomAnchor {
			get {
				object target = GetNonePublicField("bottomAnchor");
				if (target == null)
					return null;
				return MyAnchorTarget.CreateObject(target);
			}
		}
		#endregion
	}
}
