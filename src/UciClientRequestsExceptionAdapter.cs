/*
 * Wraps another UciClientRequests and exposes its call, fax, call-list, fax-list, voicemail-list
 * and redirect requests, forwarding every argument unchanged and returning the wrapped result as
 * is. Each method catches only UcpException, hands it with this class's logger to
 * ConversionUtils.ConvertUcpException, and throws whatever that returns; any other exception
 * passes through untouched. The wrapped instance is fixed at construction, so the adapter adds no
 * state of its own and no checks on request arguments.
 */
using log4net;
using System;
using System.Collections.Generic;
using Cyteren.Validate;
using de.cyteren.integration.uci.net.v21.client.ucp.utils;
using de.cyteren.integration.uci.ucp.v20;
using de.cyteren.integration.uci.net.v210.requests;
using de.cyteren.integration.uci.net.v210.filetransfer;

namespace de.cyteren.integration.uci.net.v21.client.ucp {
    /// <summary>
    /// Catches UcpExceptions and throw UciExceptions. 
    /// </summary>
    internal class UciClientRequestsExceptionAdapter : UciClientRequests, UciCommunicationCallRequests, UciCommunicationFaxRequests, UciCommunicationCallListRequests, UciCommunicationFaxListRequests, UciCommunicationVoicemailListRequests, UciCommunicationRedirectRequests {
        private static readonly ILog log = LogManager.GetLogger(typeof(UciClientRequestsExceptionAdapter));
        /// <summary>
        /// The delegate for all requests; the constructor rejects null, so the methods call it
        /// without checking.
        /// </summary>
        private UciClientRequests uciClientRequests;

        internal UciClientRequestsExceptionAdapter(UciClientRequests uciClientRequests) {
            Validate.NotNull(uciClientRequests, "uciClientRequests");
            this.uciClientRequests = uciClientRequests;
        }

        public IList<string> GetCallIds() {
            try {
                // Null or empty lists come back exactly as the wrapped call produced them; nothing
                // is filtered here.
                return uciClientRequests.GetCallIds();
            } catch (UcpException e) {
                // Because the converted result is what gets thrown, the caught UcpException is not
                // rethrown itself; callers see only what the conversion produced for this failure.
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public IDictionary<string, object> GetCallState(string callId) {
            try {
                // An unknown or null callId is not checked here. Whatever the wrapped call does
                // with it, including throwing a UcpException, reaches the caller after conversion.
                return uciClientRequests.GetCallState(callId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public IList<string> GetPhoneIds() {
            try {
                return uciClientRequests.GetPhoneIds();
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// The boolean is the wrapped call's own answer; a false return is not turned into an
        /// exception.
        /// </summary>
        public bool HangupCall(string callId) {
            try {
                return uciClientRequests.HangupCall(callId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// The phone and number variants differ only in whether the origin is a phone id or an
        /// originating number. The callId is forwarded as given and the wrapped call's returned
        /// string is passed back.
        /// </summary>
        public string PlaceCallWithPhone(string destinationNumber, string phoneId, string callId) {
            try {
                return uciClientRequests.PlaceCallWithPhone(destinationNumber, phoneId, callId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public string PlaceCallWithNumber(string destinationNumber, string originatingNumber, string callId) {
            try {
                return uciClientRequests.PlaceCallWithNumber(destinationNumber, originatingNumber, callId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public IDictionary<string, object> GetFaxState(string faxId) {
            try {
                return uciClientRequests.GetFaxState(faxId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Two SendFax overloads exist: the five-argument one also hands a
        /// FiletransferEventListener on to the wrapped call, and both return the wrapped call's
        /// string.
        /// </summary>
        public string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename) {
            try {
                return uciClientRequests.SendFax(faxNumber, faxId, textFilename, pdfFilename);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener) {
            try {
                return uciClientRequests.SendFax(faxNumber, faxId, textFilename, pdfFilename, listener);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// The Async variants use the same try/catch, so only a UcpException thrown before the
        /// wrapped call returns is converted here. Anything reported afterwards, for example
        /// through the listener, does not pass through this catch.
        /// </summary>
        public string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename) {
            try {
                return uciClientRequests.SendFaxAsync(faxNumber, faxId, textFilename, pdfFilename);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener) {
            try {
                return uciClientRequests.SendFaxAsync(faxNumber, faxId, textFilename, pdfFilename, listener);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Date bounds, restriction and ordering strings, and the offset/limit pair are forwarded
        /// unvalidated. For example, countOffset 20 with countLimit 10 reaches the wrapped call as
        /// exactly 20 and 10.
        /// </summary>
        public IList<IDictionary<string, object>> GetCallList(DateTime startBefore, DateTime startAfter, string directionRestriction, string resultRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            try {
                return uciClientRequests.GetCallList(startBefore, startAfter, directionRestriction, resultRestriction, orderProperty, orderDirection, countOffset, countLimit);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Deleting takes only the list entry's id; fax and voicemail deletion below use the same
        /// id-only shape.
        /// </summary>
        public bool DeleteCallListEntry(string callId) {
            try {
                return uciClientRequests.DeleteCallListEntry(callId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Uses the same paging pair as the call list, with a single folder restriction in place of
        /// the direction and result restrictions.
        /// </summary>
        public IList<IDictionary<string, object>> GetFaxList(DateTime receivedBefore, DateTime receivedAfter, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            try {
                return uciClientRequests.GetFaxList(receivedBefore, receivedAfter, folderRestriction, orderProperty, orderDirection, countOffset, countLimit);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Returns the URL string as the wrapped call gives it; no parsing or checking happens
        /// here.
        /// </summary>
        public string GetFaxFileUrl(string faxId) {
            try {
                return uciClientRequests.GetFaxFileUrl(faxId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public bool DeleteFaxListEntry(string faxId) {
            try {
                return uciClientRequests.DeleteFaxListEntry(faxId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Move requests pass the destination folder name through verbatim; which values are
        /// allowed is decided by the wrapped implementation.
        /// </summary>
        public bool MoveFaxListEntry(string faxId, string destinationFolder) {
            try {
                return uciClientRequests.MoveFaxListEntry(faxId, destinationFolder);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Takes both a mailbox and a folder restriction, in addition to the date, ordering and
        /// paging parameters.
        /// </summary>
        public IList<IDictionary<string, object>> GetVoicemailList(DateTime startBefore, DateTime startAfter, string mailboxRestriction, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit) {
            try {
                return uciClientRequests.GetVoicemailList(startBefore, startAfter, mailboxRestriction, folderRestriction, orderProperty, orderDirection, countOffset, countLimit);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public bool DeleteVoicemailListEntry(string voicemailId) {
            try {
                return uciClientRequests.DeleteVoicemailListEntry(voicemailId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public bool MoveVoicemailListEntry(string voicemailId, string destinationFolder) {
            try {
                return uciClientRequests.MoveVoicemailListEntry(voicemailId, destinationFolder);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public string GetVoicemailFileUrl(string voicemailId) {
            try {
                return uciClientRequests.GetVoicemailFileUrl(voicemailId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Takes no arguments, so the only failure converted here is a UcpException from the
        /// wrapped call.
        /// </summary>
        public IList<IDictionary<string, object>> GetMailboxes() {
            try {
                return uciClientRequests.GetMailboxes();
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Mailbox and voicemail calls each come in a number flavour and a phone flavour, mirroring
        /// the PlaceCall pair above.
        /// </summary>
        public bool CallMailboxWithNumber(string mailboxId, string originatingNumber) {
            try {
                return uciClientRequests.CallMailboxWithNumber(mailboxId, originatingNumber);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public bool CallMailboxWithPhone(string mailboxId, string phoneId) {
            try {
                return uciClientRequests.CallMailboxWithPhone(mailboxId, phoneId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public bool CallVoicemailWithNumber(string voicemailId, string originatingNumber) {
            try {
                return uciClientRequests.CallVoicemailWithNumber(voicemailId, originatingNumber);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public bool CallVoicemailWithPhone(string voicemailId, string phoneId) {
            try {
                return uciClientRequests.CallVoicemailWithPhone(voicemailId, phoneId);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// Redirect settings travel as string-keyed dictionaries of objects, both when read here
        /// and when written back through SetRedirectSetting.
        /// </summary>
        public IList<IDictionary<string, object>> GetRedirectSettings(string typeRestriction, string orderProperty, string orderDirection) {
            try {
                return uciClientRequests.GetRedirectSettings(typeRestriction, orderProperty, orderDirection);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        public bool SetRedirectSetting(IDictionary<string, object> redirectSetting) {
            try {
                return uciClientRequests.SetRedirectSetting(redirectSetting);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

        /// <summary>
        /// The list is handed over in one wrapped call, so a failure surfaces as one converted
        /// exception for the whole list, not one per entry.
        /// </summary>
        public bool SetRedirectSettings(IList<IDictionary<string, object>> redirectSettings) {
            try {
                return uciClientRequests.SetRedirectSettings(redirectSettings);
            } catch (UcpException e) {
                throw ConversionUtils.ConvertUcpException(e, log);
            }
        }

    }
}
