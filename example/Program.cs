/*
 * Lists the cameras through a CameraSystem, opens camera 0, collects five frames through the
 * stream's ImageAcquired callback and writes the fifth as a 24-bit BMP in the temp folder. The
 * callback and Main share received, last and copy, and the AutoResetEvent tells Main when the
 * fifth frame has been copied. Main then stops the stream and converts that copy. Failures of
 * initialization, open or the frame wait print a message and return 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Calrevia.CalreviaCamAPI.NET;
using Calrevia.CalreviaCamAPI.NET.Utility;

// Finds the cameras, prints their information, opens the first one, acquires a few frames,
// saves the last one as a BMP file and closes the camera again.
class Program
{
    static int Main()
    {
        using (CameraSystem system = new CameraSystem())
        {
            CamApiStatus status = system.Initialize(CameraType.TypeAll);
            if (status != CamApiStatus.Success)
            {
                Console.WriteLine("Initialize: " + status);
                return 1;
            }
            system.GetNumOfCameras(out int count);
            Console.WriteLine(count + " camera(s)");
            for (int i = 0; i < count; i++)
            {
                CameraInfo info = null;
                system.GetCameraInformation(i, ref info);
                Console.WriteLine("  [{0}] {1} {2} {3} S/N {4} \"{5}\"", i, info.CamType, info.Manufacturer,
                                  info.ModelName, info.SerialNumber, info.UserDefinedName);
            }

            CameraDevice camera = null;
            // Open is tried only if CreateDeviceObject succeeded, so status carries the first
            // failing step into the single check below.
            status = system.CreateDeviceObject(0, ref camera);
            if (status == CamApiStatus.Success) status = camera.Open();
            if (status != CamApiStatus.Success)
            {
                Console.WriteLine("Open: " + status);
                return 1;
            }
            Console.WriteLine("Opened camera 0: " + camera.CamType);

            const int frames = 5;
            int received = 0;
            CameraImageInfo last = null;
            IntPtr copy = IntPtr.Zero;
            using (AutoResetEvent done = new AutoResetEvent(false))
            {
                camera.camStream.ImageAcquired += (stream, e) =>
                {
                    CameraImageInfo info = e.ImageInfo;
                    Console.WriteLine("  frame {0}: {1}x{2} {3}", info.BlockID, info.SizeX, info.SizeY, info.PixelFormat);
                    // The pre-increment makes the fifth callback, and only that one, copy its
                    // frame: with frames = 5, callbacks 1 to 4 just print and unlock.
                    if (++received == frames)
                    {
                        // Copies the frame out before its buffer goes back to the stream.
                        copy = Marshal.AllocHGlobal(info.Size);
                        CameraUtility.CopyMemoryT(copy, info.BufferPointer, info.Size);
                        last = info;
                        done.Set();
                    }
                    // The fifth buffer is handed back as well, which is why its bytes had to be
                    // copied first.
                    stream.UnlockBuffer(e.BufferIndex);
                };
                camera.camStream.Open(out int maxPayloadSize);
                camera.camControl.SetAcquisitionFrameCount(frames);
                camera.camStream.Start(CameraAcquisitionMode.MultiFrame);
                // Waits at most 5000 ms for the callback's Set; the stream is stopped whether or
                // not the fifth frame arrived.
                bool complete = done.WaitOne(5000);
                camera.camStream.Stop();
                if (!complete)
                {
                    Console.WriteLine("No frames");
                    return 1;
                }
            }

            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "last-frame.bmp");
            // Three bytes per pixel for BGR24: a 640x480 frame needs 640*480*3 = 921600 bytes.
            IntPtr bgr = Marshal.AllocHGlobal(last.SizeX * last.SizeY * 3);
            // Reads from the copy rather than last.BufferPointer, because that buffer was already
            // unlocked inside the callback.
            status = CameraUtility.ConvertImage(DstPixelFormat.BGR24, last.PixelFormat, true, bgr, copy, last.SizeX, last.SizeY);
            // The BMP is written only if the conversion succeeded; the printed status belongs to
            // whichever step ran last.
            if (status == CamApiStatus.Success) status = CameraUtility.SaveBmpRGB(bgr, last.SizeX, last.SizeY, path);
            Console.WriteLine("Saved " + path + ": " + status);
            Marshal.FreeHGlobal(bgr);
            Marshal.FreeHGlobal(copy);
            camera.Close();
        }
        return 0;
    }
}
