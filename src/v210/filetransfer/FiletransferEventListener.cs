/*
 * Defines the callback interface through which a fax send reports its file transfer, together with
 * the data that interface receives. FiletransferInfo holds one snapshot of a transfer, and
 * FiletransferEvent wraps such a snapshot for the start, progress and completion callbacks. A
 * failure arrives as a FiletransferFailedEvent around an exception that carries a reason code and
 * the snapshot at the time of failure.
 */
using System;

namespace de.cyteren.integration.uci.net.v210.filetransfer {
    /// <summary>
    /// Receives the progress of the file transfers that send a fax.
    /// </summary>
    public interface FiletransferEventListener {
        void OnStart(FiletransferEvent e);
        void OnProgress(FiletransferEvent e);
        void OnCompletion(FiletransferEvent e);
        void OnFailure(FiletransferFailedEvent e);
    }

    /// <summary>
    /// The state of one file transfer.
    /// </summary>
    public class FiletransferInfo {

        /// <summary>
        /// Every value is set once here and exposed through get-only properties, so a snapshot does
        /// not change after it is handed to a listener.
        /// </summary>
        public FiletransferInfo(string description, string filename, string mimeType, long bytesSent, long fileSize, int progress) {
            Description = description;
            Filename = filename;
            MimeType = mimeType;
            BytesSent = bytesSent;
            FileSize = fileSize;
            Progress = progress;
        }

        public string Description { get; }
        public string Filename { get; }
        public string MimeType { get; }
        public long BytesSent { get; }
        public long FileSize { get; }
        /// <summary>
        /// Percent of the file sent, 0 to 100.
        /// </summary>
        public int Progress { get; }
    }

    public class FiletransferEvent {

        public FiletransferEvent(FiletransferInfo filetransferInfo) {
            FiletransferInfo = filetransferInfo;
        }

        public FiletransferInfo FiletransferInfo { get; }
    }

    /// <summary>
    /// Tells why a file transfer failed.
    /// </summary>
    public class FiletransferFailedException : UciException {

        /// <summary>
        /// Derives from UciException, so a catch for UciException also catches transfer failures.
        /// </summary>
        public FiletransferFailedException(int reasonCode, FiletransferInfo filetransferInfo, string message, Exception innerException) : base(message, innerException) {
            ReasonCode = reasonCode;
            FiletransferInfo = filetransferInfo;
        }

        public int ReasonCode { get; }
        public FiletransferInfo FiletransferInfo { get; }
    }

    public class FiletransferFailedEvent {

        public FiletransferFailedEvent(FiletransferFailedException filetransferFailedException) {
            FiletransferFailedException = filetransferFailedException;
        }

        public FiletransferFailedException FiletransferFailedException { get; }
    }
}
