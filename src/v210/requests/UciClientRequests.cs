/*
 * Declares, in six area interfaces, every request a client can send: calls, faxes, the call, fax
 * and voicemail lists, and redirect settings. UciClientRequests only merges them, so one object
 * such as UciProxyFacade can serve all areas. Records travel as IDictionary<string, object>
 * property maps or lists of them, and simple outcomes as a bool or an id string.
 */
using System;
using System.Collections.Generic;
using de.cyteren.integration.uci.net.v210.filetransfer;

namespace de.cyteren.integration.uci.net.v210.requests {
    /// <summary>
    /// All requests that a client can send to the UCI.
    /// </summary>
    public interface UciClientRequests : UciCommunicationCallRequests, UciCommunicationFaxRequests, UciCommunicationCallListRequests, UciCommunicationFaxListRequests, UciCommunicationVoicemailListRequests, UciCommunicationRedirectRequests {
    }

    public interface UciCommunicationCallRequests {
        IList<string> GetCallIds();
        IDictionary<string, object> GetCallState(string callId);
        IList<string> GetPhoneIds();
        bool HangupCall(string callId);
        string PlaceCallWithPhone(string destinationNumber, string phoneId, string callId);
        /// <summary>
        /// Calls made through this interface type get the compiler warning from this attribute.
        /// </summary>
        [Obsolete("Initiating a call this way results in a phone call that does not provide all of the UCI 2.1 Communication Call Events denoted by the UCI 2.1 documentation. Some events may be missing or out of order.")]
        string PlaceCallWithNumber(string destinationNumber, string originatingNumber, string callId);
    }

    public interface UciCommunicationFaxRequests {
        IDictionary<string, object> GetFaxState(string faxId);
        /// <summary>
        /// The plain and Async forms each come with and without a FiletransferEventListener. All
        /// four return a string and take a text filename and a PDF filename side by side.
        /// </summary>
        string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename);
        string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener);
        string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename);
        string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener);
    }

    public interface UciCommunicationCallListRequests {
        /// <summary>
        /// The list queries put two DateTime bounds first, then the string restrictions and
        /// ordering, then the two ints countOffset and countLimit. The example passes offset 0 and
        /// limit 10.
        /// </summary>
        IList<IDictionary<string, object>> GetCallList(DateTime startBefore, DateTime startAfter, string directionRestriction, string resultRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit);
        bool DeleteCallListEntry(string callId);
    }

    public interface UciCommunicationFaxListRequests {
        IList<IDictionary<string, object>> GetFaxList(DateTime receivedBefore, DateTime receivedAfter, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit);
        string GetFaxFileUrl(string faxId);
        bool DeleteFaxListEntry(string faxId);
        bool MoveFaxListEntry(string faxId, string destinationFolder);
    }

    public interface UciCommunicationVoicemailListRequests {
        IList<IDictionary<string, object>> GetVoicemailList(DateTime startBefore, DateTime startAfter, string mailboxRestriction, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit);
        bool DeleteVoicemailListEntry(string voicemailId);
        bool MoveVoicemailListEntry(string voicemailId, string destinationFolder);
        string GetVoicemailFileUrl(string voicemailId);
        /// <summary>
        /// Mailboxes come back as property maps like the other list results, but the request takes
        /// no filter or paging arguments.
        /// </summary>
        IList<IDictionary<string, object>> GetMailboxes();
        bool CallMailboxWithNumber(string mailboxId, string originatingNumber);
        bool CallMailboxWithPhone(string mailboxId, string phoneId);
        bool CallVoicemailWithNumber(string voicemailId, string originatingNumber);
        bool CallVoicemailWithPhone(string voicemailId, string phoneId);
    }

    public interface UciCommunicationRedirectRequests {
        IList<IDictionary<string, object>> GetRedirectSettings(string typeRestriction, string orderProperty, string orderDirection);
        /// <summary>
        /// The single and list forms both answer with one bool.
        /// </summary>
        bool SetRedirectSetting(IDictionary<string, object> redirectSetting);
        bool SetRedirectSettings(IList<IDictionary<string, object>> redirectSettings);
    }
}
