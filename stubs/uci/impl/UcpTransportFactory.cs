// Stand-in for the transport factory of the maker's Java UCI client library, as IKVM shows it; the
// library is not to be had here. Instead of a network connection it reaches the ClientGateway
// stand-in started at the same host and port.
using Stubs;

namespace de.cyteren.integration.uci.v21.client.transport {
    public class UcpTransportFactory {
        private readonly string host;
        private readonly int port;

        public UcpTransportFactory(string host, int port) {
            this.host = host;
            this.port = port;
        }

        internal ClientGateway connect() {
            ClientGateway gateway = ClientGateway.find(host, port);
            if (gateway == null) {
                throw new UcpConnectionFailedException(1, "No ClientGateway answers at " + host + ":" + port + ".", null);
            }
            return gateway;
        }
    }
}
