// Stand-in for the file transfer agent's types of the maker's Java UCI client library, as IKVM
// shows them; the library is not to be had here.
using System;

namespace de.cyteren.com.rpc.services.filetransfer.agent {
    /// <summary>
    /// A file being sent; SendFaxHelper updates it as the transfer goes on.
    /// </summary>
    public class OutgoingFile {
        private readonly string description;
        private readonly string filename;
        private readonly string mimeType;
        private long filesize;
        private long sendBytes;
        private int progress;

        public OutgoingFile(string description, string filename, string mimeType) {
            this.description = description;
            this.filename = filename;
            this.mimeType = mimeType;
        }

        internal void update(long filesize, long sendBytes) {
            this.filesize = filesize;
            this.sendBytes = sendBytes;
            progress = filesize == 0 ? 100 : (int) (sendBytes * 100 / filesize);
        }

        public string getDescription() {
            return description;
        }

        public string getFilename() {
            return filename;
        }

        public string getMimeType() {
            return mimeType;
        }

        public long getSendBytes() {
            return sendBytes;
        }

        public long getFilesize() {
            return filesize;
        }

        /// <summary>
        /// Percent sent, 0 to 100.
        /// </summary>
        public int getProgress() {
            return progress;
        }
    }

    public abstract class FiletransferAgentEvent {
        private readonly OutgoingFile file;

        protected FiletransferAgentEvent(OutgoingFile file) {
            this.file = file;
        }

        public OutgoingFile getFile() {
            return file;
        }
    }

    public class FiletransferStartedEvent : FiletransferAgentEvent {
        public FiletransferStartedEvent(OutgoingFile file) : base(file) {
        }
    }

    public class FiletransferProgressEvent : FiletransferAgentEvent {
        public FiletransferProgressEvent(OutgoingFile file) : base(file) {
        }
    }

    public class FiletransferCompletedEvent : FiletransferAgentEvent {
        public FiletransferCompletedEvent(OutgoingFile file) : base(file) {
        }
    }

    public class FiletransferFailedEvent : FiletransferAgentEvent {
        private readonly int reasonCode;
        private readonly Exception reason;

        public FiletransferFailedEvent(OutgoingFile file, int reasonCode, Exception reason) : base(file) {
            this.reasonCode = reasonCode;
            this.reason = reason;
        }

        public int getReasonCode() {
            return reasonCode;
        }

        public Exception getReasonThrowable() {
            return reason;
        }
    }

    public interface FiletransferAgentEventListener {
        void onStart(FiletransferStartedEvent e);
        void onProgress(FiletransferProgressEvent e);
        void onCompletion(FiletransferCompletedEvent e);
        void onFailure(FiletransferFailedEvent e);
    }
}
