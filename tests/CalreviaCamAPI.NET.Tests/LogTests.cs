/*
 * Tests that drive the native logs through CalreviaLogEx instances keyed by camera type and
 * through the static CalreviaLog.Write. They check the entry format, level filtering, append
 * versus overwrite, memory buffering and flushing, and the effect of Dispose. Each test makes a
 * fresh temp file, reads it back with shared access while the log may still hold it, and deletes
 * it in finally.
 */
using System;
using System.IO;
using Calrevia.CalreviaCamAPI.NET.Debug;
using Xunit;

namespace Calrevia.CalreviaCamAPI.NET.Tests
{
    /// <summary>
    /// The file and memory logs of CalreviaLogEx and the API log of CalreviaLog.Write. The native
    /// log state is process-global, so every test ends the logs it started.
    /// </summary>
    public class LogTests
    {
        private static string TempFile()
        {
            // The "N" format gives 32 hex digits with no dashes, so every test gets a new file
            // name.
            return Path.Combine(Path.GetTempPath(), "logtest-" + Guid.NewGuid().ToString("N") + ".log");
        }

        // Reads the file while the native side may still hold it open.
        private static string Read(string path)
        {
            // A missing file reads as empty, so checks that an entry did not arrive still work
            // when the log has written nothing yet.
            if (!File.Exists(path)) return "";
            // FileShare.ReadWrite lets this open succeed while the native writer still has the
            // file open for writing.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(fs))
                return reader.ReadToEnd();
        }

        private static void Delete(string path)
        {
            // An IOException is swallowed so that cleanup never hides the test's own result.
            try { File.Delete(path); } catch (IOException) { }
        }

        [Fact]
        public void FileLog_WritesEntryWithLevelAndText()
        {
            string path = TempFile();
            var log = new CalreviaLogEx(CameraType.TypeU3v);
            try
            {
                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, false, CamLogLevel.Debug));
                Assert.Equal(CamApiStatus.Success, log.WriteEx(CamLogLevel.Info, "file-entry-1"));
                // Entries appear in the file as the bracketed level followed by the text.
                Assert.Contains("[INFO] file-entry-1", Read(path));
            }
            finally { log.TerminateEx(); Delete(path); }
        }

        [Fact]
        public void ApiTraceOfCameraCallsReachesTheFileLog()
        {
            string path = TempFile();
            var log = new CalreviaLogEx(CameraType.TypeAll);
            try
            {
                // A TypeAll log at Info level receives the ENTER/EXIT trace of the CameraSystem
                // and CameraDevice calls made below.
                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, false, CamLogLevel.Info));
                using (CameraSystem system = new CameraSystem())
                {
                    system.Initialize();
                    CameraDevice camera = null;
                    system.CreateDeviceObject(0, ref camera);
                    camera.Open();
                    camera.camControl.SetGain(100);
                }
                // The file is read only after the using block has disposed the system.
                string text = Read(path);
                Assert.Contains("[INFO] ENTER:CameraSystem.Initialize, cameraType=TypeAll", text);
                Assert.Contains("[INFO] EXIT:CameraDevice.Open, camHandle=0x", text);
                // A failed call is traced at ERROR level, and its exit line names the returned
                // status.
                Assert.Contains("[ERROR] EXIT:SetGain, status=InvalidParameter", text);
                // The Initialize trace must appear before the Open trace, in call order.
                Assert.True(text.IndexOf("CameraSystem.Initialize") < text.IndexOf("CameraDevice.Open"));
            }
            finally { log.TerminateEx(); Delete(path); }
        }

        [Fact]
        public void FileLog_AppendKeepsEarlierContent_OverwriteTruncates()
        {
            string path = TempFile();
            var log = new CalreviaLogEx(CameraType.TypeGev);
            try
            {
                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, false, CamLogLevel.Debug));
                log.WriteEx(CamLogLevel.Info, "earlier");
                // The file log is ended before each new InitializeFileEx, so every mode starts
                // from a fresh initialisation.
                log.TerminateEx();

                // true keeps the earlier content and adds to it; false below truncates the file
                // first.
                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, true, CamLogLevel.Debug));
                log.WriteEx(CamLogLevel.Info, "appended");
                string text = Read(path);
                Assert.Contains("earlier", text);
                Assert.Contains("appended", text);
                log.TerminateEx();

                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, false, CamLogLevel.Debug));
                log.WriteEx(CamLogLevel.Info, "fresh");
                text = Read(path);
                Assert.DoesNotContain("earlier", text);
                Assert.DoesNotContain("appended", text);
                Assert.Contains("fresh", text);
            }
            finally { log.TerminateEx(); Delete(path); }
        }

        [Fact]
        public void FileLog_WritesOnlyEntriesAtOrAboveItsLevel()
        {
            string path = TempFile();
            var log = new CalreviaLogEx(CameraType.TypeU3v);
            try
            {
                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, false, CamLogLevel.Warn));
                // An entry below the threshold is dropped, yet WriteEx still reports Success.
                Assert.Equal(CamApiStatus.Success, log.WriteEx(CamLogLevel.Info, "below-level"));
                Assert.Equal(CamApiStatus.Success, log.WriteEx(CamLogLevel.Warn, "at-level"));
                Assert.Equal(CamApiStatus.Success, log.WriteEx(CamLogLevel.Error, "above-level"));
                string text = Read(path);
                Assert.DoesNotContain("below-level", text);
                Assert.Contains("[WARN] at-level", text);
                Assert.Contains("[ERROR] above-level", text);
            }
            finally { log.TerminateEx(); Delete(path); }
        }

        [Fact]
        public void MemLog_MemFlushExMovesMemoryToFileAndEmptiesIt()
        {
            string path = TempFile();
            var log = new CalreviaLogEx(CameraType.TypeU3v);
            try
            {
                // The file log takes Fatal only, so an Info entry reaches the file only by the flush.
                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, false, CamLogLevel.Fatal));
                Assert.Equal(CamApiStatus.Success, log.InitializeMemEx(10000, CamLogLevel.Debug));
                Assert.Equal(CamApiStatus.Success, log.WriteEx(CamLogLevel.Info, "in-memory"));
                Assert.DoesNotContain("in-memory", Read(path));

                // The flush writes the buffered entries to the file whatever the file log's own
                // level.
                Assert.Equal(CamApiStatus.Success, log.MemFlushEx());
                string flushed = Read(path);
                Assert.Contains("[INFO] in-memory", flushed);

                // A second flush must leave the file unchanged, which shows the first flush
                // emptied the memory buffer.
                Assert.Equal(CamApiStatus.Success, log.MemFlushEx());
                Assert.Equal(flushed, Read(path));
            }
            finally { log.TerminateEx(); Delete(path); }
        }

        [Fact]
        public void MemLog_MemOutFileExFlushesThenWritesDirectlyUntilNull()
        {
            string path = TempFile();
            var log = new CalreviaLogEx(CameraType.TypeGev);
            try
            {
                Assert.Equal(CamApiStatus.Success, log.InitializeMemEx(10000, CamLogLevel.Debug));
                log.WriteEx(CamLogLevel.Info, "before-switch");
                // Switching to a file first flushes what is already buffered.
                Assert.Equal(CamApiStatus.Success, log.MemOutFileEx(path));
                Assert.Contains("before-switch", Read(path));

                log.WriteEx(CamLogLevel.Info, "while-switched");
                // While switched, each new entry reaches the file straight away.
                Assert.Contains("while-switched", Read(path));

                // Passing null ends the direct writing, so the next entry does not reach the file.
                Assert.Equal(CamApiStatus.Success, log.MemOutFileEx(null));
                log.WriteEx(CamLogLevel.Info, "after-null");
                Assert.DoesNotContain("after-null", Read(path));
            }
            finally { log.TerminateEx(); Delete(path); }
        }

        [Fact]
        public void MemLog_RefusesBufferBelowMinimum()
        {
            var log = new CalreviaLogEx(CameraType.TypeU3v);
            try
            {
                // 10000 is the smallest buffer accepted.
                Assert.Equal(CamApiStatus.InvalidParameter, log.InitializeMemEx(9999, CamLogLevel.Debug));
                // After the refused buffer size, no log has been set up, so writes return
                // NotInitialize.
                Assert.Equal(CamApiStatus.NotInitialize, log.WriteEx(CamLogLevel.Info, "nowhere"));
                Assert.Equal(CamApiStatus.Success, log.InitializeMemEx(10000, CamLogLevel.Debug));
                Assert.Equal(CamApiStatus.Success, log.WriteEx(CamLogLevel.Info, "somewhere"));
            }
            finally { log.TerminateEx(); }
        }

        [Fact]
        public void Dispose_LaterCallsUseUnknownType()
        {
            string unknownPath = TempFile(), u3vPath = TempFile();
            var unknown = new CalreviaLogEx(CameraType.Unknown);
            var u3v = new CalreviaLogEx(CameraType.TypeU3v);
            try
            {
                Assert.Equal(CamApiStatus.Success, unknown.InitializeFileEx(unknownPath, false, CamLogLevel.Debug));
                Assert.Equal(CamApiStatus.Success, u3v.InitializeFileEx(u3vPath, false, CamLogLevel.Debug));
                // After Dispose, the same instance writes as CameraType.Unknown, so its entry
                // lands in the Unknown log's file and not in its own.
                u3v.Dispose();

                Assert.Equal(CamApiStatus.Success, u3v.WriteEx(CamLogLevel.Info, "after-dispose"));
                Assert.Contains("after-dispose", Read(unknownPath));
                Assert.DoesNotContain("after-dispose", Read(u3vPath));
            }
            finally
            {
                unknown.TerminateEx();
                // A fresh TypeU3v instance is used to end the U3V log, because the disposed
                // instance now addresses the Unknown type.
                new CalreviaLogEx(CameraType.TypeU3v).TerminateEx();
                Delete(unknownPath);
                Delete(u3vPath);
            }
        }

        [Fact]
        public void CalreviaLogWrite_ReachesInitialisedFileLog()
        {
            string path = TempFile();
            var log = new CalreviaLogEx(CameraType.TypeGev);
            try
            {
                Assert.Equal(CamApiStatus.Success, log.InitializeFileEx(path, false, CamLogLevel.Debug));
                // The static API write must reach a file log that was set up through a
                // CalreviaLogEx instance.
                Assert.Equal(CamApiStatus.Success, CalreviaLog.Write(CalreviaLogLevel.Warn, "api-log-line"));
                Assert.Contains("[WARN] api-log-line", Read(path));
            }
            finally { log.TerminateEx(); Delete(path); }
        }
    }
}
