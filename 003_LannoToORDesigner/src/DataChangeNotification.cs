/*
 * Relays data-object add, change and delete notifications from a connection's service provider as
 * one DataChanged event. The constructor subscribes at once when a provider is given, and Dispose
 * removes the same three handlers. If no change-events service is found or subscribing throws, the
 * notifier field stays null. No events are then raised, so callers see silence rather than an
 * exception.
 */
namespace LannoTo.ORDesigner
{
    using Microsoft.VisualStudio.Data.Services;
    using System;
    using System.ComponentModel.Design;

    internal class DataChangeNotification : IDisposable
    {
        /// <summary>
        /// Held so that unsubscribing targets the same object that was subscribed to; null means
        /// this instance is not listening.
        /// </summary>
        private IVsDataObjectChangeEvents _ChangeNotifier;
        private IServiceProvider _ConnectionServiceProvider;

        public event EventHandler DataChanged;

        public DataChangeNotification(IServiceProvider ConnectionServiceProvider)
        {
            // With a null provider the instance never listens, and Dispose does nothing.
            if (ConnectionServiceProvider != null)
            {
                this._ConnectionServiceProvider = ConnectionServiceProvider;
                this.StartListening();
            }
        }

        /// <summary>
        /// One handler serves all three event kinds, which the language allows because each
        /// argument type derives from DataObjectEventArgs.
        /// </summary>
        private void ChangeNotifier_AnyChange(object sender, DataObjectEventArgs e)
        {
            this.OnDataChanged(sender, e);
        }

        public void Dispose()
        {
            this.StopListening();
        }

        internal void OnDataChanged(object sender, EventArgs arg)
        {
            if (this.DataChanged != null)
            {
                this.DataChanged(sender, arg);
            }
        }

        private void StartListening()
        {
            this._ChangeNotifier = new ServiceInstance(this._ConnectionServiceProvider).DataObjectChangeEvents;
            if (this._ChangeNotifier != null)
            {
                try
                {
                    this._ChangeNotifier.ObjectAdded += new EventHandler<DataObjectAddedEventArgs>(this.ChangeNotifier_AnyChange);
                    this._ChangeNotifier.ObjectChanged += new EventHandler<DataObjectChangedEventArgs>(this.ChangeNotifier_AnyChange);
                    this._ChangeNotifier.ObjectDeleted += new EventHandler<DataObjectDeletedEventArgs>(this.ChangeNotifier_AnyChange);
                }
                catch (Exception)
                {
                    // On failure the field is cleared, so StopListening skips this notifier
                    // entirely.
                    this._ChangeNotifier = null;
                }
            }
        }

        private void StopListening()
        {
            if (this._ChangeNotifier != null)
            {
                try
                {
                    // Removing works with new delegate instances because delegate equality
                    // compares target and method.
                    this._ChangeNotifier.ObjectAdded -= new EventHandler<DataObjectAddedEventArgs>(this.ChangeNotifier_AnyChange);
                    this._ChangeNotifier.ObjectChanged -= new EventHandler<DataObjectChangedEventArgs>(this.ChangeNotifier_AnyChange);
                    this._ChangeNotifier.ObjectDeleted -= new EventHandler<DataObjectDeletedEventArgs>(this.ChangeNotifier_AnyChange);
                    this._ChangeNotifier = null;
                }
                catch (Exception exception)
                {
                    // Errors while unsubscribing are logged rather than thrown, and the field then
                    // keeps its reference.
                    DiagramUtils.LogError(exception);
                }
            }
        }
    }
}
