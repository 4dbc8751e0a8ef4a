/*
 * Wraps two types from the VSDesigner assembly through reflection. SimpleNameService holds an
 * instance of the target type through ReflectObject. It forwards each naming call to the target's
 * public method of the same name, after unwrapping the container argument to its Source.
 * ErrorReport mostly calls static non-public methods of its target type, with a null target. Each
 * class resolves its static SourceType when it is first used, and that loads
 * Assemblies.VSDesigner.
 */
using System;
using System.Globalization;
using System.Reflection;
namespace LannoTo.VSDesigner.Common
{
	internal class SimpleNameService : ReflectObject, INameService
	{
		private const string TypeName = "Microsoft.VSDesigner.Common.SimpleNameService";

		/// <summary>
		/// This is resolved once per class, when the type is initialized, and it triggers the
		/// assembly load.
		/// </summary>
		private static readonly Type SourceType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Common.SimpleNameService");

		/// <summary>
		/// Holds the wrapper built on the first read of DefaultInstance; every later read returns
		/// it.
		/// </summary>
		private static INameService defaultInstance;

		public static INameService DefaultInstance
		{
			get
			{
				if (defaultInstance == null)
				{
					// The member is a static property, so it is read with a null target.
					BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty;
					object source = SourceType.InvokeMember("DefaultInstance", bindingFlags, null, null, null, CultureInfo.CurrentCulture);
					defaultInstance = new SimpleNameService(source);
				}
				return defaultInstance;
			}
		}

		public SimpleNameService(object sourceObject)
			: base(sourceObject)
		{
		}

		public string CreateUniqueName(INamedObjectCollection container, string proposed)
		{
			// The container must really be a ReflectObject, or the cast throws
			// InvalidCastException. The reflection binder chooses the target overload from the
			// runtime types of the arguments.
			return (string)InvokePublicMethod("CreateUniqueName", new object[2]
			{
				((ReflectObject)(object)container).Source,
				proposed
			});
		}

		public string CreateUniqueName(INamedObjectCollection container, Type type)
		{
			return (string)InvokePublicMethod("CreateUniqueName", new object[2]
			{
				((ReflectObject)(object)container).Source,
				type
			});
		}

		public string CreateUniqueName(INamedObjectCollection container, string proposed, bool validateName)
		{
			return (string)InvokePublicMethod("CreateUniqueName", new object[3]
			{
				((ReflectObject)(object)container).Source,
				proposed,
				validateName
			});
		}

		public string CreateUniqueName(INamedObjectCollection container, string proposedNameRoot, int startSuffix)
		{
			// startSuffix is boxed as an int, so the binder picks the target overload that takes a
			// root name and an int rather than a bool.
			return (string)InvokePublicMethod("CreateUniqueName", new object[3]
			{
				((ReflectObject)(object)container).Source,
				proposedNameRoot,
				startSuffix
			});
		}

		public void ValidateUniqueName(INamedObjectCollection container, string name)
		{
			InvokePublicMethod("ValidateUniqueName", new object[2]
			{
				((ReflectObject)(object)container).Source,
				name
			});
		}
	}
	internal class ErrorReport : ReflectObject
	{
		private const string TypeName = "Microsoft.VSDesigner.Common.ErrorReport";

		private static readonly Type SourceType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Common.ErrorReport");

		public ErrorReport()
			: base(CreateSource(Assemblies.VSDesigner, "Microsoft.VSDesigner.Common.ErrorReport", (object[])null))
		{
		}

		/// <summary>
		/// InvokeMember matches the member name exactly, so the name is spelled as it is on the
		/// target type.
		/// </summary>
		internal static bool IsUserCanelException(Exception er)
		{
			BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
			object obj = SourceType.InvokeMember("IsUserCanelException", bindingFlags, null, null, new Exception[1]
			{
				er
			});
			// Unboxing to bool throws if the target method returns anything other than a bool.
			return (bool)obj;
		}

		internal static void ShowError(IServiceProvider serviceProvider, string errorMsg, string errorTitleSRId, string helpId, Exception er)
		{
			BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
			SourceType.InvokeMember("ShowError", bindingFlags, null, null, new object[5]
			{
				serviceProvider,
				errorMsg,
				errorTitleSRId,
				helpId,
				er
			});
		}

		internal static void ShowError2(IServiceProvider serviceProvider, string errorMsg, string errorTitle, string helpId, Exception er)
		{
			BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
			SourceType.InvokeMember("ShowError2", bindingFlags, null, null, new object[5]
			{
				serviceProvider,
				errorMsg,
				errorTitle,
				helpId,
				er
			});
		}

		internal static void ShowInternalException(IServiceProvider serviceProvider, InternalException er)
		{
			BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
			SourceType.InvokeMember("ShowInternalException", bindingFlags, null, null, new object[2]
			{
				serviceProvider,
				er
			});
		}
	}
}
