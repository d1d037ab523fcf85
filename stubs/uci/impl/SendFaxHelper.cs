// Stand-in for the fax sending helper of the maker's Java UCI client library, as IKVM shows it;
// the library is not to be had here. It reads each file in chunks, reporting the transfer to the
// listener, and hands the fax over to the ClientGateway stand-in, which keeps no documents.
using System;
using System.IO;
using System.Threading.Tasks;
using de.cyteren.com.rpc.services.filetransfer.agent;
using de.cyteren.integration.uci.ucp.v20;
using de.cyteren.integration.uci.ucp.v21.server;

namespace de.cyteren.integration.uci.v21.client.impl {
    public class SendFaxHelper {
        private const int CHUNK_SIZE = 8192;
        /// <summary>
        /// The reason code of a failed transfer of a file that can't be read.
        /// </summary>
        private const int REASON_FILE_NOT_READABLE = 1;
        private readonly UcpServerProvider ucpServerProvider;

        public SendFaxHelper(UcpServerProvider ucpServerProvider) {
            this.ucpServerProvider = ucpServerProvider;
        }

        /// <summary>
        /// Transfers the text file, when one is named, and the PDF, then hands the fax over.
        /// Returns faxId, or a new id when none is given.
        /// </summary>
        public string sendFax(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferAgentEventListener listener) {
            faxId = string.IsNullOrEmpty(faxId) ? Guid.NewGuid().ToString() : faxId;
            Send(faxNumber, faxId, textFilename, pdfFilename, listener);
            return faxId;
        }

        /// <summary>
        /// Returns the fax id at once and sends in the background; a failure then reaches only the
        /// listener.
        /// </summary>
        public string sendFaxAsync(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferAgentEventListener listener) {
            faxId = string.IsNullOrEmpty(faxId) ? Guid.NewGuid().ToString() : faxId;
            // A connection that is not open fails here rather than in the background.
            ucpServerProvider.getUcpServer();
            Task.Run(() => {
                try {
                    Send(faxNumber, faxId, textFilename, pdfFilename, listener);
                } catch (UcpException) {
                    // The listener has been told.
                }
            });
            return faxId;
        }

        private void Send(string faxNumber, string faxId, string textFilename, string pdfFilename, FiletransferAgentEventListener listener) {
            if (!string.IsNullOrEmpty(textFilename)) {
                Transfer(new OutgoingFile("Fax text", textFilename, "text/plain"), listener);
            }
            Transfer(new OutgoingFile("Fax document", pdfFilename, "application/pdf"), listener);
            ((UcpServerCommunicationFax) ucpServerProvider.getUcpServer()).sendFax(faxNumber, faxId);
        }

        private static void Transfer(OutgoingFile file, FiletransferAgentEventListener listener) {
            try {
                using (FileStream stream = File.OpenRead(file.getFilename())) {
                    file.update(stream.Length, 0);
                    listener?.onStart(new FiletransferStartedEvent(file));
                    byte[] chunk = new byte[CHUNK_SIZE];
                    int read;
                    while ((read = stream.Read(chunk, 0, chunk.Length)) > 0) {
                        file.update(file.getFilesize(), file.getSendBytes() + read);
                        listener?.onProgress(new FiletransferProgressEvent(file));
                    }
                }
            } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
                listener?.onFailure(new FiletransferFailedEvent(file, REASON_FILE_NOT_READABLE, e));
                throw new UcpException("The file " + file.getFilename() + " can't be read: " + e.Message, e);
            }
            listener?.onCompletion(new FiletransferCompletedEvent(file));
        }
    }
}
