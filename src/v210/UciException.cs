using System;

namespace de.cyteren.integration.uci.net.v210 {
    /// <summary>
    /// The exception that a request of the UCI .NET client throws when the UCI reports a failure.
    /// </summary>
    public class UciException : Exception {

        public UciException(string message, Exception cause) : base(message, cause) {
        }
    }

    /// <summary>
    /// Thrown by a request that is made while the proxy is not connected to the UCI.
    /// </summary>
    public class UciNotConnectedException : UciException {

        public UciNotConnectedException(string message, Exception cause) : base(message, cause) {
        }
    }
}
