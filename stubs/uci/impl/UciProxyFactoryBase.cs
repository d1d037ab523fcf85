// Stand-in for the proxy factory base of the maker's Java UCI client library, as IKVM shows it;
// the library is not to be had here.
using System;
using System.IO;
using Cyteren.Validate;
using de.cyteren.integration.uci.ucp.v21.client;
using de.cyteren.integration.uci.v21.client.transport;
using java.util;

namespace de.cyteren.integration.uci.v21.client.impl {
    /// <summary>
    /// Reads the address of the ClientGateway from Java properties and makes connections to it.
    /// Required properties: ucp.server.host and ucp.server.port.
    /// </summary>
    public abstract class UciProxyFactoryBase {
        private readonly UcpTransportFactory ucpTransportFactory;

        /// <summary>
        /// Reads uci.properties beside the program.
        /// </summary>
        protected UciProxyFactoryBase() : this(Path.Combine(AppContext.BaseDirectory, "uci.properties")) {
        }

        protected UciProxyFactoryBase(string filename) : this(ReadProperties(filename)) {
        }

        protected UciProxyFactoryBase(Map properties) : this(CreateTransportFactory(properties)) {
        }

        protected UciProxyFactoryBase(UcpTransportFactory ucpTransportFactory) {
            Validate.NotNull(ucpTransportFactory, "ucpTransportFactory");
            this.ucpTransportFactory = ucpTransportFactory;
        }

        /// <summary>
        /// Makes a connection and opens it, which logs in. client and events are null for a proxy
        /// without events. The ClientGateway stand-in checks no login.
        /// </summary>
        protected UcpConnection createUcpConnection(UcpClient client, UciProxyConnectionEvents events, string loginId, string password) {
            UcpConnection connection = new UcpConnection(ucpTransportFactory, client, events);
            connection.open();
            return connection;
        }

        private static Map ReadProperties(string filename) {
            string[] lines;
            try {
                lines = File.ReadAllLines(filename);
            } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
                throw new ValidationException("The properties file " + filename + " can neither be found nor loaded: " + e.Message, "filename");
            }
            Map properties = new HashMap();
            foreach (string line in lines) {
                string trimmed = line.Trim();
                int separator = trimmed.IndexOf('=');
                if (trimmed.StartsWith("#") || separator < 0) {
                    continue;
                }
                properties.put(trimmed.Substring(0, separator).Trim(), trimmed.Substring(separator + 1).Trim());
            }
            return properties;
        }

        private static UcpTransportFactory CreateTransportFactory(Map properties) {
            Validate.NotNull(properties, "properties");
            string host = properties.get("ucp.server.host") as string;
            string port = properties.get("ucp.server.port") as string;
            Validate.NotEmpty(host, "ucp.server.host");
            Validate.NotEmpty(port, "ucp.server.port");
            if (!int.TryParse(port, out int portNumber)) {
                throw new ValidationException("The property ucp.server.port is no number: " + port, "ucp.server.port");
            }
            return new UcpTransportFactory(host, portNumber);
        }
    }
}
