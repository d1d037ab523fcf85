using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using log4net;
using Cyteren.Validate;
using de.cyteren.integration.uci.net.v21.client.events.interfaces;
using de.cyteren.integration.uci.net.v21.client.ucp;

namespace de.cyteren.integration.uci.net.v21.client.impl {
    /// <summary>
    /// Passes each event on to its target on a background thread, one at a time and in the order
    /// received, so that no handler runs on the gateway's thread.
    /// </summary>
    public class UciEventsAsyncCaller : UciEvents {

        private static readonly ILog log = LogManager.GetLogger(typeof(UciEventsAsyncCaller));
        private readonly UciEvents target;
        private readonly object queueLock = new object();
        /// <summary>
        /// The last event queued; each event is run as a continuation of the one before it.
        /// </summary>
        private Task last = Task.CompletedTask;

        public UciEventsAsyncCaller(UciEvents target) {
            Validate.NotNull(target, "target");
            this.target = target;
        }

        public void ReceiveConnectionError(UciConnectionFailedException e) {
            Enqueue(() => target.ReceiveConnectionError(e));
        }

        public void ReceiveConnectionState(bool connectionAvailable) {
            Enqueue(() => target.ReceiveConnectionState(connectionAvailable));
        }

        public void ReceiveCallState(IDictionary<string, object> callProperties) {
            Enqueue(() => target.ReceiveCallState(callProperties));
        }

        public void ReceiveFaxState(IDictionary<string, object> faxProperties) {
            Enqueue(() => target.ReceiveFaxState(faxProperties));
        }

        private void Enqueue(Action call) {
            lock (queueLock) {
                last = last.ContinueWith(_ => {
                    try {
                        call();
                    } catch (Exception e) {
                        // A failing handler must not stop the events after it.
                        log.Error("An event handler failed", e);
                    }
                }, TaskScheduler.Default);
            }
        }
    }
}
