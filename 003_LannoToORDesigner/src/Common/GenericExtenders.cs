/*
 * Loads extender entries from the subkeys of a registry location under HKEY_LOCAL_MACHINE, with
 * lookup by Guid, by name and by position. The list is built lazily on the first Nodes read, which
 * calls GetNodes. Each subkey goes through GetNodeInfo, and subkeys that throw or lack a name or
 * service id are left out. A Node can then resolve its service from a code generator service
 * provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using LannoTo.VSDesigner;

namespace LannoTo.ORDesigner.Common
{
    internal class GenericExtenders : IEnumerable<GenericExtenders.Node>
    {
        /// <summary>
        /// This is the longest property value kept; longer registry strings are cut to their first
        /// 1024 characters.
        /// </summary>
        public const int PROPERTY_MAX_LENGTH = 1024;

        private List<Node> _Nodes;
        private readonly string[] _propertyNames;
        private readonly string _servicePropertyName;

        /// <summary>
        /// Both strings must be non-empty. If propertyNames is null, nodes get no Properties
        /// dictionary.
        /// </summary>
        public GenericExtenders(string registryRoot, string servicePropertyName, string[] propertyNames)
        {
            if (string.IsNullOrEmpty(registryRoot))
                throw new ArgumentException("registryLocation");
            if (string.IsNullOrEmpty(servicePropertyName))
                throw new ArgumentException("servicePropertyName");

            RegistryLocation = registryRoot;
            _servicePropertyName = servicePropertyName;
            _propertyNames = propertyNames;
        }

        private Node GetNodeInfo(RegistryKey key)
        {
            try
            {
                Node node = new Node { IdName = RegistryUtils.GetKeyName(key.Name) };
                node.Id = RegistryUtils.GetGuid(node.IdName);
                if (_propertyNames != null)
                {
                    node.Properties = new Dictionary<string, string>(_propertyNames.Length);
                    foreach (string propertyName in _propertyNames)
                    {
                        string value = key.GetValue(propertyName) as string;
                        if (value != null)
                        {
                            // E.g. a 1500-character value is stored as its first 1024 characters.
                            // Non-string values are skipped because of the as cast.
                            value = value.Substring(0, Math.Min(PROPERTY_MAX_LENGTH, value.Length));
                            node.Properties.Add(propertyName, value);
                        }
                    }
                }
                string serviceId = key.GetValue(_servicePropertyName) as string;
                node.ServiceId = RegistryUtils.GetGuid(serviceId);
                // An entry needs both a name and a non-empty service id. Any other entry, or any
                // exception while reading, yields null, and the caller drops it.
                if (string.IsNullOrEmpty(node.IdName) || RegistryUtils.IsEmptyGuid(node.ServiceId))
                    return null;
                return node;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void GetNodes()
        {
            // Assigned before any early return, so a missing or unreadable root leaves an empty
            // list that stays cached; Nodes will not retry the load.
            Nodes = new List<Node>();
            string location = RegistryLocation;
            if (string.IsNullOrEmpty(location))
                return;

            RegistryKey rootKey;
            try
            {
                rootKey = Registry.LocalMachine.OpenSubKey(location, false);
            }
            catch (Exception)
            {
                return;
            }

            if (rootKey != null && rootKey.SubKeyCount != 0)
            {
                foreach (RegistryKey subKey in RegistryUtils.GetNodeSubKeys(rootKey, false))
                {
                    Node node = GetNodeInfo(subKey);
                    if (node != null)
                        Nodes.Add(node);
                }
            }
        }

        IEnumerator<Node> IEnumerable<Node>.GetEnumerator()
        {
            return Nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Nodes.GetEnumerator();
        }

        public Node this[Guid Id]
        {
            get
            {
                if (Nodes != null && !RegistryUtils.IsEmptyGuid(Id))
                {
                    foreach (Node node in Nodes)
                    {
                        // Returns the first node whose Id matches. An empty Guid never matches.
                        if (Id.CompareTo(node.Id) == 0)
                            return node;
                    }
                }
                return null;
            }
        }

        public Node this[string IdName]
        {
            get
            {
                if (Nodes != null && !string.IsNullOrEmpty(IdName))
                {
                    foreach (Node node in Nodes)
                    {
                        // Returns the first node whose name matches through StringUtil.EqualValue.
                        // A null or empty name returns null.
                        if (StringUtil.EqualValue(node.IdName, IdName, true))
                            return node;
                    }
                }
                return null;
            }
        }

        public Node this[int index]
        {
            get
            {
                if (Nodes != null && Nodes.Count > index)
                    return Nodes[index];
                return null;
            }
        }

        public List<Node> Nodes
        {
            get
            {
                // Lazy load. Setting Nodes to null through the internal setter forces a reload on
                // the next read.
                if (_Nodes == null)
                    GetNodes();
                return _Nodes;
            }
            internal set
            {
                _Nodes = value;
            }
        }

        public string RegistryLocation
        {
            get;
            private set;
        }

        public class Node
        {
            public Guid Id;
            public string IdName;
            public Dictionary<string, string> Properties;
            public Guid ServiceId;

            public object GetService(CodeGenerator.ServiceProvider sp)
            {
                return GetService<object>(sp);
            }

            /// <summary>
            /// Returns null when there is no provider, when ServiceId is empty, or when the service
            /// is not a T.
            /// </summary>
            public T GetService<T>(CodeGenerator.ServiceProvider sp) where T : class
            {
                if (sp != null && !RegistryUtils.IsEmptyGuid(ServiceId))
                    return sp.GetService(ServiceId) as T;
                return default(T);
            }
        }
    }
}
