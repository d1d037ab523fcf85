namespace de.cyteren.integration.uci.net.v21.client.requests {
    /// <summary>
    /// Opens and closes the proxy's connection to the UCI.
    /// </summary>
    public interface UciProxyConnectionManipulationRequests {
        void Open();
        void OpenAsync();
        void Close();
    }

    public interface UciProxyConnectionInformationRequests {
        bool GetConnectionState();
    }

    public interface UciProxyConnectionRequests : UciProxyConnectionManipulationRequests, UciProxyConnectionInformationRequests {
    }
}
