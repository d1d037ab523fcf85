/*
 * Checks how UciProxyFactory is configured and how proxies connect, close and reopen against the
 * gateway that GatewayTest starts. Settings come from the default properties file, a named file, a
 * dictionary or a transport factory. Missing or bad settings and logins are expected to throw
 * ValidationException. A gateway that cannot be reached is expected to give
 * UciConnectionFailedException, either thrown or raised as the ConnectionError event.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Cyteren.Validate;
using de.cyteren.integration.uci.net.v210;
using de.cyteren.integration.uci.net.v21.client;
using de.cyteren.integration.uci.net.v21.client.ucp;
using de.cyteren.integration.uci.v21.client.transport;
using Stubs;
using Xunit;

namespace Tests {
    public class ProxyTests : GatewayTest {

        [Fact]
        public void EachSourceOfPropertiesReachesTheGateway() {
            string file = Path.GetTempFileName();
            // The file contains a comment line and spaces around one '=', so the properties reader
            // is tested on both.
            File.WriteAllText(file, "# the test's gateway\nucp.server.host = localhost\nucp.server.port=" + port + "\n");
            // A second gateway at port 47100 has its own phone id, and the first assertion expects
            // the default properties file to reach this gateway rather than the test's own.
            ClientGateway atDefaultPort = new ClientGateway("localhost", 47100);
            atDefaultPort.addPhone("default-phone");
            atDefaultPort.start();
            try {
                Assert.Equal(new[] { "default-phone" }, UciProxyFactory.CreateFromDefaultPropertiesFile().CreateUciProxyWithoutEvents("user", "").GetPhoneIds());
                Assert.Equal(new[] { "phone-1" }, UciProxyFactory.CreateFromPropertiesFile(file).CreateUciProxyWithoutEvents("user", "").GetPhoneIds());
                Assert.Equal(new[] { "phone-1" }, Factory().CreateUciProxyWithoutEvents("user", "").GetPhoneIds());
                Assert.Equal(new[] { "phone-1" }, UciProxyFactory.CreateWithTransportFactory(new UcpTransportFactory("localhost", port)).CreateUciProxyWithoutEvents("user", "").GetPhoneIds());
            } finally {
                // The finally block stops the extra gateway and deletes the temp file even when an
                // assertion fails, so port 47100 is not left in use.
                atDefaultPort.stop();
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingOrBadPropertiesGiveValidationException() {
            // The first case omits the port, the second gives a port that is not a number, and the
            // third names a file that does not exist.
            Assert.Throws<ValidationException>(() => UciProxyFactory.CreateFromPropertiesDictionary(new Dictionary<string, string> { { "ucp.server.host", "localhost" } }));
            Assert.Throws<ValidationException>(() => UciProxyFactory.CreateFromPropertiesDictionary(new Dictionary<string, string> { { "ucp.server.host", "localhost" }, { "ucp.server.port", "eighty" } }));
            Assert.Throws<ValidationException>(() => UciProxyFactory.CreateFromPropertiesFile(Path.Combine(Path.GetTempPath(), "no-such-uci.properties")));
        }

        [Fact]
        public void ProxiesNeedALoginAndAGateway() {
            // An empty login and a null password are both rejected, while the empty password used
            // below is accepted and fails only because the gateway has stopped.
            Assert.Throws<ValidationException>(() => Factory().CreateUciProxyWithoutEvents("", "secret"));
            Assert.Throws<ValidationException>(() => Factory().CreateUciProxyWithEvents("user", null));
            // Once the gateway is stopped, creating a proxy gives a connection error instead of a
            // validation error.
            gateway.stop();
            Assert.Throws<UciConnectionFailedException>(() => Factory().CreateUciProxyWithEvents("user", ""));
        }

        [Fact]
        public void ProxyWithoutEventsClosesAndOpens() {
            UciProxy proxy = Factory().CreateUciProxyWithoutEvents("user", "secret");
            Assert.True(proxy.GetConnectionState());

            proxy.Close();
            Assert.False(proxy.GetConnectionState());
            // Requests on a closed proxy throw UciNotConnectedException.
            Assert.Throws<UciNotConnectedException>(() => proxy.GetPhoneIds());

            proxy.Open();
            Assert.True(proxy.GetConnectionState());
            Assert.Equal(new[] { "phone-1" }, proxy.GetPhoneIds());
        }

        [Fact]
        public void ProxyWithEventsRaisesConnectionStates() {
            UciProxyWithEvents proxy = Factory().CreateUciProxyWithEvents("user", "secret");
            var states = new BlockingCollection<bool>();
            proxy.ConnectionState += states.Add;

            proxy.Close();
            // The state that the login raised may still arrive after the handler was added.
            bool state = Next(states);
            // If the first state taken is the login's true, the next one must be the false from
            // Close; if it is already false, && short-circuits and no second event is awaited.
            Assert.False(state && Next(states));
            proxy.Open();
            Assert.True(Next(states));
        }

        [Fact]
        public void OpeningWhenTheGatewayIsGoneFails() {
            UciProxyWithEvents proxy = Factory().CreateUciProxyWithEvents("user", "secret");
            var errors = new BlockingCollection<UciConnectionFailedException>();
            proxy.ConnectionError += errors.Add;
            proxy.Close();
            gateway.stop();

            // Open reports failure by throwing and leaves the state false, while OpenAsync reports
            // it only through ConnectionError, whose message is expected to contain the port.
            Assert.Throws<UciConnectionFailedException>(() => proxy.Open());
            Assert.False(proxy.GetConnectionState());

            proxy.OpenAsync();
            Assert.Contains(port.ToString(), Next(errors).Message);
        }
    }
}
