/*
 * Implements the .NET request interfaces for calls, faxes, call lists, fax lists, voicemail lists
 * and redirects by passing each request to a Java UCP server and converting values in both
 * directions. Every non-fax method fetches the server from `ucpServerProvider`, casts it to the
 * UCP server interface for that request group, and calls the matching Java method. Arguments are
 * first checked with `ValidateUtils`, which throws `ValidationException`. Optional strings that
 * are null are passed on as empty strings, and paging counts are clamped. Java lists, maps and
 * dates go through `ConversionUtils`, while fax sending is handed to a `SendFaxHelper` built in
 * the constructor from the same provider.
 */
namespace de.cyteren.integration.uci.net.v21.client.ucp
{

	using UciClientRequests = de.cyteren.integration.uci.net.v210.requests.UciClientRequests;
	using UciCommunicationCallRequests = de.cyteren.integration.uci.net.v210.requests.UciCommunicationCallRequests;
	using UciCommunicationCallListRequests = de.cyteren.integration.uci.net.v210.requests.UciCommunicationCallListRequests;
	using UciCommunicationFaxRequests = de.cyteren.integration.uci.net.v210.requests.UciCommunicationFaxRequests;
	using UciCommunicationFaxListRequests = de.cyteren.integration.uci.net.v210.requests.UciCommunicationFaxListRequests;
	using UciCommunicationVoicemailListRequests = de.cyteren.integration.uci.net.v210.requests.UciCommunicationVoicemailListRequests;
	using UciCommunicationRedirectRequests = de.cyteren.integration.uci.net.v210.requests.UciCommunicationRedirectRequests;

	using FiletransferAgentEventListener = de.cyteren.com.rpc.services.filetransfer.agent.FiletransferAgentEventListener;

	using UcpServerProvider = de.cyteren.integration.uci.v21.client.impl.UcpServerProvider;
	using UcpServerCommunicationCall = de.cyteren.integration.uci.ucp.v21.server.UcpServerCommunicationCall;
	using UcpServerCommunicationCallList = de.cyteren.integration.uci.ucp.v21.server.UcpServerCommunicationCallList;
	using UcpServerCommunicationFax = de.cyteren.integration.uci.ucp.v21.server.UcpServerCommunicationFax;
	using UcpServerCommunicationFaxList = de.cyteren.integration.uci.ucp.v21.server.UcpServerCommunicationFaxList;
	using UcpServerCommunicationVoicemailList = de.cyteren.integration.uci.ucp.v21.server.UcpServerCommunicationVoicemailList;
	using UcpServerCommunicationRedirect = de.cyteren.integration.uci.ucp.v21.server.UcpServerCommunicationRedirect;
	using SendFaxHelper = de.cyteren.integration.uci.v21.client.impl.SendFaxHelper;

	using ValidateUtils = Cyteren.Validate.Validate;
	using ConversionUtils = de.cyteren.integration.uci.net.v21.client.ucp.utils.ConversionUtils;

	using FiletransferEventListener = de.cyteren.integration.uci.net.v210.filetransfer.FiletransferEventListener;
	using global::System;
	using global::System.Collections.Generic;

	/// <summary>
	/// This class is the bridge between the .NET client and the <seealso cref="UcpClient"/>.
	/// All calls that are made by the .NET client to the UCI are sent to this class first.
	/// This class converts those requests to Java objects and calls the UCP client to handle the request.
	/// Responses are then handled and converted back to .NET objects.
	/// </summary>
	internal class UcpServerAdapter : UciClientRequests, UciCommunicationCallRequests, UciCommunicationFaxRequests, UciCommunicationCallListRequests, UciCommunicationFaxListRequests, UciCommunicationVoicemailListRequests, UciCommunicationRedirectRequests
	{

		/// <summary>
		/// Supplies the Java server object. It is asked again on every request rather than cached,
		/// so each call uses whatever `getUcpServer()` returns at that moment.
		/// </summary>
		private UcpServerProvider ucpServerProvider;
		/// <summary>
		/// Shares `ucpServerProvider` with this adapter; both `SendFax` and `SendFaxAsync`
		/// overloads delegate to it instead of calling the server directly.
		/// </summary>
		private SendFaxHelper sendFaxHelper;

		/// <summary>
		/// Construct an object of this class. </summary>
		/// <param name="ucpServerProvider"> a provider that calls methods on the <seealso cref="UcpServer"/> </param>
		/// <exception cref="ValidationException"> if ucpServerProvider is null. </exception>
		internal UcpServerAdapter(UcpServerProvider ucpServerProvider)
		{
			// Checking the provider before it is stored and before `SendFaxHelper` is built makes
			// a null provider fail here, at construction, rather than on the first request.
			ValidateUtils.NotNull(ucpServerProvider, "ucpServerProvider");

			this.ucpServerProvider = ucpServerProvider;
			this.sendFaxHelper = new SendFaxHelper(ucpServerProvider);
		}

		// UciClientRequests methods

		public global::System.Collections.Generic.IList<string> GetCallIds()
		{
			// `getUcpServer()` returns a general server object. The cast to the call interface
			// throws `InvalidCastException` if that object does not implement it; the same holds
			// for every cast in this class.
			global::java.util.List javaList = ((UcpServerCommunicationCall) this.ucpServerProvider.getUcpServer()).getCallIds();
			// Throws `ArgumentException` if any element of the Java list is not a string, so
			// callers get either every id or an exception, never a partial list.
			return ConversionUtils.ConvertListToIListStr(javaList);
		}

		public global::System.Collections.Generic.IDictionary<string, object> GetCallState(string callId)
		{
			// An empty or null id is rejected with `ValidationException` before the server is
			// contacted.
			ValidateUtils.NotEmpty(callId, "callId");

			global::java.util.Map javaMap = ((UcpServerCommunicationCall) this.ucpServerProvider.getUcpServer()).getCallState(callId);
			// Values in the map are converted recursively. Nested maps and lists of maps become
			// dictionaries and lists. Dates become UTC `DateTime` values. Boolean, Integer and
			// Double become bool, int and double. Any other Java type raises `ArgumentException`.
			return ConversionUtils.ConvertMapToIDictionary(javaMap);
		}

		public global::System.Collections.Generic.IList<string> GetPhoneIds()
		{
			global::java.util.List javaList = ((UcpServerCommunicationCall) this.ucpServerProvider.getUcpServer()).getPhoneIds();
			return ConversionUtils.ConvertListToIListStr(javaList);
		}

		public bool HangupCall(string callId)
		{
			ValidateUtils.NotEmpty(callId, "callId");

			return ((UcpServerCommunicationCall) this.ucpServerProvider.getUcpServer()).hangupCall(callId);
		}

		public string PlaceCallWithPhone(string destinationNumber, string phoneId, string callId)
		{
			ValidateUtils.NotEmpty(destinationNumber, "destinationNumber");

			// Only the destination number is required. A null `phoneId` or `callId` is sent to
			// Java as an empty string rather than null.
			phoneId = phoneId ?? "";
			callId = callId ?? "";

			return ((UcpServerCommunicationCall) this.ucpServerProvider.getUcpServer()).placeCallWithPhone(destinationNumber, phoneId, callId);
		}

		/// <summary>
		/// Callers that use this method get a compiler warning carrying the attribute's message.
		/// </summary>
		[Obsolete("Initiating a call this way results in a phone call that does not provide all of the UCI 2.1 Communication Call Events denoted by the UCI 2.1 documentation. Some events may be missing or out of order.")]
		public string PlaceCallWithNumber(string destinationNumber, string originatingNumber, string callId)
		{
			ValidateUtils.NotEmpty(destinationNumber, "destinationNumber");
			// Unlike `PlaceCallWithPhone`, the originating number is mandatory here; only `callId`
			// is optional and becomes an empty string when null.
			ValidateUtils.NotEmpty(originatingNumber, "originatingNumber");

			callId = callId ?? "";

			return ((UcpServerCommunicationCall) this.ucpServerProvider.getUcpServer()).placeCallWithNumber(destinationNumber, originatingNumber, callId);
		}

		// UciCommunicationFaxRequests methods

		public global::System.Collections.Generic.IDictionary<string, object> GetFaxState(string faxId)
		{
			// `faxId` is not checked here, so a null or empty id reaches the Java call unchanged.
			global::java.util.Map javaMap = ((UcpServerCommunicationFax) this.ucpServerProvider.getUcpServer()).getFaxState(faxId);
			return ConversionUtils.ConvertMapToIDictionary(javaMap);
		}

		public string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename)
		{
			// Passing a null listener means no transfer listener adapter is created.
			return SendFax(faxNumber, faxId, textFilename, pdfFilename, null);
		}

		public string SendFax(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener)
		{
			// Only the fax number and PDF filename are required; `faxId` and `textFilename` go to
			// the helper as given, including null.
			ValidateUtils.NotEmpty(faxNumber, "faxNumber");
			ValidateUtils.NotEmpty(pdfFilename, "pdfFilename");

			FiletransferAgentEventListener filetransferListener = null;
			if (listener != null)
			{
				// Wraps the .NET listener so the Java file transfer code can report to it; without
				// a listener the helper receives null.
				filetransferListener = new FiletransferEventListenerAdapter(listener);
			}
			// The result string from the helper is returned unchanged.
			return this.sendFaxHelper.sendFax(faxNumber, faxId, textFilename, pdfFilename, filetransferListener);
		}

		public string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename)
		{
			return SendFaxAsync(faxNumber, faxId, textFilename, pdfFilename, null);
		}

		public string SendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferEventListener listener)
		{
			// Same checks and listener wrapping as `SendFax`; the only difference is that
			// `sendFaxAsync` is called on the helper.
			ValidateUtils.NotEmpty(faxNumber, "faxNumber");
			ValidateUtils.NotEmpty(pdfFilename, "pdfFilename");

			FiletransferAgentEventListener filetransferListener = null;
			if (listener != null)
			{
				filetransferListener = new FiletransferEventListenerAdapter(listener);
			}
			return this.sendFaxHelper.sendFaxAsync(faxNumber, faxId, textFilename, pdfFilename, filetransferListener);
		}

		// UciCommunicationCallListRequests methods

		public global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> GetCallList(DateTime startBefore, DateTime startAfter, string directionRestriction, string resultRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit)
		{
			// A local `DateTime` is moved to UTC, then whole milliseconds since the epoch are
			// taken. For example, 1970-01-01 00:00:01.0005 UTC is 10,005,000 ticks after the
			// epoch, which gives a Date of 1000 ms; the half millisecond is lost.
			global::java.util.Date javaBefore = ConversionUtils.ConvertDateTimeToDate(startBefore);
			global::java.util.Date javaAfter = ConversionUtils.ConvertDateTimeToDate(startAfter);

			// Null filter and ordering strings are sent as empty strings.
			directionRestriction = directionRestriction ?? "";
			resultRestriction = resultRestriction ?? "";
			orderProperty = orderProperty ?? "";
			orderDirection = orderDirection ?? "";
			// Out-of-range paging values are corrected instead of rejected. An offset of -3 with a
			// limit of 0 is sent as offset 0 and limit 1, so a request for zero entries still asks
			// for one. Large values pass through unchanged.
			if (countOffset < 0)
			{
				countOffset = 0;
			}
			if (countLimit < 1)
			{
				countLimit = 1;
			}

			global::java.util.List javaList = ((UcpServerCommunicationCallList) this.ucpServerProvider.getUcpServer()).getCallList(javaBefore, javaAfter, directionRestriction, resultRestriction, orderProperty, orderDirection, countOffset, countLimit);
			// Every element of the returned list must be a Java Map; any other element makes the
			// whole conversion throw `ArgumentException`.
			return ConversionUtils.ConvertListToIListDict(javaList);
		}

		public bool DeleteCallListEntry(string callId)
		{
			ValidateUtils.NotEmpty(callId, "callId");

			// The server's boolean result is returned as is.
			return ((UcpServerCommunicationCallList) this.ucpServerProvider.getUcpServer()).deleteCallListEntry(callId);
		}

		// UciCommunicationRedirectRequests methods

		public global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> GetRedirectSettings(string typeRestriction, string orderProperty, string orderDirection)
		{
			// All three arguments are optional; nulls become empty strings.
			typeRestriction = typeRestriction ?? "";
			orderProperty = orderProperty ?? "";
			orderDirection = orderDirection ?? "";

			global::java.util.List javaList = ((UcpServerCommunicationRedirect) this.ucpServerProvider.getUcpServer()).getRedirectSettings(typeRestriction, orderProperty, orderDirection);
			return ConversionUtils.ConvertListToIListDict(javaList);
		}

		public bool SetRedirectSetting(global::System.Collections.Generic.IDictionary<string, object> redirectSetting)
		{
			ValidateUtils.NotNull(redirectSetting, "redirectSetting");

			// The dictionary becomes a HashMap before the server is called. Values must be null,
			// string, nested dictionary, `DateTime`, list of dictionaries, bool, int or double.
			// Any other type, such as long, throws `ArgumentException`, and no setting is sent.
			global::java.util.Map javaMap = ConversionUtils.ConvertIDictionaryToMap(redirectSetting);
			return ((UcpServerCommunicationRedirect) this.ucpServerProvider.getUcpServer()).setRedirectSetting(javaMap);
		}

		public bool SetRedirectSettings(global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> redirectSettings)
		{
			ValidateUtils.NotNull(redirectSettings, "redirectSettings");

			// Each dictionary is converted in turn. If any element holds an unsupported value, the
			// exception stops the call before the server sees any of the list.
			global::java.util.List javaList = ConversionUtils.ConvertIListToListDict(redirectSettings);
			return ((UcpServerCommunicationRedirect) this.ucpServerProvider.getUcpServer()).setRedirectSettings(javaList);
		}

		// UciCommunicationFaxListRequests methods

		public global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> GetFaxList(DateTime receivedBefore, DateTime receivedAfter, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit)
		{
			// Uses the same date conversion and paging clamps as `GetCallList`, with a folder
			// filter instead of direction and result filters.
			global::java.util.Date javaBefore = ConversionUtils.ConvertDateTimeToDate(receivedBefore);
			global::java.util.Date javaAfter = ConversionUtils.ConvertDateTimeToDate(receivedAfter);

			folderRestriction = folderRestriction ?? "";
			orderProperty = orderProperty ?? "";
			orderDirection = orderDirection ?? "";
			if (countOffset < 0)
			{
				countOffset = 0;
			}
			if (countLimit < 1)
			{
				countLimit = 1;
			}

			global::java.util.List javaList = ((UcpServerCommunicationFaxList) this.ucpServerProvider.getUcpServer()).getFaxList(javaBefore, javaAfter, folderRestriction, orderProperty, orderDirection, countOffset, countLimit);
			return ConversionUtils.ConvertListToIListDict(javaList);
		}

		public string GetFaxFileUrl(string faxId)
		{
			ValidateUtils.NotEmpty(faxId, "faxId");

			// The URL string from the server is returned without conversion.
			return ((UcpServerCommunicationFaxList) this.ucpServerProvider.getUcpServer()).getFaxFileUrl(faxId);
		}

		public bool DeleteFaxListEntry(string faxId)
		{
			ValidateUtils.NotEmpty(faxId, "faxId");

			return ((UcpServerCommunicationFaxList) this.ucpServerProvider.getUcpServer()).deleteFaxListEntry(faxId);
		}

		public bool MoveFaxListEntry(string faxId, string destinationFolder)
		{
			ValidateUtils.NotEmpty(faxId, "faxId");
			// Both the entry id and the destination folder must be non-empty.
			ValidateUtils.NotEmpty(destinationFolder, "destinationFolder");

			return ((UcpServerCommunicationFaxList) this.ucpServerProvider.getUcpServer()).moveFaxListEntry(faxId, destinationFolder);
		}

		// UciCommunicationVoicemailListRequests methods

		public global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> GetVoicemailList(DateTime startBefore, DateTime startAfter, string mailboxRestriction, string folderRestriction, string orderProperty, string orderDirection, int countOffset, int countLimit)
		{
			// Follows the `GetCallList` pattern, with mailbox and folder filters as the optional
			// strings.
			global::java.util.Date javaBefore = ConversionUtils.ConvertDateTimeToDate(startBefore);
			global::java.util.Date javaAfter = ConversionUtils.ConvertDateTimeToDate(startAfter);

			mailboxRestriction = mailboxRestriction ?? "";
			folderRestriction = folderRestriction ?? "";
			orderProperty = orderProperty ?? "";
			orderDirection = orderDirection ?? "";
			if (countOffset < 0)
			{
				countOffset = 0;
			}
			if (countLimit < 1)
			{
				countLimit = 1;
			}

			global::java.util.List javaList = ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).getVoicemailList(javaBefore, javaAfter, mailboxRestriction, folderRestriction, orderProperty, orderDirection, countOffset, countLimit);
			return ConversionUtils.ConvertListToIListDict(javaList);
		}

		public bool DeleteVoicemailListEntry(string voicemailId)
		{
			ValidateUtils.NotEmpty(voicemailId, "voicemailId");

			return ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).deleteVoicemailListEntry(voicemailId);
		}

		public bool MoveVoicemailListEntry(string voicemailId, string destinationFolder)
		{
			ValidateUtils.NotEmpty(voicemailId, "voicemailId");
			ValidateUtils.NotEmpty(destinationFolder, "destinationFolder");

			return ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).moveVoicemailListEntry(voicemailId, destinationFolder);
		}

		public string GetVoicemailFileUrl(string voicemailId)
		{
			ValidateUtils.NotEmpty(voicemailId, "voicemailId");

			return ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).getVoicemailFileUrl(voicemailId);
		}

		public global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> GetMailboxes()
		{
			// Each mailbox arrives as a Java Map and is converted like a list entry; a non-map
			// element throws `ArgumentException`.
			global::java.util.List javaList = ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).getMailboxes();
			return ConversionUtils.ConvertListToIListDict(javaList);
		}

		public bool CallMailboxWithNumber(string mailboxId, string originatingNumber)
		{
			ValidateUtils.NotEmpty(mailboxId, "mailboxId");
			// The number variant requires an originating number, while `CallMailboxWithPhone`
			// below accepts a null phone id.
			ValidateUtils.NotEmpty(originatingNumber, "originatingNumber");

			return ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).callMailboxWithNumber(mailboxId, originatingNumber);
		}

		public bool CallMailboxWithPhone(string mailboxId, string phoneId)
		{
			ValidateUtils.NotEmpty(mailboxId, "mailboxId");

			// A null `phoneId` is sent as an empty string, matching `PlaceCallWithPhone`.
			phoneId = phoneId ?? "";

			return ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).callMailboxWithPhone(mailboxId, phoneId);
		}

		public bool CallVoicemailWithNumber(string voicemailId, string originatingNumber)
		{
			ValidateUtils.NotEmpty(voicemailId, "voicemailId");
			// As with mailboxes, calling a voicemail by number needs both ids to be non-empty.
			ValidateUtils.NotEmpty(originatingNumber, "originatingNumber");

			return ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).callVoicemailWithNumber(voicemailId, originatingNumber);
		}

		public bool CallVoicemailWithPhone(string voicemailId, string phoneId)
		{
			ValidateUtils.NotEmpty(voicemailId, "voicemailId");

			// Only the voicemail id is required; a null phone id becomes an empty string.
			phoneId = phoneId ?? "";

			return ((UcpServerCommunicationVoicemailList) this.ucpServerProvider.getUcpServer()).callVoicemailWithPhone(voicemailId, phoneId);
		}
	}

}
