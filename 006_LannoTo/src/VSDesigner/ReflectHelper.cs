/*
 * ReflectObject wraps an instance of a type from another assembly and reaches that instance's
 * members by name through Type.InvokeMember. Derived wrappers pass member-name strings to helpers
 * such as InvokePublicMethod and cast the results to the types they expect. Two wrappers are equal
 * when they wrap the same source object. VsConnectionManager is one of these wrappers: it creates
 * its target with a service provider and forwards connection-list calls, converting the returned
 * values by casting them.
 */
using System;
using System.Globalization;
using System.Reflection;
namespace LannoTo.VSDesigner
{
	internal class ReflectObject
	{
		/// <summary>
		/// These are the default flags for GetProperty and GetField, so those helpers reach only
		/// non-public instance members.
		/// </summary>
		private readonly BindingFlags bf;
		private readonly object source;
		private readonly Type type;
		public object Source => source;

		public ReflectObject(object sourceObject)
		{
			source = sourceObject;
			// The type is taken from the runtime object. A null source, such as a type that
			// CreateSource did not find, throws here.
			type = sourceObject.GetType();
			bf = BindingFlags.Instance | BindingFlags.NonPublic;
		}

		public ReflectObject(Assembly assembly, string typeName)
			: this(CreateSource(assembly, typeName, true))
		{
		}

		public ReflectObject(Assembly assembly, string typeName, object[] args)
			: this(CreateSource(assembly, typeName, args))
		{
		}

		internal virtual object CreateInstance(object source)
		{
			// This returns null for null. Any other value throws unless a subclass overrides the
			// method.
			if (source == null)
			{
				return null;
			}
			throw new NotImplementedException(source.GetType().ToString());
		}

		internal static Type GetSourceType(Type type)
		{
			throw new NotImplementedException(string.Format("GetSourceType([{0}]) Fail", type));
		}

		internal static object CreateSource(Assembly assembly, string typeName, bool isPlubic)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.CreateInstance;
			// The flag chooses whether public or non-public constructors are searched.
			// Assembly.CreateInstance returns null when the type name is not found.
			bindingFlags = (isPlubic ? (bindingFlags | BindingFlags.Public) : (bindingFlags | BindingFlags.NonPublic));
			return assembly.CreateInstance(typeName, false, bindingFlags, null, null, CultureInfo.CurrentCulture, null);
		}

		internal static object CreateSource(Assembly assembly, string typeName, object[] args)
		{
			return assembly.CreateInstance(typeName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance, null, args, CultureInfo.CurrentCulture, null);
		}

		internal static object CreateSource(Assembly assembly, string typeName, BindingFlags bf, object[] args)
		{
			return assembly.CreateInstance(typeName, false, bf, null, args, CultureInfo.CurrentCulture, null);
		}

		internal static object CreateSourceEnum(object value)
		{
			throw new NotImplementedException("CreateSourceEnum[" + value.GetType() + "]");
		}

		protected object GetProperty(string name)
		{
			return type.InvokeMember(name, bf | BindingFlags.GetProperty, null, source, null);
		}

		protected object GetPublicProperty(string name)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;
			return type.InvokeMember(name, bindingFlags, null, source, null);
		}

		protected object GetField(string name)
		{
			return type.InvokeMember(name, bf | BindingFlags.GetField, null, source, null);
		}

		protected object GetPublicField(string name)
		{
			return type.InvokeMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField, null, source, null);
		}

		protected object SetField(string name, object value)
		{
			return source.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetField, null, source, new object[1]
			{
				value
			});
		}

		public void SetPublicField(string name, object value)
		{
			source.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetField, null, source, new object[1]
			{
				value
			});
		}

		protected object SetProperty(string name, ReflectObject value)
		{
			// A literal null binds to this overload, because ReflectObject is more specific than
			// object, and it sets the property to null.
			if (value == null)
			{
				return source.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty, null, source, new object[1]);
			}
			return source.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty, null, source, new object[1]
			{
				value.Source
			});
		}

		protected object SetProperty(string name, object value)
		{
			return source.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty, null, source, new object[1]
			{
				value
			});
		}

		protected void SetPulicProperty(string name, object value)
		{
			source.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, null, source, new object[1]
			{
				value
			});
		}

		public static bool operator ==(ReflectObject object1, ReflectObject object2)
		{
			if (!object.ReferenceEquals(object1, null) && !object.ReferenceEquals(object2, null))
			{
				// Applied to object, == compares references, so equality means the two wrappers
				// hold the same source instance.
				return object1.Source == object2.Source;
			}
			// Two null wrappers are equal, but a null and a non-null wrapper are not.
			if (object.ReferenceEquals(object1, null) && object.ReferenceEquals(object2, null))
			{
				return true;
			}
			return false;
		}

		public static bool operator !=(ReflectObject object1, ReflectObject object2)
		{
			return !(object1 == object2);
		}

		public override bool Equals(object obj)
		{
			if (!object.ReferenceEquals(this, null) && !object.ReferenceEquals(obj, null) && obj is ReflectObject)
			{
				return Source == ((ReflectObject)obj).Source;
			}
			if (object.ReferenceEquals(this, null) && object.ReferenceEquals(obj, null))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// The hash comes from the source, which keeps it consistent with Equals; a null source
			// throws here.
			return Source.GetHashCode();
		}

		public object InvokeNonePublicMethod(string methodName, object[] args)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
			// A null args array targets a parameterless method, and the binder picks the overload
			// from the runtime types of the arguments.
			return type.InvokeMember(methodName, bindingFlags, null, source, args);
		}

		public object InvokePublicMethod(string methodName, object[] args)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;
			return type.InvokeMember(methodName, bindingFlags, null, source, args);
		}

		/// <summary>
		/// Returns null when no type with that full name exists in the VSDesigner assembly.
		/// </summary>
		internal static Type GetType(string name)
		{
			return Assemblies.VSDesigner.GetType(name);
		}
	}
}
namespace LannoTo.VSDesigner.Data
{
	internal class VsConnectionManager : ReflectObject
	{
		private const string TypeName = "Microsoft.VSDesigner.Data.VS.VsConnectionManager";

		/// <summary>
		/// Calls the target's public constructor that takes the service provider.
		/// </summary>
		public VsConnectionManager(IServiceProvider serviceProvider)
			: base(Assemblies.VSDesigner, "Microsoft.VSDesigner.Data.VS.VsConnectionManager", new object[1]
			{
				serviceProvider
			})
		{
		}

		public int FindConnection(string connectString, string provider)
		{
			return (int)InvokePublicMethod("FindConnection", new object[2]
			{
				connectString,
				provider
			});
		}

		public string GetConnectionString(int index)
		{
			return (string)InvokePublicMethod("GetConnectionString", new object[1]
			{
				index
			});
		}

		public ServerExplorer.DataConnectionProperties GetConnectionProperties(int index)
		{
			// Unboxing requires the boxed result to be exactly a uint before it becomes an int and
			// then the enum.
			uint num = (uint)InvokePublicMethod("GetConnectionProperties", new object[1]
			{
				index
			});
			return (ServerExplorer.DataConnectionProperties)(int)num;
		}

		public int GetConnectionCount()
		{
			return (int)InvokePublicMethod("GetConnectionCount", null);
		}

		public object GetConnectionHierarchy(int connectionIndex)
		{
			return InvokePublicMethod("GetConnectionHierarchy", new object[1]
			{
				connectionIndex
			});
		}

		public int GetConnectionIndex(string connectionName)
		{
			return (int)InvokePublicMethod("GetConnectionIndex", new object[1]
			{
				connectionName
			});
		}

		public string GetProvider(int index)
		{
			return (string)InvokePublicMethod("GetProvider", new object[1]
			{
				index
			});
		}

		public void SetConnectionProperties(int index, ServerExplorer.DataConnectionProperties properties)
		{
			// The enum is passed as an int, so the binder can match the target's parameter.
			InvokePublicMethod("SetConnectionProperties", new object[2]
			{
				index,
				(int)properties
			});
		}

		public int AddConnection(string connectionString, string providerName)
		{
			return (int)InvokePublicMethod("AddConnection", new object[2]
			{
				connectionString,
				providerName
			});
		}

		internal int AddConnection(string connectionName, string connectionString, string providerName, bool isIDEManaged)
		{
			// The target's four-argument overload is non-public, so it is reached through the
			// non-public invoke helper.
			return (int)InvokeNonePublicMethod("AddConnection", new object[4]
			{
				connectionName,
				connectionString,
				providerName,
				isIDEManaged
			});
		}
	}
}
