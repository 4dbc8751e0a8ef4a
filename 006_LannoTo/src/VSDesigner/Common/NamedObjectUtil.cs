/*
 * Static helpers that look up, list and subtract groups of named objects by name. The public
 * overloads accept arrays or INamedObjectCollection values and pass them to private versions that
 * take ICollection. The Find and Minus overloads always pass ignoreCase as false. Minus calls Find
 * on the second group once for each element of the first.
 */
using System.Collections;
using System.Collections.Generic;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Common
{
    internal class NamedObjectUtil
    {
        public NamedObjectUtil()
        { }

        public static INamedObject Find(INamedObject[] arr, string name)
        {
            return Find(arr, name, false);
        }

        public static INamedObject Find(INamedObjectCollection coll, string name)
        {
            return Find(coll, name, false);
        }

        /// <summary>
        /// Walks the collection in order and returns the first element whose Name matches, or null
        /// when nothing matches or the collection is empty. Any element that is not an
        /// INamedObject, including a null element, raises InternalException.
        /// </summary>
        private static INamedObject Find(ICollection coll, string name, bool ignoreCase)
        {
            IEnumerator enumerator = coll.GetEnumerator();
            while (enumerator.MoveNext())
            {
                INamedObject obj = enumerator.Current as INamedObject;
                if (obj == null)
                    throw new InternalException("Named object collection holds something that is not a named object", 2);

                if (StringUtil.EqualValue(obj.Name, name, ignoreCase))
                    return obj;
            }

            return null;
        }

        public static string[] GetNames(INamedObject[] arr)
        {
            return GetNames((ICollection)arr);
        }

        public static string[] GetNames(INamedObjectCollection coll)
        {
            return GetNames((ICollection)coll);
        }

        private static string[] GetNames(ICollection coll)
        {
            // The array is sized from Count before the loop, and names keep the enumeration order.
            string[] names = new string[coll.Count];
            int i = 0;
            foreach (INamedObject obj in coll)
                names[i++] = obj.Name;

            return names;
        }

        public static string[] Minus(INamedObjectCollection first, INamedObjectCollection second)
        {
            return Minus(first, second, false);
        }

        public static string[] Minus(INamedObject[] first, INamedObject[] second)
        {
            return Minus(first, second, false);
        }

        public static string[] Minus(INamedObjectCollection first, INamedObject[] second)
        {
            return Minus(first, second, false);
        }

        public static string[] Minus(INamedObject[] first, INamedObjectCollection second)
        {
            return Minus(first, (ICollection)second, false);
        }

        /// <summary>
        /// Returns the names from first that have no same-named object in second, in first's order.
        /// If first holds duplicate names, the result keeps them. For example, names A, B, C minus
        /// B gives A, C. Second is scanned again for every element of first.
        /// </summary>
        private static string[] Minus(ICollection first, ICollection second, bool ignoreCase)
        {
            ArrayList names = new ArrayList();
            IEnumerator enumerator = first.GetEnumerator();
            while (enumerator.MoveNext())
            {
                INamedObject obj = enumerator.Current as INamedObject;
                if (obj == null)
                    throw new InternalException("Named object collection holds something that is not a named object", 2);

                if (Find(second, obj.Name, ignoreCase) == null)
                    names.Add(obj.Name);
            }

            return (string[])names.ToArray(typeof(string));
        }
    }
}
