using System;
using de.cyteren.integration.uci.net.v210;

namespace de.cyteren.integration.uci.net.v21.client.ucp {
    /// <summary>
    /// Thrown or reported when the connection or login to the UCI failed.
    /// </summary>
    public class UciConnectionFailedException : UciException {

        public UciConnectionFailedException(int code, string message, Exception cause) : base(message, cause) {
            Code = code;
        }

        /// <summary>
        /// The failure code of the UCI, which tells failure reasons apart.
        /// </summary>
        public int Code { get; }
    }
}
