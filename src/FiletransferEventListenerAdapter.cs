/*
 * Bridges file-transfer notifications from the agent side to the client-facing listener. Each of
 * the four agent callbacks takes the event's OutgoingFile, copies its fields into a
 * FiletransferInfo, wraps that in the client event type and forwards it to the listener given at
 * construction. Failures also carry the agent's reason code and exception, which are logged and
 * packed into a FiletransferFailedException.
 */
using log4net;
using System;
using Cyteren.Validate;
using de.cyteren.com.rpc.services.filetransfer.agent;
using de.cyteren.integration.uci.ucp.v20;
using de.cyteren.integration.uci.net.v210.filetransfer;
using de.cyteren.integration.uci.net.v21.client.ucp.utils;

namespace de.cyteren.integration.uci.net.v21.client.ucp {
    /// <summary>
    /// Adapter to convert the FiletransferAgentEvents into FiletransferEvents
    /// </summary>
    internal class FiletransferEventListenerAdapter : FiletransferAgentEventListener {
        private static readonly ILog log = LogManager.GetLogger(typeof(FiletransferEventListenerAdapter));
        /// <summary>
        /// Set once in the constructor, which rejects null, so the callbacks use it without checks.
        /// </summary>
        private FiletransferEventListener listener;

        internal FiletransferEventListenerAdapter(FiletransferEventListener listener) {
            Validate.NotNull(listener, "listener");
            this.listener = listener;
        }

        public void onCompletion(FiletransferCompletedEvent fce) {
            listener.OnCompletion(CreateFiletransferEvent(fce.getFile()));
        }

        /// <summary>
        /// The agent's FiletransferFailedEvent is fully qualified because the client namespace has
        /// a type of the same name, which is what CreateFiletransferFailedEvent returns.
        /// </summary>
        public void onFailure(de.cyteren.com.rpc.services.filetransfer.agent.FiletransferFailedEvent ffe) {
            listener.OnFailure(CreateFiletransferFailedEvent(ffe));
        }

        public void onProgress(FiletransferProgressEvent fpe) {
            listener.OnProgress(CreateFiletransferEvent(fpe.getFile()));
        }

        public void onStart(FiletransferStartedEvent fse) {
            listener.OnStart(CreateFiletransferEvent(fse.getFile()));
        }

        private FiletransferEvent CreateFiletransferEvent(OutgoingFile file) {
            // Argument order is description, filename, MIME type, bytes sent, file size, progress.
            // The failure path builds the same object the same way, so keep the two in step when
            // changing either.
            FiletransferInfo fileTransferInfo = new FiletransferInfo(file.getDescription(), file.getFilename(), file.getMimeType(), file.getSendBytes(), file.getFilesize(), file.getProgress());
            return new FiletransferEvent(fileTransferInfo);
        }

        private de.cyteren.integration.uci.net.v210.filetransfer.FiletransferFailedEvent CreateFiletransferFailedEvent(de.cyteren.com.rpc.services.filetransfer.agent.FiletransferFailedEvent javaFailedEvent) {
            OutgoingFile file = javaFailedEvent.getFile();
            FiletransferInfo filetransferInfo = new FiletransferInfo(file.getDescription(), file.getFilename(), file.getMimeType(), file.getSendBytes(), file.getFilesize(), file.getProgress());
            Exception reason = javaFailedEvent.getReasonThrowable();
            ConversionUtils.LogExceptionConversion(reason, log);
            FiletransferFailedException filetransferException = new FiletransferFailedException(javaFailedEvent.getReasonCode(), filetransferInfo, reason.Message, reason);
            return new de.cyteren.integration.uci.net.v210.filetransfer.FiletransferFailedEvent(filetransferException);
        }
    }
}
