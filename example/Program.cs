/*
 * Drives the demonstration in a fixed order. Seeding comes first, then start() enters the gateway
 * under "localhost:47000" in its static table of started gateways. Only after that is the proxy
 * built from the default properties file and given one printing handler for each event. Every
 * answer is rendered through the two Show helpers, PrintingListener follows the fax transfer, and
 * stop() takes the gateway out of the table at the very end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using de.cyteren.integration.uci.net.v210.filetransfer;
using de.cyteren.integration.uci.net.v21.client;
using de.cyteren.integration.uci.net.v21.client.ucp;
using de.cyteren.integration.uci.net.v21.client.ucp.utils;
using Stubs;

namespace Example {
    /// <summary>
    /// Starts and seeds a ClientGateway stand-in, then runs each request group once through a proxy
    /// with events, printing what comes back.
    /// </summary>
    public static class Program {

        public static void Main() {
            ClientGateway gateway = new ClientGateway("localhost", 47000);
            gateway.addPhone("phone-1");
            gateway.addMailbox("mailbox-1", "Sales");
            // The returned id is kept for the file URL request. The time, an hour back, lies
            // inside the MinValue to MaxValue window that the voicemail query below uses.
            string voicemailId = gateway.addVoicemail("mailbox-1", "+4930111", ConversionUtils.ConvertDateTimeToDate(DateTime.UtcNow.AddHours(-1)));
            gateway.start();

            UciProxyWithEvents proxy = UciProxyFactory.CreateFromDefaultPropertiesFile().CreateUciProxyWithEvents("user", "secret");
            proxy.ConnectionError += e => Console.WriteLine("Event ConnectionError: " + e.Message);
            proxy.ConnectionState += connected => Console.WriteLine("Event ConnectionState: " + connected);
            proxy.CallState += call => Console.WriteLine("Event CallState: " + Show(call));
            proxy.FaxState += fax => Console.WriteLine("Event FaxState: " + Show(fax));

            Console.WriteLine("Phones: " + string.Join(", ", proxy.GetPhoneIds()));
            // Null phone and call ids leave both choices to the proxy's lower layers. The returned
            // id drives the state query and the hangup that follow.
            string callId = proxy.PlaceCallWithPhone("+4930222", null, null);
            Console.WriteLine("Call: " + Show(proxy.GetCallState(callId)));
            Console.WriteLine("Hung up: " + proxy.HangupCall(callId));

            string pdf = Path.Combine(Path.GetTempPath(), "example-fax.pdf");
            // A minimal PDF body is enough for the transfer. The file is deleted only after the
            // fax state has been read.
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            string faxId = proxy.SendFax("+4930333", null, null, pdf, new PrintingListener());
            Console.WriteLine("Fax: " + Show(proxy.GetFaxState(faxId)));
            File.Delete(pdf);

            // MaxValue as the upper bound and MinValue as the lower one make the time window as
            // wide as possible. The nulls leave direction, result and ordering unset, and offset 0
            // with limit 10 asks for at most the first ten entries.
            Console.WriteLine("Call list: " + Show(proxy.GetCallList(DateTime.MaxValue, DateTime.MinValue, null, null, null, null, 0, 10)));
            Console.WriteLine("Fax list: " + Show(proxy.GetFaxList(DateTime.MaxValue, DateTime.MinValue, null, null, null, 0, 10)));
            Console.WriteLine("Mailboxes: " + Show(proxy.GetMailboxes()));
            Console.WriteLine("Voicemails: " + Show(proxy.GetVoicemailList(DateTime.MaxValue, DateTime.MinValue, "mailbox-1", null, null, null, 0, 10)));
            Console.WriteLine("Voicemail file: " + proxy.GetVoicemailFileUrl(voicemailId));

            proxy.SetRedirectSetting(new Dictionary<string, object> { { "id", "r1" }, { "type", "ALWAYS" }, { "number", "+4930444" }, { "active", true } });
            Console.WriteLine("Redirect settings: " + Show(proxy.GetRedirectSettings(null, null, null)));

            proxy.Close();
            proxy.Open();
            Console.WriteLine("Connected: " + proxy.GetConnectionState());
            // The events reach their handlers on a background thread.
            Thread.Sleep(500);
            gateway.stop();
        }

        /// <summary>
        /// Joins each pair as key=value inside braces, in the dictionary's enumeration order. For
        /// example, keys a with 1 and b with null give "{a=1, b=}", since concatenating null adds
        /// nothing. A null dictionary makes Select throw ArgumentNullException.
        /// </summary>
        private static string Show(IDictionary<string, object> properties) {
            return "{" + string.Join(", ", properties.Select(property => property.Key + "=" + property.Value)) + "}";
        }

        /// <summary>
        /// Formats each entry with the dictionary overload, so an empty list prints "[]".
        /// </summary>
        private static string Show(IList<IDictionary<string, object>> entries) {
            return "[" + string.Join(", ", entries.Select(Show)) + "]";
        }

        /// <summary>
        /// Handed to SendFax above, it prints each transfer callback it receives.
        /// </summary>
        private class PrintingListener : FiletransferEventListener {

            public void OnStart(FiletransferEvent e) {
                Console.WriteLine("Transfer started: " + e.FiletransferInfo.Filename);
            }

            public void OnProgress(FiletransferEvent e) {
                Console.WriteLine("Transfer progress: " + e.FiletransferInfo.Progress + "%");
            }

            public void OnCompletion(FiletransferEvent e) {
                Console.WriteLine("Transfer completed: " + e.FiletransferInfo.BytesSent + " bytes");
            }

            public void OnFailure(FiletransferFailedEvent e) {
                Console.WriteLine("Transfer failed: " + e.FiletransferFailedException.Message);
            }
        }
    }
}
