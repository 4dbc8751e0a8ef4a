// Stand-in for the data designer's reader of the Server Explorer drag payload (Microsoft.VSDesigner.Data.VS.DSRef):
// the "CF_DSREF" entry of a data object holds the tree of dropped objects (root, database nodes, items, fields).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.VSDesigner.Data.VS
{
    public class DSRef : IDisposable
    {
        private DSRefNode root;

        public DSRef(IDataObject dataObject)
        {
            root = dataObject.GetData("CF_DSREF") as DSRefNode ?? DSRefNode.Nil;
        }

        public DSRefNode GetRootNode()
        {
            return root;
        }

        public void Dispose()
        {
            root = DSRefNode.Nil;
        }
    }

    /// <summary>A node of the payload; the end of a child list is the nil node, not null. It goes through the clipboard serialized.</summary>
    [Serializable]
    public class DSRefNode
    {
        public static readonly DSRefNode Nil = new DSRefNode(0, null);

        private readonly List<DSRefNode> children = new List<DSRefNode>();
        private DSRefNode parent;

        public DSRefNode(int type, string name)
        {
            Type = type;
            Name = name;
            Properties = new Dictionary<Guid, object>();
        }

        public int Type { get; private set; }
        /// <summary>The object's name; for a database node, its connection string.</summary>
        public string Name { get; private set; }
        public string Owner { get; set; }
        public string AdoNetProviderName { get; set; }
        public IDictionary<Guid, object> Properties { get; private set; }

        public bool IsNil
        {
            get { return this == Nil; }
        }

        public DSRefNode FirstChild
        {
            get { return children.Count > 0 ? children[0] : Nil; }
        }

        public DSRefNode NextSibling
        {
            get
            {
                int index = parent == null ? -1 : parent.children.IndexOf(this);
                return index >= 0 && index + 1 < parent.children.Count ? parent.children[index + 1] : Nil;
            }
        }

        public DSRefNode AppendChild(DSRefNode child)
        {
            child.parent = this;
            children.Add(child);
            return child;
        }

        public object GetProperty(Guid guid)
        {
            object value;
            return Properties.TryGetValue(guid, out value) ? value : null;
        }
    }
}
