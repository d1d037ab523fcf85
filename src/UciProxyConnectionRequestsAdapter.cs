/*
 * Presents the UCP proxy connection through the .NET client's UciProxyConnectionRequests
 * interfaces by delegating open, asynchronous open, close and state queries to the wrapped
 * connection given at construction. Only the synchronous Open translates a failure: it logs a
 * UcpConnectionFailedException and throws a UciConnectionFailedException in its place. The other
 * three calls pass through unchanged.
 */
using de.cyteren.integration.uci.net.v21.client.ucp.utils;
using de.cyteren.integration.uci.net.v21.client.requests;
using de.cyteren.integration.uci.v21.client;
using log4net;
using Cyteren.Validate;

namespace de.cyteren.integration.uci.net.v21.client.ucp {
    /// <summary>
    ///  UciProxyConnectionRequests for the UCP Wrapper.
    /// </summary>
    internal class UciProxyConnectionRequestsAdapter : de.cyteren.integration.uci.net.v21.client.requests.UciProxyConnectionRequests, UciProxyConnectionManipulationRequests, UciProxyConnectionInformationRequests {

        private static readonly ILog log = LogManager.GetLogger(typeof(UciProxyConnectionRequestsAdapter));
        private de.cyteren.integration.uci.v21.client.UciProxyConnectionRequests uciProxyConnectionRequests;

        internal UciProxyConnectionRequestsAdapter(de.cyteren.integration.uci.v21.client.UciProxyConnectionRequests uciProxyConnectionRequests) {
            Validate.NotNull(uciProxyConnectionRequests);
            this.uciProxyConnectionRequests = uciProxyConnectionRequests;
        }

        public void Open() {
            try {
                uciProxyConnectionRequests.open();
            } catch (UcpConnectionFailedException e) {
                ConversionUtils.LogExceptionConversion(e, log);
                // Code and message are copied from the caught exception, and its cause, not the
                // caught exception itself, becomes the inner exception.
                throw new UciConnectionFailedException(e.getCode(), e.getMessage(), e.getCause());
            }
        }

        public void OpenAsync() {
            uciProxyConnectionRequests.openAsync();
        }

        public void Close() {
            uciProxyConnectionRequests.close();
        }

        public bool GetConnectionState() {
            return uciProxyConnectionRequests.getConnectionState();
        }
    }
}
