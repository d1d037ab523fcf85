using System.Collections.Generic;
using de.cyteren.integration.uci.net.v21.client.ucp;

namespace de.cyteren.integration.uci.net.v21.client.events.interfaces {
    /// <summary>
    /// Receives the events of the UCI as .NET types.
    /// </summary>
    public interface UciEvents {
        void ReceiveConnectionError(UciConnectionFailedException e);
        void ReceiveConnectionState(bool connectionAvailable);
        void ReceiveCallState(IDictionary<string, object> callProperties);
        void ReceiveFaxState(IDictionary<string, object> faxProperties);
    }
}
