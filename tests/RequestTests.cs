/*
 * Drives each request of UciProxyWithEvents against the stub gateway: placing and hanging up
 * calls, sending faxes with file-transfer listeners, reading call, fax and voicemail lists,
 * calling mailboxes, and storing redirect settings. Each test gets a fresh gateway from
 * GatewayTest and a fresh proxy from the constructor, so lists and events start empty. Events
 * arrive on other threads and are collected into BlockingCollections, which are read with Next.
 * RecordingListener records the file-transfer callbacks that fax sending makes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using de.cyteren.integration.uci.net.v210;
using de.cyteren.integration.uci.net.v210.filetransfer;
using de.cyteren.integration.uci.net.v21.client;
using de.cyteren.integration.uci.net.v21.client.ucp.utils;
using Xunit;

namespace Tests {
    public class RequestTests : GatewayTest {
        /// <summary>
        /// The proxy is logged in as user/secret in the constructor, which runs after the base
        /// constructor has started the gateway.
        /// </summary>
        private readonly UciProxyWithEvents proxy;

        public RequestTests() {
            proxy = Factory().CreateUciProxyWithEvents("user", "secret");
        }

        /// <summary>
        /// Passes DateTime.MaxValue and then MinValue as the time bounds, the pair these tests use
        /// for an unbounded range, with no filters, so only the offset and limit vary.
        /// </summary>
        private IList<IDictionary<string, object>> CallList(int countOffset, int countLimit) {
            return proxy.GetCallList(DateTime.MaxValue, DateTime.MinValue, null, null, null, null, countOffset, countLimit);
        }

        [Fact]
        public void CallsArePlacedAndHungUpWithCallStates() {
            var states = new BlockingCollection<IDictionary<string, object>>();
            proxy.CallState += states.Add;

            // With a null phone id the call is placed from the gateway's only phone, which the
            // call state then reports as phoneId.
            string callId = proxy.PlaceCallWithPhone("200", null, null);
            Assert.Equal("CONNECTED", proxy.GetCallState(callId)["state"]);
            Assert.Equal("phone-1", proxy.GetCallState(callId)["phoneId"]);
            // A call id supplied by the caller as the last argument comes back as the call's id.
            string numberCall = proxy.PlaceCallWithNumber("300", "100", "own-id");
            Assert.Equal("own-id", numberCall);
            // Call ids come back in the order the calls were placed.
            Assert.Equal(new[] { callId, numberCall }, proxy.GetCallIds());

            Assert.True(proxy.HangupCall(callId));
            // Hanging up a call that has already ended returns false rather than throwing.
            Assert.False(proxy.HangupCall(callId));
            Assert.Equal(new[] { numberCall }, proxy.GetCallIds());
            // There is one CONNECTED event per placed call, then HUNGUP for the hang-up, read in
            // the order the queue received them.
            Assert.Equal(new[] { "CONNECTED", "CONNECTED", "HUNGUP" }, new[] { Next(states), Next(states), Next(states) }.Select(state => state["state"]));
        }

        [Fact]
        public void UnknownPhonesAndCallsGiveUciException() {
            // Unknown phone ids and unknown call ids both throw UciException.
            Assert.Throws<UciException>(() => proxy.PlaceCallWithPhone("200", "no-phone", null));
            Assert.Throws<UciException>(() => proxy.GetCallState("no-call"));
        }

        [Fact]
        public void FaxFilesAreTransferredWithEvents() {
            string text = Path.GetTempFileName();
            string pdf = Path.GetTempFileName();
            File.WriteAllText(text, "Cover page");
            // The second file holds 20000 zero bytes, and the listener sequence below expects
            // three progress calls for it against one for the text file.
            File.WriteAllBytes(pdf, new byte[20000]);
            var faxStates = new BlockingCollection<IDictionary<string, object>>();
            proxy.FaxState += faxStates.Add;
            var listener = new RecordingListener();

            // The state read right after this call is expected to be SENT, so SendFax returns only
            // after the transfer has ended.
            string faxId = proxy.SendFax("+4930555", null, text, pdf, listener);

            Assert.Equal("SENT", proxy.GetFaxState(faxId)["state"]);
            Assert.Equal(new[] { "SENDING", "SENT" }, new[] { Next(faxStates), Next(faxStates) }.Select(state => state["state"]));
            // Each file gets its own start and completion, with the text file first and one
            // progress call, then the PDF with three.
            Assert.Equal(new[] { "start", "progress", "completion", "start", "progress", "progress", "progress", "completion" }, listener.Calls);
            FiletransferInfo last = listener.Events.Last().FiletransferInfo;
            // The last event is the PDF's completion, with all 20000 bytes sent and progress at
            // 100 percent.
            Assert.Equal((pdf, "application/pdf", 20000L, 20000L, 100), (last.Filename, last.MimeType, last.BytesSent, last.FileSize, last.Progress));

            var asyncListener = new RecordingListener();
            // SendFaxAsync returns the caller's id at once, and the end of the transfer is awaited
            // through the listener's Done signal.
            string asyncId = proxy.SendFaxAsync("+4930555", "async-fax", null, pdf, asyncListener);
            Assert.Equal("async-fax", asyncId);
            Assert.True(asyncListener.Done.Wait(TimeSpan.FromSeconds(5)));
            Assert.Equal("completion", asyncListener.Calls.Last());
            File.Delete(text);
            File.Delete(pdf);
        }

        [Fact]
        public void FaxOfAMissingFileFailsWithTheReadError() {
            string missing = Path.Combine(Path.GetTempPath(), "no-such-fax.pdf");
            var listener = new RecordingListener();

            // The synchronous send throws a UciException whose inner exception is the
            // FileNotFoundException; the listener's failure wraps that same instance and names the
            // missing file.
            UciException e = Assert.Throws<UciException>(() => proxy.SendFax("+4930555", null, null, missing, listener));

            Assert.IsType<FileNotFoundException>(e.InnerException);
            Assert.Same(e.InnerException, listener.Failure.InnerException);
            Assert.Equal(missing, listener.Failure.FiletransferInfo.Filename);

            var asyncListener = new RecordingListener();
            // The asynchronous send reports the same read error only through the listener.
            proxy.SendFaxAsync("+4930555", null, null, missing, asyncListener);
            Assert.True(asyncListener.Done.Wait(TimeSpan.FromSeconds(5)));
            Assert.IsType<FileNotFoundException>(asyncListener.Failure.InnerException);
        }

        [Fact]
        public void CallListHoldsEndedCallsNewestFirst() {
            string first = proxy.PlaceCallWithPhone("200", null, null);
            proxy.HangupCall(first);
            // The short sleep gives the second call a later time than the first, so the
            // newest-first order is deterministic.
            Thread.Sleep(5);
            string second = proxy.PlaceCallWithPhone("201", null, null);
            proxy.HangupCall(second);

            Assert.Equal(new[] { second, first }, CallList(0, 10).Select(entry => entry["id"]));
            // A negative offset with a limit of zero is expected to yield exactly one entry, the
            // newest.
            IDictionary<string, object> newest = Assert.Single(CallList(-5, 0));
            Assert.Equal((second, "OUTGOING", "ANSWERED", "201"), (newest["id"], newest["direction"], newest["result"], newest["calledNumber"]));
            // Filtering by the INCOMING direction finds nothing, because both calls were outgoing.
            Assert.Empty(proxy.GetCallList(DateTime.MaxValue, DateTime.MinValue, "INCOMING", null, null, null, 0, 10));

            Assert.True(proxy.DeleteCallListEntry(second));
            Assert.False(proxy.DeleteCallListEntry(second));
            Assert.Equal(new[] { first }, CallList(0, 10).Select(entry => entry["id"]));
        }

        [Fact]
        public void FaxListEntriesAreMovedAndDeleted() {
            string pdf = Path.GetTempFileName();
            // An empty temp file is enough to send. It is deleted at once because the rest of the
            // test works on the stored fax entry.
            string faxId = proxy.SendFax("+4930555", null, null, pdf);
            File.Delete(pdf);

            Assert.Equal("sent", Assert.Single(proxy.GetFaxList(DateTime.MaxValue, DateTime.MinValue, null, null, null, 0, 10))["folder"]);
            // The file URL is built from the gateway's host, its port and the fax id.
            Assert.Equal("http://localhost:" + port + "/fax/" + faxId, proxy.GetFaxFileUrl(faxId));
            Assert.True(proxy.MoveFaxListEntry(faxId, "archive"));
            Assert.Equal(faxId, Assert.Single(proxy.GetFaxList(DateTime.MaxValue, DateTime.MinValue, "archive", null, null, 0, 10))["id"]);
            Assert.Empty(proxy.GetFaxList(DateTime.MaxValue, DateTime.MinValue, "sent", null, null, 0, 10));
            Assert.True(proxy.DeleteFaxListEntry(faxId));
            // After deletion, moving the entry returns false and asking for its URL throws
            // UciException.
            Assert.False(proxy.MoveFaxListEntry(faxId, "archive"));
            Assert.Throws<UciException>(() => proxy.GetFaxFileUrl(faxId));
        }

        [Fact]
        public void VoicemailsAreListedAndCalled() {
            gateway.addMailbox("mailbox-1", "Sales");
            gateway.addMailbox("mailbox-2", "Support");
            // Voicemail times are passed through the Java Date conversion so the list can be
            // checked against the exact UTC instant.
            string older = gateway.addVoicemail("mailbox-1", "100", ConversionUtils.ConvertDateTimeToDate(new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
            string newer = gateway.addVoicemail("mailbox-1", "101", ConversionUtils.ConvertDateTimeToDate(new DateTime(2026, 2, 1, 0, 0, 0, DateTimeKind.Utc)));
            gateway.addVoicemail("mailbox-2", "102", ConversionUtils.ConvertDateTimeToDate(new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc)));

            Assert.Equal(new[] { "Sales", "Support" }, proxy.GetMailboxes().Select(mailbox => mailbox["name"]));
            // The arguments are an upper bound in 2027, a lower bound in 2025, a mailbox filter
            // and ascending order, so the older voicemail comes first.
            var inMailbox = proxy.GetVoicemailList(new DateTime(2027, 1, 1), new DateTime(2025, 1, 1), "mailbox-1", null, null, "ASC", 0, 10);
            Assert.Equal(new[] { older, newer }, inMailbox.Select(voicemail => voicemail["id"]));
            Assert.Equal(new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc), inMailbox[0]["time"]);
            // With the upper bound at 2026-01-01, no voicemail of mailbox-1 is left in range.
            Assert.Empty(proxy.GetVoicemailList(new DateTime(2026, 1, 1), new DateTime(2025, 1, 1), "mailbox-1", null, null, null, 0, 10));

            Assert.True(proxy.MoveVoicemailListEntry(older, "saved"));
            // Here the folder filter is the fifth argument and the mailbox filter is left null.
            Assert.Equal(older, Assert.Single(proxy.GetVoicemailList(DateTime.MaxValue, DateTime.MinValue, null, "saved", null, null, 0, 10))["id"]);
            Assert.Equal("http://localhost:" + port + "/voicemail/" + older, proxy.GetVoicemailFileUrl(older));
            Assert.True(proxy.DeleteVoicemailListEntry(older));
            Assert.False(proxy.DeleteVoicemailListEntry(older));

            Assert.True(proxy.CallMailboxWithNumber("mailbox-1", "100"));
            Assert.True(proxy.CallMailboxWithPhone("mailbox-2", null));
            Assert.True(proxy.CallVoicemailWithNumber(newer, "100"));
            Assert.True(proxy.CallVoicemailWithPhone(newer, "phone-1"));
            // An unknown mailbox and a deleted voicemail give false rather than throwing.
            Assert.False(proxy.CallMailboxWithNumber("no-mailbox", "100"));
            Assert.False(proxy.CallVoicemailWithPhone(older, null));
            // Only the four successful calls exist. Mailbox calls dial the mailbox id and
            // voicemail calls dial the voicemail id.
            Assert.Equal(new[] { "mailbox-1", "mailbox-2", newer, newer }, proxy.GetCallIds().Select(id => proxy.GetCallState(id)["calledNumber"]));
        }

        [Fact]
        public void RedirectSettingsComeBackWithTheirValues() {
            DateTime until = new DateTime(2026, 12, 24, 18, 0, 0, DateTimeKind.Utc);
            var setting = new Dictionary<string, object> {
                { "id", "r1" }, { "type", "ALWAYS" }, { "until", until }, { "active", true }, { "delay", 20 },
                { "target", new Dictionary<string, object> { { "number", "+4930555" } } } };

            Assert.True(proxy.SetRedirectSetting(setting));
            Assert.True(proxy.SetRedirectSettings(new List<IDictionary<string, object>> {
                new Dictionary<string, object> { { "id", "r0" }, { "type", "BUSY" } },
                new Dictionary<string, object> { { "id", "r2" }, { "type", "ALWAYS" } } }));
            // A setting without an id is rejected with false.
            Assert.False(proxy.SetRedirectSetting(new Dictionary<string, object> { { "type", "BUSY" } }));

            // The stored setting comes back equal, including its DateTime, its int and its nested
            // target map, and with no order given r1 comes first among the ALWAYS settings.
            Assert.Equal(setting, proxy.GetRedirectSettings("ALWAYS", null, null)[0]);
            // DESC order puts r2 before r1.
            Assert.Equal(new[] { "r2", "r1" }, proxy.GetRedirectSettings("ALWAYS", null, "DESC").Select(s => s["id"]));
            // With no type filter all three settings come back, in id order.
            Assert.Equal(new[] { "r0", "r1", "r2" }, proxy.GetRedirectSettings(null, null, null).Select(s => s["id"]));
        }

        /// <summary>
        /// Records each callback name and event in order and sets Done on completion or failure, so
        /// asynchronous sends can be awaited.
        /// </summary>
        private class RecordingListener : FiletransferEventListener {
            public readonly List<string> Calls = new List<string>();
            public readonly List<FiletransferEvent> Events = new List<FiletransferEvent>();
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public FiletransferFailedException Failure;

            public void OnStart(FiletransferEvent e) {
                Record("start", e);
            }

            public void OnProgress(FiletransferEvent e) {
                Record("progress", e);
            }

            public void OnCompletion(FiletransferEvent e) {
                Record("completion", e);
                Done.Set();
            }

            public void OnFailure(FiletransferFailedEvent e) {
                // The failure's exception is kept so tests can check its cause and file info, and
                // the failure is not added to Events.
                Failure = e.FiletransferFailedException;
                Calls.Add("failure");
                Done.Set();
            }

            private void Record(string call, FiletransferEvent e) {
                Calls.Add(call);
                Events.Add(e);
            }
        }
    }
}
