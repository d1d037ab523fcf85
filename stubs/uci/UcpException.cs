// Stand-in for the exceptions and connection interfaces of the maker's Java UCI client library,
// as IKVM shows them; the library is not to be had here.
using System;

namespace de.cyteren.integration.uci.ucp.v20 {
    public class UcpException : Exception {

        public UcpException(string message, Exception cause) : base(message, cause) {
        }

        public string getMessage() {
            return Message;
        }

        public Exception getCause() {
            return InnerException;
        }
    }

    public class UcpNotConnectedException : UcpException {

        public UcpNotConnectedException(string message, Exception cause) : base(message, cause) {
        }
    }
}

namespace de.cyteren.integration.uci.v21.client {
    using de.cyteren.integration.uci.ucp.v20;

    public class UcpConnectionFailedException : UcpException {
        private readonly int code;

        public UcpConnectionFailedException(int code, string message, Exception cause) : base(message, cause) {
            this.code = code;
        }

        public int getCode() {
            return code;
        }
    }

    public interface UciProxyConnectionRequests {
        void open();
        void openAsync();
        void close();
        bool getConnectionState();
    }

    public interface UciProxyConnectionEvents {
        void receiveConnectionError(UcpConnectionFailedException e);
        void receiveConnectionState(bool connectionAvailable);
        void reset();
    }
}
