// Stand-in for the CYTEREN Client Gateway, a telephone system's server, which is not rebuilt here.
// It keeps its state in memory under one lock and computes every answer from what it was given.
// Logins are not checked.
using System.Collections.Generic;
using System.Linq;
using de.cyteren.integration.uci.ucp.v20;
using de.cyteren.integration.uci.ucp.v21.client;
using de.cyteren.integration.uci.ucp.v21.server;
using java.util;

namespace Stubs {
    public class ClientGateway : UcpServerCommunicationCall, UcpServerCommunicationCallList, UcpServerCommunicationFax, UcpServerCommunicationFaxList, UcpServerCommunicationVoicemailList, UcpServerCommunicationRedirect {
        /// <summary>
        /// The started gateways by host and port, where UcpTransportFactory finds them.
        /// </summary>
        private static readonly Dictionary<string, ClientGateway> started = new Dictionary<string, ClientGateway>();

        private readonly string address;
        private readonly object stateLock = new object();
        private readonly List<UcpClient> clients = new List<UcpClient>();
        private readonly List<string> phoneIds = new List<string>();
        private readonly Dictionary<string, Map> mailboxes = new Dictionary<string, Map>();
        private readonly Dictionary<string, Map> calls = new Dictionary<string, Map>();
        private readonly Dictionary<string, Map> callList = new Dictionary<string, Map>();
        private readonly Dictionary<string, Map> faxes = new Dictionary<string, Map>();
        private readonly Dictionary<string, Map> voicemails = new Dictionary<string, Map>();
        private readonly Dictionary<string, Map> redirectSettings = new Dictionary<string, Map>();
        private int lastId;

        public ClientGateway(string host, int port) {
            address = host + ":" + port;
        }

        public void start() {
            lock (started) {
                started[address] = this;
            }
        }

        public void stop() {
            lock (started) {
                started.Remove(address);
            }
        }

        internal static ClientGateway find(string host, int port) {
            lock (started) {
                started.TryGetValue(host + ":" + port, out ClientGateway gateway);
                return gateway;
            }
        }

        /// <summary>
        /// The client gets every call and fax state from now on.
        /// </summary>
        internal void register(UcpClient client) {
            lock (stateLock) {
                clients.Add(client);
            }
        }

        internal void unregister(UcpClient client) {
            lock (stateLock) {
                clients.Remove(client);
            }
        }

        #region Seeding

        public void addPhone(string phoneId) {
            lock (stateLock) {
                phoneIds.Add(phoneId);
            }
        }

        public void addMailbox(string mailboxId, string name) {
            lock (stateLock) {
                mailboxes[mailboxId] = NewMap("id", mailboxId, "name", name);
            }
        }

        public string addVoicemail(string mailboxId, string callerNumber, Date time) {
            lock (stateLock) {
                string id = NewId("voicemail");
                voicemails[id] = NewMap("id", id, "mailboxId", mailboxId, "folder", "inbox", "callerNumber", callerNumber, "time", time);
                return id;
            }
        }

        #endregion

        #region UcpServerCommunicationCall

        public List getCallIds() {
            lock (stateLock) {
                return ToList(calls.Keys);
            }
        }

        public Map getCallState(string callId) {
            lock (stateLock) {
                return Find(calls, callId, "call");
            }
        }

        public List getPhoneIds() {
            lock (stateLock) {
                return ToList(phoneIds);
            }
        }

        public bool hangupCall(string callId) {
            lock (stateLock) {
                if (!calls.Remove(callId, out Map call)) {
                    return false;
                }
                call.put("state", "HUNGUP");
                clients.ForEach(client => client.receiveCallState(call));
                callList[callId] = NewMap("id", callId, "direction", "OUTGOING", "result", "ANSWERED", "calledNumber", call.get("calledNumber"), "startTime", call.get("startTime"));
                return true;
            }
        }

        /// <summary>
        /// phoneId "" takes the first phone; callId "" gets a new id.
        /// </summary>
        public string placeCallWithPhone(string destinationNumber, string phoneId, string callId) {
            lock (stateLock) {
                if (phoneId == "" && phoneIds.Count > 0) {
                    phoneId = phoneIds[0];
                }
                if (!phoneIds.Contains(phoneId)) {
                    throw new UcpException("The phone '" + phoneId + "' is unknown.", null);
                }
                return PlaceCall(destinationNumber, "phoneId", phoneId, callId);
            }
        }

        public string placeCallWithNumber(string destinationNumber, string originatingNumber, string callId) {
            lock (stateLock) {
                return PlaceCall(destinationNumber, "callerNumber", originatingNumber, callId);
            }
        }

        /// <summary>
        /// The far end answers at once.
        /// </summary>
        private string PlaceCall(string destinationNumber, string callerKey, string caller, string callId) {
            callId = callId == "" ? NewId("call") : callId;
            Map call = NewMap("id", callId, "state", "CONNECTED", "calledNumber", destinationNumber, callerKey, caller, "startTime", Now());
            calls[callId] = call;
            clients.ForEach(client => client.receiveCallState(call));
            return callId;
        }

        #endregion

        #region UcpServerCommunicationCallList

        public List getCallList(Date startBefore, Date startAfter, string directionRestriction, string resultRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            lock (stateLock) {
                return Query(callList, "startTime", startBefore, startAfter, new[] { "direction", directionRestriction, "result", resultRestriction }, orderProperty, orderDirection, countOffset, countLimit);
            }
        }

        public bool deleteCallListEntry(string callId) {
            lock (stateLock) {
                return callList.Remove(callId);
            }
        }

        #endregion

        #region UcpServerCommunicationFax

        public string sendFax(string faxNumber, string faxId) {
            lock (stateLock) {
                Map fax = NewMap("id", faxId, "faxNumber", faxNumber, "state", "SENDING", "folder", "sent", "time", Now());
                faxes[faxId] = fax;
                clients.ForEach(client => client.receiveFaxState(fax));
                fax.put("state", "SENT");
                clients.ForEach(client => client.receiveFaxState(fax));
                return faxId;
            }
        }

        public Map getFaxState(string faxId) {
            lock (stateLock) {
                return Find(faxes, faxId, "fax");
            }
        }

        #endregion

        #region UcpServerCommunicationFaxList

        public List getFaxList(Date receivedBefore, Date receivedAfter, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            lock (stateLock) {
                return Query(faxes, "time", receivedBefore, receivedAfter, new[] { "folder", folderRestriction }, orderProperty, orderDirection, countOffset, countLimit);
            }
        }

        public string getFaxFileUrl(string faxId) {
            lock (stateLock) {
                return FileUrl(faxes, "fax", faxId);
            }
        }

        public bool deleteFaxListEntry(string faxId) {
            lock (stateLock) {
                return faxes.Remove(faxId);
            }
        }

        public bool moveFaxListEntry(string faxId, string destinationFolder) {
            lock (stateLock) {
                return Move(faxes, faxId, destinationFolder);
            }
        }

        #endregion

        #region UcpServerCommunicationVoicemailList

        public List getVoicemailList(Date startBefore, Date startAfter, string mailboxRestriction, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            lock (stateLock) {
                return Query(voicemails, "time", startBefore, startAfter, new[] { "mailboxId", mailboxRestriction, "folder", folderRestriction }, orderProperty, orderDirection, countOffset, countLimit);
            }
        }

        public bool deleteVoicemailListEntry(string voicemailId) {
            lock (stateLock) {
                return voicemails.Remove(voicemailId);
            }
        }

        public bool moveVoicemailListEntry(string voicemailId, string destinationFolder) {
            lock (stateLock) {
                return Move(voicemails, voicemailId, destinationFolder);
            }
        }

        public string getVoicemailFileUrl(string voicemailId) {
            lock (stateLock) {
                return FileUrl(voicemails, "voicemail", voicemailId);
            }
        }

        public List getMailboxes() {
            lock (stateLock) {
                return ToList(mailboxes.Values);
            }
        }

        public bool callMailboxWithNumber(string mailboxId, string originatingNumber) {
            return CallTo(mailboxes, mailboxId, () => placeCallWithNumber(mailboxId, originatingNumber, ""));
        }

        public bool callMailboxWithPhone(string mailboxId, string phoneId) {
            return CallTo(mailboxes, mailboxId, () => placeCallWithPhone(mailboxId, phoneId, ""));
        }

        public bool callVoicemailWithNumber(string voicemailId, string originatingNumber) {
            return CallTo(voicemails, voicemailId, () => placeCallWithNumber(voicemailId, originatingNumber, ""));
        }

        public bool callVoicemailWithPhone(string voicemailId, string phoneId) {
            return CallTo(voicemails, voicemailId, () => placeCallWithPhone(voicemailId, phoneId, ""));
        }

        /// <summary>
        /// Places the call to a known mailbox or voicemail.
        /// </summary>
        private bool CallTo(Dictionary<string, Map> entries, string id, System.Func<string> placeCall) {
            lock (stateLock) {
                if (!entries.ContainsKey(id)) {
                    return false;
                }
                placeCall();
                return true;
            }
        }

        #endregion

        #region UcpServerCommunicationRedirect

        /// <summary>
        /// Ordered by orderProperty, by default "id", ascending unless orderDirection is "DESC".
        /// </summary>
        public List getRedirectSettings(string typeRestriction, string orderProperty, string orderDirection) {
            lock (stateLock) {
                IEnumerable<Map> found = redirectSettings.Values.Where(setting => Matches(setting, new[] { "type", typeRestriction }));
                return ToList(Order(found, orderProperty == "" ? "id" : orderProperty, orderDirection == "DESC"));
            }
        }

        public bool setRedirectSetting(Map redirectSetting) {
            lock (stateLock) {
                if (!(redirectSetting.get("id") is string id)) {
                    return false;
                }
                Map copy = new HashMap();
                Iterator it = redirectSetting.entrySet().iterator();
                while (it.hasNext()) {
                    Map.Entry entry = (Map.Entry) it.next();
                    copy.put(entry.getKey(), entry.getValue());
                }
                redirectSettings[id] = copy;
                return true;
            }
        }

        public bool setRedirectSettings(List redirectSettings) {
            lock (stateLock) {
                bool all = true;
                Iterator it = redirectSettings.iterator();
                while (it.hasNext()) {
                    all &= setRedirectSetting((Map) it.next());
                }
                return all;
            }
        }

        #endregion

        /// <summary>
        /// The query of the three lists: time strictly between after and before, each non-empty
        /// restriction (key, value pairs) equal, ordered by orderProperty (default the time),
        /// descending unless orderDirection is "ASC", then paged.
        /// </summary>
        private static List Query(Dictionary<string, Map> entries, string timeKey, Date before, Date after, string[] restrictions, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            IEnumerable<Map> found = entries.Values.Where(entry => {
                long time = ((Date) entry.get(timeKey)).getTime();
                return time > after.getTime() && time < before.getTime() && Matches(entry, restrictions);
            });
            return ToList(Order(found, orderProperty == "" ? timeKey : orderProperty, orderDirection != "ASC").Skip(countOffset).Take(countLimit));
        }

        private static bool Matches(Map entry, string[] restrictions) {
            for (int i = 0; i < restrictions.Length; i += 2) {
                if (restrictions[i + 1] != "" && !Equals(entry.get(restrictions[i]), restrictions[i + 1])) {
                    return false;
                }
            }
            return true;
        }

        private static IEnumerable<Map> Order(IEnumerable<Map> entries, string property, bool descending) {
            Comparer<object> comparer = Comparer<object>.Create((a, b) => a is Date da && b is Date db ? da.getTime().CompareTo(db.getTime()) : string.CompareOrdinal(a as string, b as string));
            return descending ? entries.OrderByDescending(entry => entry.get(property), comparer) : entries.OrderBy(entry => entry.get(property), comparer);
        }

        private static Map Find(Dictionary<string, Map> entries, string id, string kind) {
            if (id == null || !entries.TryGetValue(id, out Map entry)) {
                throw new UcpException("The " + kind + " '" + id + "' is unknown.", null);
            }
            return entry;
        }

        private string FileUrl(Dictionary<string, Map> entries, string kind, string id) {
            Find(entries, id, kind);
            return "http://" + address + "/" + kind + "/" + id;
        }

        private static bool Move(Dictionary<string, Map> entries, string id, string destinationFolder) {
            if (!entries.TryGetValue(id, out Map entry)) {
                return false;
            }
            entry.put("folder", destinationFolder);
            return true;
        }

        private string NewId(string kind) {
            return kind + "-" + ++lastId;
        }

        private static Date Now() {
            return new Date(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }

        private static Map NewMap(params object[] keysAndValues) {
            Map map = new HashMap();
            for (int i = 0; i < keysAndValues.Length; i += 2) {
                map.put(keysAndValues[i], keysAndValues[i + 1]);
            }
            return map;
        }

        private static List ToList(IEnumerable<object> elements) {
            List list = new ArrayList();
            foreach (object element in elements) {
                list.add(element);
            }
            return list;
        }
    }
}
