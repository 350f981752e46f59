/*
 * Tests that camera events reach their handlers during acquisition. Each test opens a
 * CameraSystem, gets a camera through StreamTests.OpenCamera, then opens and activates events on
 * camEvent before opening and driving camStream. Afterwards it checks counters, queued event
 * arguments, payload bytes or wait handles. The order of calls matters: Activate fails before
 * Open, and a deactivated event raises nothing. The last test turns on trigger mode, so starting
 * the stream yields no frame until a software trigger is executed.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Calrevia.CalreviaCamAPI.NET.Tests
{
    public class EventTests
    {
        // Index 0 supports IIDC2 (event IDs are the types); index 1 is a GEV camera without it (IDs from 0x9000).
        [Theory]
        [InlineData(0, 0u)]
        [InlineData(1, 0x9000u)]
        public void ActivatedEventsArriveFromAnAcquisition(int index, uint idBase)
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent exposureStarted = new AutoResetEvent(false))
            using (AutoResetEvent completed = new AutoResetEvent(false))
            {
                CameraDevice camera = StreamTests.OpenCamera(system, index);
                CameraEvent events = camera.camEvent;
                // Activate before Open has no event handle yet and returns InvalidEventHandle; the
                // same call succeeds once Open has run.
                Assert.Equal(CamApiStatus.InvalidEventHandle, events.Activate(CameraEventType.ExposureStart, exposureStarted));

                int exposureStarts = 0, transferEnds = 0, exposureEnds = 0;
                // The queue keeps arrival order, which the sequence check after the acquisition
                // relies on.
                ConcurrentQueue<CameraEventAcquiredEventArgs> received = new ConcurrentQueue<CameraEventAcquiredEventArgs>();
                events.ExposureStartReceived += (sender, e) => Interlocked.Increment(ref exposureStarts);
                events.FrameTransferEndReceived += (sender, e) => Interlocked.Increment(ref transferEnds);
                events.ExposureEndReceived += (sender, e) => Interlocked.Increment(ref exposureEnds);
                events.CameraEventReceived += (sender, e) => received.Enqueue(e);

                Assert.Equal(CamApiStatus.Success, events.Open());
                Assert.Equal(CamApiStatus.Success, events.Activate(CameraEventType.ExposureStart, exposureStarted));
                Assert.Equal(CamApiStatus.Success, events.Activate(CameraEventType.FrameTransferEnd));
                Assert.Equal(CamApiStatus.Success, events.Activate(CameraEventType.ExposureEnd));
                // ExposureEnd is activated and then deactivated, so the expected counts are one
                // exposure start, one transfer end and zero exposure ends.
                Assert.Equal(CamApiStatus.Success, events.Deactivate(CameraEventType.ExposureEnd));

                CameraStream stream = camera.camStream;
                Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int _));
                // A frame's events come before the frame itself.
                StreamTests.AcquireSingleFrame(stream, completed);
                // WaitOne(0) only polls, which is enough because AcquireSingleFrame returns after
                // the frame and the frame's events precede it.
                Assert.True(exposureStarted.WaitOne(0));
                Assert.Equal((1, 1, 0), (exposureStarts, transferEnds, exposureEnds));
                Assert.Equal(new[] { CameraEventType.ExposureStart, CameraEventType.FrameTransferEnd },
                    received.Select(e => e.EventType));
                Assert.All(received, e =>
                {
                    // For index 1 the ID is the type's value offset by 0x9000; for index 0 the
                    // offset is zero, so the ID equals the type.
                    Assert.Equal((int)(idBase + (uint)e.EventType), e.EventId);
                    Assert.Equal(IntPtr.Zero, e.BufferPtr);   // only OpenEx hands the payload
                });
            }
        }

        [Fact]
        public void OpenExHandsTheEventPayload()
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent completed = new AutoResetEvent(false))
            {
                CameraDevice camera = StreamTests.OpenCamera(system, 1);
                CameraEvent events = camera.camEvent;
                CameraStream stream = camera.camStream;
                // The payload IDs start at -1 while requestId and eventId start at 0, so if no
                // payload ever arrives the equality checks fail instead of passing on defaults.
                ulong frameBlock = 0, payloadBlock = 0;
                int requestId = 0, payloadRequestId = -1, eventId = 0, payloadEventId = -1;
                stream.ImageAcquired += (sender, e) => frameBlock = e.ImageInfo.BlockID;
                events.CameraEventReceived += (sender, e) =>
                {
                    // The payload: event ID (16 bits) at 0, request ID (32) at 4, block ID (64) at 8.
                    if (e.BufferPtr == IntPtr.Zero) return;
                    (requestId, eventId) = (e.RequestId, e.EventId);
                    // The 16-bit read is cast to ushort because IDs from 0x9000 have the top bit
                    // set; a plain Int16 would sign-extend them to negative ints and miss the
                    // comparison.
                    payloadEventId = (ushort)Marshal.ReadInt16(e.BufferPtr, 0);
                    payloadRequestId = Marshal.ReadInt32(e.BufferPtr, 4);
                    payloadBlock = (ulong)Marshal.ReadInt64(e.BufferPtr, 8);
                };

                Assert.Equal(CamApiStatus.Success, events.OpenEx());
                Assert.Equal(CamApiStatus.Success, events.Activate(CameraEventType.ExposureEnd));
                Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int _));
                StreamTests.AcquireSingleFrame(stream, completed);
                // A non-zero frameBlock shows ImageAcquired fired, so the next check ties the
                // event payload to that same frame's block ID.
                Assert.NotEqual(0UL, frameBlock);
                Assert.Equal(frameBlock, payloadBlock);
                Assert.Equal(requestId, payloadRequestId);
                Assert.Equal(0x9000 + (int)CameraEventType.ExposureEnd, eventId);
                Assert.Equal(eventId, payloadEventId);
            }
        }

        [Fact]
        public void TriggeredCameraWaitsAndSignalsTheSoftwareTrigger()
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent waiting = new AutoResetEvent(false))
            using (AutoResetEvent triggered = new AutoResetEvent(false))
            using (AutoResetEvent completed = new AutoResetEvent(false))
            {
                CameraDevice camera = StreamTests.OpenCamera(system, 0);
                CameraEvent events = camera.camEvent;
                CameraStream stream = camera.camStream;
                // Trigger mode is set before the stream starts, so the started stream waits for a
                // trigger instead of producing frames.
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetTriggerMode(true));
                Assert.Equal(CamApiStatus.Success, events.Open());
                Assert.Equal(CamApiStatus.Success, events.Activate(CameraEventType.FrameTriggerWait, waiting));
                Assert.Equal(CamApiStatus.Success, events.Activate(CameraEventType.FrameTrigger, triggered));
                Assert.Equal(CamApiStatus.Success, stream.Open(completed, 4, 0, out int _));
                Assert.Equal(CamApiStatus.Success, stream.Start());
                try
                {
                    Assert.True(waiting.WaitOne(2000));
                    // No FrameTrigger within 100 ms shows that waiting alone does not trigger a
                    // frame until ExecuteSoftwareTrigger is called.
                    Assert.False(triggered.WaitOne(100));
                    Assert.Equal(CamApiStatus.Success, camera.camControl.ExecuteSoftwareTrigger());
                    Assert.True(triggered.WaitOne(2000));
                    Assert.True(completed.WaitOne(2000));
                    // After its frame the camera waits for the next trigger again.
                    Assert.True(waiting.WaitOne(2000));
                }
                finally
                {
                    // Stopping in finally ends acquisition even when an assertion throws, before
                    // the using blocks dispose the wait handles and the system.
                    stream.Stop();
                }
            }
        }
    }
}
