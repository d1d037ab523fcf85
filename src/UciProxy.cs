using System;
using System.Collections.Generic;
using de.cyteren.integration.uci.net.v210.requests;
using de.cyteren.integration.uci.net.v21.client.requests;
using de.cyteren.integration.uci.net.v21.client.ucp;

namespace de.cyteren.integration.uci.net.v21.client {
    /// <summary>
    /// A proxy for the communication with the CYTEREN Client Gateway. Obtain one from UciProxyFactory.
    /// </summary>
    public interface UciProxy : UciClientRequests, UciProxyConnectionRequests {
    }

    /// <summary>
    /// A proxy that also raises the events of the UCI. Handlers run on a background thread.
    /// </summary>
    public interface UciProxyWithEvents : UciProxy {
        event Action<UciConnectionFailedException> ConnectionError;
        event Action<bool> ConnectionState;
        event Action<IDictionary<string, object>> CallState;
        event Action<IDictionary<string, object>> FaxState;
    }
}
