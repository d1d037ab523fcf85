/*
 * Base class for tests that need a running stub ClientGateway. Each instance starts a gateway with
 * the single phone "phone-1" in its constructor and stops it in Dispose, which xUnit calls after
 * each test. Factory builds a UciProxyFactory pointed at that gateway.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using de.cyteren.integration.uci.net.v21.client.ucp;
using Stubs;
using Xunit;

namespace Tests {
    /// <summary>
    /// Starts a ClientGateway with one phone at a port of the test's own.
    /// </summary>
    public abstract class GatewayTest : IDisposable {
        /// <summary>
        /// The counter is shared across all test instances, and each instance increments it
        /// atomically, so tests running in parallel get distinct ports starting at 47201.
        /// </summary>
        private static int lastPort = 47200;
        protected readonly int port = Interlocked.Increment(ref lastPort);
        protected readonly ClientGateway gateway;

        protected GatewayTest() {
            gateway = new ClientGateway("localhost", port);
            gateway.addPhone("phone-1");
            gateway.start();
        }

        protected UciProxyFactory Factory() {
            return UciProxyFactory.CreateFromPropertiesDictionary(new Dictionary<string, string> {
                { "ucp.server.host", "localhost" }, { "ucp.server.port", port.ToString() } });
        }

        /// <summary>
        /// Waits up to five seconds for an event raised on another thread, and fails the test if
        /// none arrives.
        /// </summary>
        protected static T Next<T>(BlockingCollection<T> events) {
            Assert.True(events.TryTake(out T item, TimeSpan.FromSeconds(5)), "no event came");
            return item;
        }

        public void Dispose() {
            gateway.stop();
        }
    }
}
