/*
 * Delegate signatures for stream, camera event and device removal events; each names its source
 * type as the sender, so handlers need no cast. Image and buffer events come from CameraStream and
 * removal comes from CameraDevice.
 */
using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    public delegate void BufferBusyReceivedEventHandler(CameraStream sender, BufferBusyReceivedEventArgs e);

    public delegate void CameraEventReceivedEventHandler(CameraEvent sender, EventArgs e);

    public delegate void CameraEventReceivedExEventHandler(CameraEvent sender, CameraEventAcquiredEventArgs e);

    public delegate void ImageAcquiredEventHandler(CameraStream sender, ImageAcquiredEventArgs e);

    public delegate void ImageErrorReceivedEventHandler(CameraStream sender, ImageErrorReceivedEventArgs e);

    public delegate void RemovedEventHandler(CameraDevice sender, EventArgs e);
}
