// Stand-in for the client and server interfaces of the maker's Java UCI client library, as IKVM
// shows them; the library is not to be had here.
using java.util;

namespace de.cyteren.integration.uci.ucp.v21.client {
    public interface UcpClientConnection {
    }

    public interface UcpClientCommunicationCall {
        void receiveCallState(Map callProperties);
    }

    public interface UcpClientCommunicationFax {
        void receiveFaxState(Map faxProperties);
    }

    public interface UcpClient : UcpClientConnection, UcpClientCommunicationCall, UcpClientCommunicationFax {
    }
}

namespace de.cyteren.integration.uci.ucp.v21.server {
    public interface UcpServerCommunicationCall {
        List getCallIds();
        Map getCallState(string callId);
        List getPhoneIds();
        bool hangupCall(string callId);
        string placeCallWithPhone(string destinationNumber, string phoneId, string callId);
        string placeCallWithNumber(string destinationNumber, string originatingNumber, string callId);
    }

    public interface UcpServerCommunicationFax {
        Map getFaxState(string faxId);
        /// <summary>
        /// Hands over a fax whose files were transferred; returns the fax id.
        /// </summary>
        string sendFax(string faxNumber, string faxId);
    }

    public interface UcpServerCommunicationCallList {
        List getCallList(Date startBefore, Date startAfter, string directionRestriction, string resultRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit);
        bool deleteCallListEntry(string callId);
    }

    public interface UcpServerCommunicationFaxList {
        List getFaxList(Date receivedBefore, Date receivedAfter, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit);
        string getFaxFileUrl(string faxId);
        bool deleteFaxListEntry(string faxId);
        bool moveFaxListEntry(string faxId, string destinationFolder);
    }

    public interface UcpServerCommunicationVoicemailList {
        List getVoicemailList(Date startBefore, Date startAfter, string mailboxRestriction, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit);
        bool deleteVoicemailListEntry(string voicemailId);
        bool moveVoicemailListEntry(string voicemailId, string destinationFolder);
        string getVoicemailFileUrl(string voicemailId);
        List getMailboxes();
        bool callMailboxWithNumber(string mailboxId, string originatingNumber);
        bool callMailboxWithPhone(string mailboxId, string phoneId);
        bool callVoicemailWithNumber(string voicemailId, string originatingNumber);
        bool callVoicemailWithPhone(string voicemailId, string phoneId);
    }

    public interface UcpServerCommunicationRedirect {
        List getRedirectSettings(string typeRestriction, string orderProperty, string orderDirection);
        bool setRedirectSetting(Map redirectSetting);
        bool setRedirectSettings(List redirectSettings);
    }
}
