/*
 * Receives UCP client callbacks and forwards them to a UciEvents sink. Connection errors become
 * UciConnectionFailedException, connection state is passed on as a bool, and call and fax state
 * maps are converted from java.util.Map to IDictionary before delivery.
 */
using de.cyteren.integration.uci.ucp.v21.client;
using de.cyteren.integration.uci.ucp.v20;
using java.util;
using de.cyteren.integration.uci.net.v21.client.ucp.utils;
using de.cyteren.integration.uci.net.v21.client.events.interfaces;
using Cyteren.Validate;

namespace de.cyteren.integration.uci.net.v21.client.ucp {
    internal class UcpClientAdapter : UcpClient, UcpClientConnection, UcpClientCommunicationCall, UcpClientCommunicationFax, de.cyteren.integration.uci.v21.client.UciProxyConnectionEvents {

        private UciEvents uciEvents;

        internal UcpClientAdapter(UciEvents uciEvents) {
            Validate.NotNull(uciEvents, "uciEvents");
            this.uciEvents = uciEvents;
        }
        #region UciProxyConnectionEvents

        public void receiveConnectionError(de.cyteren.integration.uci.v21.client.UcpConnectionFailedException e) {
            // Unlike the request-side connection adapter, this keeps the caught UCP exception
            // itself as the inner exception, copying its code and message.
            UciConnectionFailedException exception = new UciConnectionFailedException(e.getCode(), e.getMessage(), e);
            uciEvents.ReceiveConnectionError(exception);
        }

        public void receiveConnectionState(bool connectionAvailable) {
            uciEvents.ReceiveConnectionState(connectionAvailable);
        }

        public void reset() {
        }

        #endregion

        #region UcpClientCommunicationCall

        public void receiveCallState(Map callProperties) {
            // ConversionUtils turns the Java map into a .NET dictionary, so UciEvents receives no
            // java.util types from these callbacks.
            uciEvents.ReceiveCallState(ConversionUtils.ConvertMapToIDictionary(callProperties));
        }
        #endregion

        #region UcpClientCommunicationFax

        public void receiveFaxState(Map faxProperties) {
            uciEvents.ReceiveFaxState(ConversionUtils.ConvertMapToIDictionary(faxProperties));
        }

        #endregion


    }
}
