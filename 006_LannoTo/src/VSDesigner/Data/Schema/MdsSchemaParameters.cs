/*
 * Holds provider parameter objects and hands them out as IDBSchemaParameter wrappers of type T.
 * The constructor stores each raw parameter both in a name dictionary and in a list that keeps
 * source order. Every indexer and enumerator then creates a fresh T from the stored server and
 * parameter on each access, so two reads of the same position return distinct wrapper objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsSchemaParameters<T> : MdsSchemaCollection, IDBSchemaParameters where T : IDBSchemaParameter
    {
        private readonly Dictionary<string, IVsDataParameter> parameters;
        private readonly List<IVsDataParameter> parametersIndexed;
        private readonly IDBSchemaServer server;

        /// <summary>
        /// Constructor that operates over ADO.NET 2.0 style IEnumerable collections
        /// </summary>
        /// <param name="server"></param>
        /// <param name="arr"></param>
        public MdsSchemaParameters(IDBSchemaServer server, IEnumerable<IVsDataParameter> arr)
        {
            if (server == null)
                throw new ArgumentNullException("server");

            this.server = server;

            parameters = new Dictionary<string, IVsDataParameter>();
            parametersIndexed = new List<IVsDataParameter>();
            if (arr != null)
            {
                foreach (IVsDataParameter parameter in arr)
                {
                    // A duplicate parameter name throws ArgumentException here and a null name
                    // throws ArgumentNullException.
                    parameters.Add(parameter.Name, parameter);
                    parametersIndexed.Add(parameter);
                }
            }
        }

        #region IDBSchemaCollection Members

        public override void CopyTo(Array array, int index)
        {
            // perform default array checks
            DoCopyToChecks(array, index, typeof (MdsSchemaParameter));

            // CopyTo goes through the integer indexer, so it creates a new wrapper for each
            // element it copies.
            int c = this.Count;
            for (int i = 0; i < c; i++)
                array.SetValue(this[i], i + index);
        }

        /// <summary>
        /// T is built by reflection with (server, parameter), so it needs a public constructor
        /// taking those arguments.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            foreach (IVsDataParameter parameter in parametersIndexed)
                yield return Activator.CreateInstance(typeof (T), new object[] {server, parameter});
        }

        public override int Count
        {
            get { return parameters.Count; }
        }

        #endregion

        #region IDBSchemaParameters Members

        public IDBSchemaParameter this[int index]
        {
            get
            {
                // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the list.
                return (IDBSchemaParameter) (Activator.CreateInstance(typeof (T), new object[] {server, parametersIndexed[index]}));
            }
        }

        public IDBSchemaParameter this[string key]
        {
            get
            {
                // An unknown name throws KeyNotFoundException, unlike the constraints collection,
                // which returns null.
                return (IDBSchemaParameter) (Activator.CreateInstance(typeof (T), new object[] {server, parameters[key]}));
            }
        }

        #endregion

        #region ICollection Members

        public override object SyncRoot
        {
            // Locks on the dictionary's SyncRoot rather than on this collection.
            get { return ((ICollection) parameters).SyncRoot; }
        }

        #endregion

        #region IEnumerable<IDBSchemaParameter> Members

        IEnumerator<IDBSchemaParameter> IEnumerable<IDBSchemaParameter>.GetEnumerator()
        {
            foreach (IVsDataParameter parameter in parametersIndexed)
                yield return (IDBSchemaParameter) (Activator.CreateInstance(typeof (T), new object[] {server, parameter}));
        }

        #endregion

    }

    /// <summary>
    /// Uses MdsSchemaParameter, which has the (server, parameter) constructor that the base class's
    /// reflection calls require.
    /// </summary>
    internal class MdsSchemaParameters : MdsSchemaParameters<MdsSchemaParameter>
    {
        public MdsSchemaParameters(IDBSchemaServer server, IEnumerable<IVsDataParameter> arr)
            : base(server, arr)
        {
        }
    }
}
