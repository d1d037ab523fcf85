// Stand-in for the connection of the maker's Java UCI client library, as IKVM shows it; the
// library is not to be had here. It connects to the ClientGateway stand-in.
using System.Threading.Tasks;
using de.cyteren.integration.uci.ucp.v20;
using de.cyteren.integration.uci.ucp.v21.client;
using de.cyteren.integration.uci.v21.client.transport;
using Stubs;

namespace de.cyteren.integration.uci.v21.client.impl {
    public interface UcpServerProvider {
        /// <summary>
        /// The gateway of an open connection; UcpNotConnectedException when it is not open.
        /// </summary>
        object getUcpServer();
    }

    public class UcpConnection : UcpServerProvider, UciProxyConnectionRequests {
        private readonly UcpTransportFactory ucpTransportFactory;
        private readonly UcpClient client;
        private readonly UciProxyConnectionEvents events;
        private readonly object connectionLock = new object();
        private ClientGateway gateway;

        internal UcpConnection(UcpTransportFactory ucpTransportFactory, UcpClient client, UciProxyConnectionEvents events) {
            this.ucpTransportFactory = ucpTransportFactory;
            this.client = client;
            this.events = events;
        }

        public void open() {
            lock (connectionLock) {
                if (gateway == null) {
                    ClientGateway reached = ucpTransportFactory.connect();
                    if (client != null) {
                        reached.register(client);
                    }
                    gateway = reached;
                }
            }
            events?.receiveConnectionState(true);
        }

        public void openAsync() {
            Task.Run(() => {
                try {
                    open();
                } catch (UcpConnectionFailedException e) {
                    events?.receiveConnectionError(e);
                }
            });
        }

        public void close() {
            lock (connectionLock) {
                if (gateway != null && client != null) {
                    gateway.unregister(client);
                }
                gateway = null;
            }
            events?.receiveConnectionState(false);
        }

        public bool getConnectionState() {
            lock (connectionLock) {
                return gateway != null;
            }
        }

        public object getUcpServer() {
            lock (connectionLock) {
                if (gateway == null) {
                    throw new UcpNotConnectedException("The connection to the ClientGateway is not open.", null);
                }
                return gateway;
            }
        }
    }
}
