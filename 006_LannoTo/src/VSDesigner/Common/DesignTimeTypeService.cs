/*
 * Declares a callback that receives the designer event service, and a batching contract in which
 * StartBatch and EndBatch bracket a batch of work.
 */
using System.Diagnostics.CodeAnalysis;

namespace LannoTo.VSDesigner.Common
{
    internal delegate void DesignerServiceAvailableCallback(System.ComponentModel.Design.IDesignerEventService designerEventService);
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces", Justification = "Not really empty, just not implemented by all classes implementing the interface.")]
    internal interface IBatchingSupport
    {
        void EndBatch();
        void StartBatch();
    }
}
