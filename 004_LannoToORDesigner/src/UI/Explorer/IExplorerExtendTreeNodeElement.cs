/*
 * Exposes a Name and a NameChanged handler, held as a settable property rather than an event.
 */
using System;

namespace LannoTo.ORDesigner.UI.Explorer
{
    internal interface IExplorerExtendTreeNodeElement
    {
		string Name { get; }
		EventHandler<EventArgs> NameChanged { get; set; }
    }
}
