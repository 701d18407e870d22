/*
 * Appends every entry raised by the logging service's EntryLogged event to the application log
 * file as one UTF-8 text line. The constructor subscribes, and each event starts an asynchronous
 * write that the handler does not await. Writes share one SemaphoreSlim, so only one runs at a
 * time; the first write to get the lock opens the writer, and later writes reuse it. Dispose
 * unsubscribes, takes the lock for good, closes the writer and nulls both fields, which makes
 * later writes return.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;

namespace CalreMex.EvneRo.Services.Logging
{
    public class LoggingPersistenceService : ILoggingPersistenceService, IDisposable
    {
        private readonly IStorageNamingService storageNamingService;
        private readonly IStorageService storageService;
        private readonly ILoggingService loggingService;

        /// <summary>
        /// Opened on the first write and kept open; null before that, after a failed open, and
        /// after Dispose.
        /// </summary>
        private StreamWriter streamWriter;

        /// <summary>
        /// Count of one, so one write runs at a time; Dispose sets it to null to signal that
        /// writing has stopped.
        /// </summary>
        private SemaphoreSlim dataLock = new SemaphoreSlim(1);

        private bool isDisposed;

        public LoggingPersistenceService(
            IStorageNamingService storageNamingService,
            IStorageService storageService,
            ILoggingService loggingService)
        {
            this.storageNamingService = storageNamingService;
            this.storageService = storageService;
            this.loggingService = loggingService;
            // Removed in Dispose.
            this.loggingService.EntryLogged += OnLoggingServiceEntryLogged;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void OnLoggingServiceEntryLogged(object sender, LoggingServiceEntryLoggedEventArgs e)
        {
            // The handler is synchronous, so the write task is handed to Forget rather than
            // awaited.
            WriteEntryAsync(e).Forget();
        }

        private async Task WriteEntryAsync(LoggingServiceEntryLoggedEventArgs e)
        {
            // Dispose has already cleared the lock, so the entry is dropped.
            if (dataLock == null)
            {
                return;
            }

            try
            {
                // Not resumed on the captured context, so Dispose waiting for the lock on that
                // context cannot block the write that holds it.
                await dataLock.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);

                if (streamWriter == null)
                {
                    streamWriter = await GetStreamWriterAsync().ConfigureAwait(continueOnCapturedContext: false);

                    // If no stream could be opened, this entry is dropped; the field stays null,
                    // so the next entry tries to open the file again.
                    if (streamWriter == null)
                    {
                        return;
                    }
                }

                // Example: "2024-05-02 14:03:07.125 Information MS: ...".
                streamWriter.WriteLine($"{e.DateTime:yyyy-MM-dd HH:mm:ss.fff} {e.Type} {e.Message}");
                // Each line is flushed at once rather than waiting in the writer's buffer.
                streamWriter.Flush();
            }
            finally
            {
                // The null check covers a write that reached the lock only after Dispose had
                // cleared the field.
                dataLock?.Release();
            }
        }

        private async Task<StreamWriter> GetStreamWriterAsync()
        {
            var logFilePath = storageNamingService.GetPath(StorageFolder.Application, StorageFile.Log);
            Stream logStream = await storageService.GetStreamForAppendingAsync(logFilePath).ConfigureAwait(continueOnCapturedContext: false);
            // A null stream gives a null writer, which WriteEntryAsync treats as no log file this
            // time.
            return logStream == null ? null : new StreamWriter(logStream, Encoding.UTF8);
        }

        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                loggingService.EntryLogged -= OnLoggingServiceEntryLogged;
                // The lock is taken and kept, so a write in progress ends before the writer is
                // released, and no write starts after.
                dataLock?.Wait();
                streamWriter?.Dispose();
                streamWriter = null;

                dataLock?.Dispose();
                dataLock = null;
            }

            isDisposed = true;
        }
    }
}
