/*
 * Adds no checks, conversion or state of its own. Each request method returns exactly what the
 * matching UciClientRequests or UciProxyConnectionRequests method returns, and each Receive method
 * raises its event with the argument it got. Both request properties have to be set before the
 * first request, because a null one makes the forwarding call throw NullReferenceException. When
 * the facade is the target of UciEventsAsyncCaller, its Receive methods, and with them the event
 * handlers, run one at a time on thread-pool threads.
 */
using System;
using System.Collections.Generic;
using de.cyteren.integration.uci.net.v210.filetransfer;
using de.cyteren.integration.uci.net.v210.requests;
using de.cyteren.integration.uci.net.v21.client.events.interfaces;
using de.cyteren.integration.uci.net.v21.client.requests;
using de.cyteren.integration.uci.net.v21.client.ucp;

namespace de.cyteren.integration.uci.net.v21.client.impl {
    /// <summary>
    /// The proxy that UciProxyFactory hands out: passes every request on to the request objects
    /// that the factory sets, and raises an event for each event it receives.
    /// </summary>
    public class UciProxyFacade : UciProxyWithEvents, UciEvents {

        /// <summary>
        /// These four events are raised only by the Receive methods below, never by the request
        /// methods.
        /// </summary>
        public event Action<UciConnectionFailedException> ConnectionError;
        public event Action<bool> ConnectionState;
        public event Action<IDictionary<string, object>> CallState;
        public event Action<IDictionary<string, object>> FaxState;

        /// <summary>
        /// The setter has no null check. Whoever builds the facade sets this and the connection
        /// property, and may replace either at any time; later requests then go to the new object.
        /// </summary>
        public UciClientRequests UciClientRequests { get; set; }

        public UciProxyConnectionRequests UciProxyConnectionRequests { get; set; }

        #region UciEvents

        public void ReceiveConnectionError(UciConnectionFailedException e) {
            // The null-conditional call reads the delegate once, so with no handler nothing
            // happens. A handler removed on another thread between the check and the call cannot
            // cause a NullReferenceException. With several handlers, each runs in subscription
            // order; one that throws stops those after it, and the exception reaches the caller of
            // this method.
            ConnectionError?.Invoke(e);
        }

        public void ReceiveConnectionState(bool connectionAvailable) {
            ConnectionState?.Invoke(connectionAvailable);
        }

        public void ReceiveCallState(IDictionary<string, object> callProperties) {
            CallState?.Invoke(callProperties);
        }

        public void ReceiveFaxState(IDictionary<string, object> faxProperties) {
            FaxState?.Invoke(faxProperties);
        }

        #endregion

        #region UciProxyConnectionRequests

        public void Open() {
            UciProxyConnectionRequests.Open();
        }

        public void OpenAsync() {
            // Returns nothing, so the caller has to learn by other means, such as
            // GetConnectionState, whether the connection came up.
            UciProxyConnectionRequests.OpenAsync();
        }

        public void Close() {
            UciProxyConnectionRequests.Close();
        }

        public bool GetConnectionState() {
            return UciProxyConnectionRequests.GetConnectionState();
        }

        #endregion

        #region UciClientRequests

        public IList<string> GetCallIds() {
            return UciClientRequests.GetCallIds();
        }

        public IDictionary<string, object> GetCallState(string callId) {
            return UciClientRequests.GetCallState(callId);
        }

        public IList<string> GetPhoneIds() {
            return UciClientRequests.GetPhoneIds();
        }

        public bool HangupCall(string callId) {
            return UciClientRequests.HangupCall(callId);
        }

        public string PlaceCallWithPhone(string destinationNumber, string phoneId, string callId) {
            return UciClientRequests.PlaceCallWithPhone(destinationNumber, phoneId, callId);
        }

        /// <summary>
        /// The attribute is repeated here because the one on the interface member warns only
        /// callers that go through the interface. This one warns callers that hold the facade's own
        /// type.
        /// </summary>
        [Obsolete("Initiating a call this way results in a phone call that does not provide all of the UCI 2.1 Communication Call Events denoted by the UCI 2.1 documentation. Some events may be missing or out of order.")]
        public string PlaceCallWithNumber(string destinationNumber, string originatingNumber, string callId) {
            return UciClientRequests.PlaceCallWithNumber(destinationNumber, originatingNumber, callId);
        }

        public IDictionary<string, object> GetFaxState(string faxId) {
            return UciClientRequests.GetFaxState(faxId);
        }

        public string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename) {
            return UciClientRequests.SendFax(faxNumber, faxId, textFilename, pdfFilename);
        }

        /// <summary>
        /// The listener is passed through as is, so its callbacks come from whatever the request
        /// object does with it.
        /// </summary>
        public string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener) {
            return UciClientRequests.SendFax(faxNumber, faxId, textFilename, pdfFilename, listener);
        }

        public string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename) {
            return UciClientRequests.SendFaxAsync(faxNumber, faxId, textFilename, pdfFilename);
        }

        public string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener) {
            return UciClientRequests.SendFaxAsync(faxNumber, faxId, textFilename, pdfFilename, listener);
        }

        /// <summary>
        /// Argument order is passed through exactly. startBefore and startAfter share a type, as do
        /// the four strings, so a swap here would still compile and silently change the query.
        /// </summary>
        public IList<IDictionary<string, object>> GetCallList(DateTime startBefore, DateTime startAfter, string directionRestriction, string resultRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            return UciClientRequests.GetCallList(startBefore, startAfter, directionRestriction, resultRestriction, orderProperty, orderDirection, countOffset, countLimit);
        }

        public bool DeleteCallListEntry(string callId) {
            return UciClientRequests.DeleteCallListEntry(callId);
        }

        public IList<IDictionary<string, object>> GetFaxList(DateTime receivedBefore, DateTime receivedAfter, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            return UciClientRequests.GetFaxList(receivedBefore, receivedAfter, folderRestriction, orderProperty, orderDirection, countOffset, countLimit);
        }

        public string GetFaxFileUrl(string faxId) {
            return UciClientRequests.GetFaxFileUrl(faxId);
        }

        public bool DeleteFaxListEntry(string faxId) {
            return UciClientRequests.DeleteFaxListEntry(faxId);
        }

        public bool MoveFaxListEntry(string faxId, string destinationFolder) {
            return UciClientRequests.MoveFaxListEntry(faxId, destinationFolder);
        }

        /// <summary>
        /// Here mailboxRestriction comes before folderRestriction: two adjacent strings that the
        /// compiler cannot tell apart if swapped.
        /// </summary>
        public IList<IDictionary<string, object>> GetVoicemailList(DateTime startBefore, DateTime startAfter, string mailboxRestriction, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            return UciClientRequests.GetVoicemailList(startBefore, startAfter, mailboxRestriction, folderRestriction, orderProperty, orderDirection, countOffset, countLimit);
        }

        public bool DeleteVoicemailListEntry(string voicemailId) {
            return UciClientRequests.DeleteVoicemailListEntry(voicemailId);
        }

        public bool MoveVoicemailListEntry(string voicemailId, string destinationFolder) {
            return UciClientRequests.MoveVoicemailListEntry(voicemailId, destinationFolder);
        }

        public string GetVoicemailFileUrl(string voicemailId) {
            return UciClientRequests.GetVoicemailFileUrl(voicemailId);
        }

        public IList<IDictionary<string, object>> GetMailboxes() {
            return UciClientRequests.GetMailboxes();
        }

        public bool CallMailboxWithNumber(string mailboxId, string originatingNumber) {
            return UciClientRequests.CallMailboxWithNumber(mailboxId, originatingNumber);
        }

        public bool CallMailboxWithPhone(string mailboxId, string phoneId) {
            return UciClientRequests.CallMailboxWithPhone(mailboxId, phoneId);
        }

        public bool CallVoicemailWithNumber(string voicemailId, string originatingNumber) {
            return UciClientRequests.CallVoicemailWithNumber(voicemailId, originatingNumber);
        }

        public bool CallVoicemailWithPhone(string voicemailId, string phoneId) {
            return UciClientRequests.CallVoicemailWithPhone(voicemailId, phoneId);
        }

        public IList<IDictionary<string, object>> GetRedirectSettings(string typeRestriction, string orderProperty, string orderDirection) {
            return UciClientRequests.GetRedirectSettings(typeRestriction, orderProperty, orderDirection);
        }

        /// <summary>
        /// SetRedirectSetting sends one property map and SetRedirectSettings a list of them. Each
        /// returns the request object's bool unchanged.
        /// </summary>
        public bool SetRedirectSetting(IDictionary<string, object> redirectSetting) {
            return UciClientRequests.SetRedirectSetting(redirectSetting);
        }

        public bool SetRedirectSettings(IList<IDictionary<string, object>> redirectSettings) {
            return UciClientRequests.SetRedirectSettings(redirectSettings);
        }

        #endregion
    }
}
