/*
 * Tests the frame path from a camera's stream to the test's own queues: each test opens a camera
 * through OpenCamera, configures it through camControl, subscribes handlers to the stream's events
 * and then opens and starts the stream. The stream raises ImageAcquired, BufferBusyReceived or
 * ImageErrorReceived on another thread, so the handlers only enqueue into concurrent queues. The
 * test thread waits on the completion handle passed to Open, or polls with WaitUntil, and asserts
 * on the queues only after Stop. Every Start is paired with a Stop in a finally block, so a failed
 * assertion does not leave the stream running while the system is disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Calrevia.CalreviaCamAPI.NET.Tests
{
    /// <summary>
    /// Each test builds its own CameraSystem in a using block, because OpenCamera asserts that
    /// Initialize succeeds and a second Initialize on a live system does not.
    /// </summary>
    public class StreamTests
    {
        // Initialises the system and opens the camera at the index (0: U3V 640x480 BayerRG8, 1: GEV 320x240 Mono8).
        internal static CameraDevice OpenCamera(CameraSystem system, int index, bool useGenICam = true)
        {
            // Must run first: CreateDeviceObject is refused with NotInitialize on a system that
            // has not been initialised.
            Assert.Equal(CamApiStatus.Success, system.Initialize());
            CameraDevice camera = null;
            Assert.Equal(CamApiStatus.Success, system.CreateDeviceObject(index, ref camera));
            Assert.Equal(CamApiStatus.Success, camera.Open(useGenICam));
            return camera;
        }

        // Starts a single-frame acquisition on the open stream, waits for the frame and stops.
        internal static void AcquireSingleFrame(CameraStream stream, WaitHandle completed)
        {
            Assert.Equal(CamApiStatus.Success, stream.Start(CameraAcquisitionMode.SingleFrame));
            try
            {
                // Waits up to 2000 ms for the completion handle that was passed to the stream's
                // Open; a timeout fails the test, and the finally block still stops the stream.
                Assert.True(completed.WaitOne(2000));
            }
            finally
            {
                stream.Stop();
            }
        }

        /// <summary>
        /// Polls the condition every 5 ms and returns true as soon as it holds, or false once more
        /// than timeoutMs has elapsed; the condition is checked before any sleep, so one that
        /// already holds returns at once.
        /// </summary>
        internal static bool WaitUntil(Func<bool> condition, int timeoutMs = 2000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs) return false;
                Thread.Sleep(5);
            }
            return true;
        }

        // Records the frames of the stream (with unlock, only those whose buffer unlocked); the handler runs
        // on the stand-in's thread, so it only records and never asserts.
        private static ConcurrentQueue<CameraImageInfo> Record(CameraStream stream, bool unlock)
        {
            // The handler must be subscribed before Start, or frames that arrive early are not
            // recorded.
            ConcurrentQueue<CameraImageInfo> frames = new ConcurrentQueue<CameraImageInfo>();
            stream.ImageAcquired += (sender, e) =>
            {
                // With unlock set, a frame whose UnlockBuffer call fails is dropped and never
                // counted; with unlock clear, every buffer stays locked after delivery, which
                // LockedBuffersRaiseBufferBusy depends on.
                if (unlock && sender.UnlockBuffer(e.BufferIndex) != CamApiStatus.Success) return;
                frames.Enqueue(e.ImageInfo);
            };
            return frames;
        }

        [Fact]
        public void ContinuousStreamDeliversFramesOfTheSetSizeAndFormat()
        {
            using (CameraSystem system = new CameraSystem())
            {
                CameraDevice camera = OpenCamera(system, 0);
                CameraStream stream = camera.camStream;
                // Arguments are width, height, X offset and Y offset, as the frame check below
                // reads them back: 320x240 at (16, 8).
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetRoi(320, 240, 16, 8));
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetPixelFormat(CameraPixelFormat.Mono8));
                ConcurrentQueue<CameraImageInfo> frames = Record(stream, true);
                CamApiStatus stopped;
                using (AutoResetEvent completed = new AutoResetEvent(false))
                {
                    // The ROI and pixel format are set before Open, because the maximum payload is
                    // worked out here: 320 x 240 pixels at one byte per Mono8 pixel gives 76800
                    // bytes.
                    Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int maxPayload));
                    Assert.Equal(320 * 240, maxPayload);
                    Assert.Equal(CamApiStatus.Success, stream.Start());
                    try
                    {
                        Assert.True(completed.WaitOne(2000));
                        // More frames than buffers: each buffer was unlocked and used again.
                        Assert.True(WaitUntil(() => frames.Count >= 10));
                    }
                    finally
                    {
                        // The Stop status is kept and asserted only after the finally block, so
                        // the stream is stopped even when an assertion inside the try block fails.
                        stopped = stream.Stop();
                    }
                }
                Assert.Equal(CamApiStatus.Success, stopped);

                CameraImageInfo[] got = frames.ToArray();
                Assert.All(got, f =>
                {
                    Assert.Equal(CameraPixelFormat.Mono8, f.PixelFormat);
                    Assert.Equal((320, 240, 16, 8), (f.SizeX, f.SizeY, f.OffsetX, f.OffsetY));
                    Assert.NotEqual(IntPtr.Zero, f.BufferPointer);
                });
                // Every frame has a new block ID.
                for (int i = 1; i < got.Length; i++) Assert.True(got[i].BlockID > got[i - 1].BlockID);
                // Stopped: no more frames.
                int count = frames.Count;
                // Gives a stopped stream 50 ms in which to deliver any stray frame before the
                // count is compared again.
                Thread.Sleep(50);
                Assert.Equal(count, frames.Count);
            }
        }

        [Theory]
        [InlineData(CameraAcquisitionMode.SingleFrame, 1)]
        [InlineData(CameraAcquisitionMode.MultiFrame, 3)]
        public void AcquisitionModeGivesItsNumberOfFrames(CameraAcquisitionMode mode, int expected)
        {
            using (CameraSystem system = new CameraSystem())
            {
                CameraDevice camera = OpenCamera(system, 1);
                CameraStream stream = camera.camStream;
                // SingleFrame still delivers one frame with a frame count of 3, while MultiFrame
                // delivers exactly 3.
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetAcquisitionFrameCount(3));
                ConcurrentQueue<CameraImageInfo> frames = Record(stream, true);
                // This overload takes no completion handle, so the test polls the queue with
                // WaitUntil instead.
                Assert.Equal(CamApiStatus.Success, stream.Open(out int _));
                Assert.Equal(CamApiStatus.Success, stream.Start(mode));
                try
                {
                    Assert.True(WaitUntil(() => frames.Count >= expected));
                    // The extra wait lets any frame beyond the expected count arrive before the
                    // exact count is asserted.
                    Thread.Sleep(150);   // 15 frame periods
                    Assert.Equal(expected, frames.Count);
                }
                finally
                {
                    stream.Stop();
                }
            }
        }

        // Each command gives exactly one frame; none come without one.
        private static void AssertOneFramePerCommand(ConcurrentQueue<CameraImageInfo> frames, AutoResetEvent completed,
            Func<CamApiStatus> command)
        {
            // 150 ms with no command proves that the stream delivers nothing unprompted after
            // Start.
            Thread.Sleep(150);
            Assert.Empty(frames);
            // For the i-th command the queue must hold exactly i frames: a missing frame or a
            // duplicate both fail the count.
            for (int i = 1; i <= 3; i++)
            {
                Assert.Equal(CamApiStatus.Success, command());
                // The AutoResetEvent resets on each successful wait, so each WaitOne here waits
                // for the signal that follows the command just issued.
                Assert.True(completed.WaitOne(2000));
                Assert.Equal(i, frames.Count);
            }
            Thread.Sleep(50);
            Assert.Equal(3, frames.Count);
        }

        [Fact]
        public void TriggerModeGivesOneFramePerSoftwareTrigger()
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent completed = new AutoResetEvent(false))
            {
                CameraDevice camera = OpenCamera(system, 0);
                CameraStream stream = camera.camStream;
                // Trigger mode and software source are set before the stream opens; after Start,
                // frames come only from ExecuteSoftwareTrigger.
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetTriggerMode(true));
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetTriggerSource(CameraTriggerSource.Software));
                ConcurrentQueue<CameraImageInfo> frames = Record(stream, true);
                Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int _));
                Assert.Equal(CamApiStatus.Success, stream.Start());
                try
                {
                    AssertOneFramePerCommand(frames, completed, camera.camControl.ExecuteSoftwareTrigger);
                }
                finally
                {
                    stream.Stop();
                }
            }
        }

        [Fact]
        public void ImageBufferReadGivesOneFramePerRead()
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent completed = new AutoResetEvent(false))
            {
                CameraDevice camera = OpenCamera(system, 1);
                CameraStream stream = camera.camStream;
                // The camera's image buffer mode must be On and the stream started in
                // ImageBufferRead mode; each ExecuteImageBufferRead then yields one frame.
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetImageBufferMode(CameraImageBufferMode.On));
                ConcurrentQueue<CameraImageInfo> frames = Record(stream, true);
                Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int _));
                Assert.Equal(CamApiStatus.Success, stream.Start(CameraAcquisitionMode.ImageBufferRead));
                try
                {
                    AssertOneFramePerCommand(frames, completed, camera.camControl.ExecuteImageBufferRead);
                }
                finally
                {
                    stream.Stop();
                }
            }
        }

        [Fact]
        public void LockedBuffersRaiseBufferBusy()
        {
            using (CameraSystem system = new CameraSystem())
            {
                CameraDevice camera = OpenCamera(system, 1);
                CameraStream stream = camera.camStream;
                ConcurrentQueue<CameraImageInfo> frames = Record(stream, false);
                ConcurrentQueue<int> busy = new ConcurrentQueue<int>();
                stream.BufferBusyReceived += (sender, e) => busy.Enqueue(e.BufferIndex);
                // Opens the stream with two buffers; because the handler never unlocks them, both
                // stay locked once they are filled.
                Assert.Equal(CamApiStatus.Success, stream.Open(2, out int _));
                Assert.Equal(CamApiStatus.Success, stream.Start());
                try
                {
                    // Waits for at least two busy reports, so the stream must have wrapped past
                    // both locked buffers more than once.
                    Assert.True(WaitUntil(() => busy.Count >= 2));
                }
                finally
                {
                    stream.Stop();
                }
                // Both buffers were filled once and stay locked; the ring's next buffer is busy.
                Assert.Equal(2, frames.Count);
                // Every busy report names buffer 0: after buffers 0 and 1 are filled, the next
                // buffer in the ring is 0 again.
                Assert.All(busy, index => Assert.Equal(0, index));
            }
        }

        [Fact]
        public void LargerRoiAfterOpenGivesImageErrorsUntilThePayloadSettingIsUpdated()
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent completed = new AutoResetEvent(false))
            {
                CameraDevice camera = OpenCamera(system, 1);
                CameraStream stream = camera.camStream;
                ConcurrentQueue<CameraImageInfo> frames = Record(stream, true);
                ConcurrentQueue<CamApiStatus> errors = new ConcurrentQueue<CamApiStatus>();
                stream.ImageErrorReceived += (sender, e) => errors.Enqueue(e.ErrorStatus);
                // The payload is fixed when the stream opens: 160 x 120 Mono8 gives 19200 bytes,
                // checked below.
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetRoi(160, 120, 0, 0));
                Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int maxPayload));
                Assert.Equal(160 * 120, maxPayload);
                // The ROI grows to 320 x 240 (76800 bytes) after Open, so each frame no longer
                // fits the buffers that were sized at Open.
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetRoi(320, 240, 0, 0));

                Assert.Equal(CamApiStatus.Success, stream.Start());
                try
                {
                    // While the payload setting is stale, frames surface only as
                    // ImageErrorReceived events and never reach ImageAcquired.
                    Assert.True(WaitUntil(() => errors.Count >= 2));
                }
                finally
                {
                    stream.Stop();
                }
                Assert.Empty(frames);
                Assert.All(errors, st => Assert.Equal(CamApiStatus.BufferTooSmall, st));

                // Resizes the stream's transfer setting to the current ROI; a restart after this
                // delivers full-size frames.
                Assert.Equal(CamApiStatus.Success, stream.UpdatePayloadTransferSetting());
                Assert.Equal(CamApiStatus.Success, stream.Start());
                try
                {
                    Assert.True(completed.WaitOne(2000));
                }
                finally
                {
                    stream.Stop();
                }
                // The queue was empty before this restart, so its first entry is the first frame
                // delivered after the update.
                Assert.True(frames.TryPeek(out CameraImageInfo first));
                Assert.Equal((320, 240), (first.SizeX, first.SizeY));
            }
        }

        [Fact]
        public void StartNeedsAnOpenDevice()
        {
            using (CameraSystem system = new CameraSystem())
            {
                Assert.Equal(CamApiStatus.Success, system.Initialize());
                CameraDevice camera = null;
                Assert.Equal(CamApiStatus.Success, system.CreateDeviceObject(0, ref camera));
                // A device object that was created but never opened cannot start its stream, and
                // Start returns Unsuccessful rather than throwing.
                Assert.Equal(CamApiStatus.Unsuccessful, camera.camStream.Start());

                // A closed device takes the same path again.
                Assert.Equal(CamApiStatus.Success, camera.Open());
                Assert.Equal(CamApiStatus.Success, camera.camStream.Open(out int _));
                Assert.Equal(CamApiStatus.Success, camera.Close());
                // Close is accepted even while the stream is open, after which Start is refused
                // again.
                Assert.Equal(CamApiStatus.Unsuccessful, camera.camStream.Start(CameraAcquisitionMode.SingleFrame));
            }
        }

        [Fact]
        public void ChunkDataOfTheFrameReadsBackThroughGenApi()
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent completed = new AutoResetEvent(false))
            {
                CameraDevice camera = OpenCamera(system, 0);
                CameraStream stream = camera.camStream;
                CameraControl control = camera.camControl;
                // The exposure of 2500 is read back from the ExposureTime chunk below, so the
                // chunk value is compared with the setting.
                Assert.Equal(CamApiStatus.Success, control.SetExposureTime(2500));
                Assert.Equal(CamApiStatus.Success, control.SetChunkModeActive(true));
                Assert.Equal(CamApiStatus.Success, control.SetChunkEnable(CameraChunkSelector.BlockID, true));
                Assert.Equal(CamApiStatus.Success, control.SetChunkEnable(CameraChunkSelector.ExposureTime, true));
                ConcurrentQueue<CameraImageInfo> frames = Record(stream, true);
                Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int _));

                // 256 bytes of unmanaged memory hold the chunk data; the stream is given only the
                // pointer and size, and the memory is freed in the finally block.
                IntPtr chunk = Marshal.AllocHGlobal(256);
                try
                {
                    // The chunk buffer is attached after Open and before acquisition.
                    Assert.Equal(CamApiStatus.Success, stream.ChunkAttachBuffer(chunk, 256));
                    AcquireSingleFrame(stream, completed);
                    // Copies the chunk data of the frame just acquired into the attached buffer,
                    // so that GenApi's chunk nodes read this frame's values.
                    Assert.Equal(CamApiStatus.Success, stream.ChunkUpdateBuffer(chunk));
                    Assert.True(frames.TryPeek(out CameraImageInfo frame));
                    // ChunkBlockID must equal the BlockID reported with the frame itself, which
                    // ties the chunk data to that frame.
                    Assert.Equal((long)frame.BlockID, camera.genApi.GetIntValue("ChunkBlockID"));
                    Assert.Equal(2500.0, camera.genApi.GetFloatValue("ChunkExposureTime"));
                }
                finally
                {
                    // ReleaseStream runs before FreeHGlobal, so the memory attached to the stream
                    // is freed only after the stream has been released.
                    stream.ReleaseStream();
                    Marshal.FreeHGlobal(chunk);
                }
            }
        }

        [Fact]
        public void LowLevelApiOpensOnTheInternalRingAndRefusesUnknownRequests()
        {
            // The ring's count is checked against its range (4 to 512) and kept for later opens.
            Assert.Equal(CamApiStatus.InvalidParameter, CameraStreamEx.SetApiInternalStrmRingBufferCount(3));
            // 3 and 513 lie just outside the accepted range and 4 and 512 are its bounds, so all
            // four edges of the range are exercised.
            Assert.Equal(CamApiStatus.InvalidParameter, CameraStreamEx.SetApiInternalStrmRingBufferCount(513));
            Assert.Equal(CamApiStatus.Success, CameraStreamEx.SetApiInternalStrmRingBufferCount(512));
            Assert.Equal(CamApiStatus.Success, CameraStreamEx.SetApiInternalStrmRingBufferCount(4));
            try
            {
                using (CameraSystem system = new CameraSystem())
                using (AutoResetEvent completed = new AutoResetEvent(false))
                {
                    CameraDevice camera = OpenCamera(system, 0);
                    CameraStreamLowLevelAPI lowLevel = camera.camStream.lowLevelApi;
                    int maxPayload = 0;
                    // Opens the low-level stream on the library's internal ring, using the count
                    // of 4 set above, and returns the payload through the ref argument.
                    Assert.Equal(CamApiStatus.Success, lowLevel.Open(completed, ref maxPayload));
                    Assert.Equal(640 * 480, maxPayload);   // BayerRG8, 8 bits a pixel
                    Assert.Equal(CamApiStatus.Success, lowLevel.FlushWaitQueue());
                    // A handle the stream never issued is refused with InvalidRequestHandle by
                    // both EnqueueRequest and ReleaseRequest, with no exception.
                    Assert.Equal(CamApiStatus.InvalidRequestHandle, lowLevel.EnqueueRequest(0x12345UL));
                    Assert.Equal(CamApiStatus.InvalidRequestHandle, lowLevel.ReleaseRequest(0x12345UL));

                    // A frame is still acquired through the high-level stream after the low-level
                    // Open, so the two share the same open stream.
                    AcquireSingleFrame(camera.camStream, completed);
                }
            }
            finally
            {
                // The ring count persists across opens, so it is reset to 8 here, so that the
                // count set in this test does not carry over into other tests.
                CameraStreamEx.SetApiInternalStrmRingBufferCount(8);
            }
        }
    }
}
