/*
 * Wraps an object from another assembly and reaches its members by name through Type.InvokeMember,
 * so callers can use types they cannot reference at compile time. The wrapped object is either
 * handed in or built by CreateSource, which asks Assembly.CreateInstance for a named type. The
 * constructor caches the object's runtime type and a default NonPublic instance binding, which
 * GetProperty and GetNonePublicField use. Derived wrappers use the protected getters and setters
 * and the public Invoke methods with member names of the wrapped type. Equality and hashing follow
 * the wrapped object, not the wrapper.
 */
using System;
using System.Reflection;
using System.Globalization;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.VSDesignerWrap;
using LannoTo.CodeGenerator;


namespace LannoTo.ORDesigner
{
    internal class ReflectObject
    {
        /// <summary>
        /// The wrapped instance; every reflective call below targets it.
        /// </summary>
        readonly object source;
        /// <summary>
        /// Default flags (Instance | NonPublic); GetProperty and GetNonePublicField add their get
        /// flag to these, while the other members build their own flags.
        /// </summary>
        readonly BindingFlags bf;
        /// <summary>
        /// Runtime type of source, cached once so that InvokeMember searches it on each call.
        /// </summary>
        readonly Type type;
        /// <summary>
        /// A null sourceObject throws NullReferenceException at GetType, so a constructed wrapper
        /// never holds null.
        /// </summary>
        public ReflectObject(object sourceObject)
        {
            this.source = sourceObject;
            this.type = sourceObject.GetType();
            this.bf = BindingFlags.Instance | BindingFlags.NonPublic;
        }

        /// <summary>
        /// Builds the source with the type's public parameterless constructor.
        /// Assembly.CreateInstance returns null when typeName is not found, and the chained
        /// constructor then throws.
        /// </summary>
        public ReflectObject(Assembly assembly, string typeName)
            : this(CreateSource(assembly, typeName, true))
        {


        }

        /// <summary>
        /// Builds the source with the public instance constructor whose parameters fit args. A call
        /// with no extra arguments binds to the two-argument constructor instead.
        /// </summary>
        public ReflectObject(Assembly assembly, string typeName, params Object[] args)
            : this(CreateSource(assembly, typeName, args))
        {

        }
        public object Source
        {
            get
            {
                return source;
            }
        }
        /// <summary>
        /// The base version maps null to null and throws NotImplementedException, naming the
        /// source's type, for anything else, so producing a wrapper needs an override.
        /// </summary>
        internal virtual object CreateInstance(object source)
        {
            if (source == null) return null;
            throw new NotImplementedException(source.GetType().ToString());
        }
        /// <summary>
        /// Throws NotImplementedException for every type, with that type in the message.
        /// </summary>
        internal static Type GetSourceType(Type type)
        {
            throw new NotImplementedException(string.Format("GetSourceType([{0}]) Fail", type));
        }
        /// <summary>
        /// isPlubic chooses between Public and NonPublic constructors. typeName is matched
        /// case-sensitively, and no constructor arguments are passed.
        /// </summary>
        internal static object CreateSource(Assembly assembly, string typeName, bool isPlubic)
        {
            BindingFlags bf = BindingFlags.Instance | BindingFlags.CreateInstance;
            if (isPlubic)
                bf |= BindingFlags.Public;
            else
                bf |= BindingFlags.NonPublic;

            return assembly.CreateInstance(typeName, false, bf, null, null, CultureInfo.CurrentCulture, null);
        }
        /// <summary>
        /// Only public instance constructors are searched, and the binder picks the one whose
        /// parameters fit args.
        /// </summary>
        internal static object CreateSource(Assembly assembly, string typeName, object[] args)
        {
            var source = assembly.CreateInstance(typeName,
                   false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance,
                   null, args, CultureInfo.CurrentCulture, null);

            return source;
        }
        /// <summary>
        /// The caller supplies every binding flag, so bf must include Instance, CreateInstance and
        /// the constructor's visibility for it to be found.
        /// </summary>
        internal static object CreateSource(Assembly assembly, string typeName, BindingFlags bf, object[] args)
        {
            var source = assembly.CreateInstance(typeName,
                   false, bf,
                   null, args, CultureInfo.CurrentCulture, null);

            return source;
        }
        /// <summary>
        /// Maps a local enum value to the same-named enum in the designer assembly:
        /// value.ToString() is parsed against the target type, so member names must match on both
        /// sides. A combined flags value such as "A, B" parses to the combined target value. Any
        /// other enum type throws NotImplementedException.
        /// </summary>
        internal static object CreateSourceEnum(object value)
        {
            Type type;
            if (value is ValidationErrorType)
            {
                type = GetType("Microsoft.VisualStudio.ORDesigner.Common.ValidationErrorType");
            }
            else if (value is CLSValidationOptions)
            {
                type = GetType("Microsoft.VisualStudio.ORDesigner.Common.CLSValidationOptions");
            }
            else if (value is AccessModifier)
            {
                type = GetType("LinqToSqlShared.DbmlObjectModel.AccessModifier");
            }
            else
            {
                throw new NotImplementedException("CreateSourceEnum[" + value.GetType() + "]");
            }
            return Enum.Parse(type, value.ToString());
        }
        /// <summary>
        /// Static with a parameter, so inside this class GetType(string) searches the designer
        /// assembly instead of calling object.GetType. An unknown name yields null, which makes
        /// Enum.Parse throw.
        /// </summary>
        internal static Type GetType(string name)
        {
            return Assemblies.ORDesignerDsl.GetType(name);
        }
        protected object GetProperty(string name)
        {
            return this.type.InvokeMember(name,
                bf | BindingFlags.GetProperty, null, this.source, null);
        }
        /// <summary>
        /// Ignores the cached flags and reads a public instance property.
        /// </summary>
        protected object GetPublicProperty(string name)
        {
            var bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;
            return this.type.InvokeMember(name, bf, null, this.source, null);
        }

        protected object GetNonePublicField(string name)
        {
            return this.type.InvokeMember(name,
                bf | BindingFlags.GetField, null, this.source, null);
        }


        protected object GetPublicField(string name)
        {
            return this.type.InvokeMember(name,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField, null, this.source, null);
        }


        /// <summary>
        /// Writes a non-public instance field. The value must be assignable to the field's type, or
        /// the call throws.
        /// </summary>
        protected object SetField(string name, object value)
        {
            return this.source.GetType().InvokeMember(name,
                                                  BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetField,
                                                  null, this.source, new object[] { value });
        }
        public void SetPublicField(string name, object value)
        {
            this.source.GetType().InvokeMember(name,
                                                  BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetField,
                                                  null, this.source, new object[] { value });
        }

        /// <summary>
        /// Unwraps a ReflectObject to its Source before setting. A null wrapper becomes a single
        /// null argument (new object[1]), so the property is set to null rather than invoked with
        /// no arguments.
        /// </summary>
        protected object SetProperty(string name, ReflectObject value)
        {
            var setingValue = value == null ? new object[1] : new object[] { value.Source };
            return this.source.GetType().InvokeMember(name,
                                            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty,
                                            null, this.source, setingValue);
        }
        protected object SetProperty(string name, object value)
        {
            return this.source.GetType().InvokeMember(name,
                                                  BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty,
                                                  null, this.source, new object[] { value });
        }
        protected void SetPublicProperty(string name, object value)
        {
            this.source.GetType().InvokeMember(name,
                                                  BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
                                                  null, this.source, new object[] { value });
        }

        #region public method

        /// <summary>
        /// Two non-null wrappers are equal only when they hold the very same source object, because
        /// == on object compares references. Two nulls are equal, and a null and a non-null are
        /// not. Example: two wrappers around one instance are ==, but wrappers around two
        /// equal-valued copies are not.
        /// </summary>
        public static bool operator ==(ReflectObject object1, ReflectObject object2)
        {
            if (!ReferenceEquals(object1, null) && !ReferenceEquals(object2, null))
            {

                return object1.Source == object2.Source;
            }
            if (ReferenceEquals(object1, null) && ReferenceEquals(object2, null))
                return true;
            return false;
        }
        public static bool operator !=(ReflectObject object1, ReflectObject object2)
        {
            return !(object1 == object2);
        }
        public override bool Equals(object obj)
        {
            if (!ReferenceEquals(this, null) && !ReferenceEquals(obj, null) && obj is ReflectObject)
            {
                return this.Source == ((ReflectObject)obj).Source;
            }
            if (ReferenceEquals(this, null) && ReferenceEquals(obj, null))
                return true;
            return false;
        }
        /// <summary>
        /// Matches Equals, because equal wrappers share one source and therefore one hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Source.GetHashCode();
        }
        #endregion
        #region public method
        /// <summary>
        /// Calls a non-public instance method by name, and args select the overload. An exception
        /// thrown by the target method surfaces wrapped in TargetInvocationException.
        /// </summary>
        public object InvokeNonePublicMethod(string methodName, params object[] args)
        {
            var bf = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            return this.type.InvokeMember(methodName, bf, null, this.source, args);
        }
        /// <summary>
        /// Public counterpart of InvokeNonePublicMethod. The result comes back as object, and the
        /// caller casts it.
        /// </summary>
        public object InvokePublicMethod(string methodName, params object[] args)
        {
            var bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;
            var value = this.type.InvokeMember(methodName, bf, null, this.source, args);
            return value;
        }
        #endregion
    }
}
