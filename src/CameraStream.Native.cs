/*
 * Bridges a native image stream to .NET events. The constructor turns three instance methods into
 * unmanaged function pointers once. Open creates the native stream, pins the delegates with
 * GCHandles and registers them. ReleaseStream clears the registrations, closes the stream and
 * frees the handles. In between, the native side calls OnImageAcquired, OnImageError and
 * OnBufferBusy, which pack their arguments into event args and raise the matching events;
 * OnImageAcquired also sets the completion event given to Open.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Calrevia.CalreviaCamAPI.NET
{
	/// <summary>
	/// CameraStream: opening and closing of the native stream, and its callbacks.
	/// </summary>
	public partial class CameraStream
	{
		/// <summary>
		/// Function pointers of the three callbacks, as the native registration takes them.
		/// </summary>
		internal UInt64 _funcAcquiredImage ;
		internal UInt64 _funcErrorImage ;
		internal UInt64 _funcBusyBuffer ;

		/// <summary>
		/// Builds each delegate and its function pointer once, so every Open registers the same
		/// pointers; a pointer stays usable only while its delegate in the _fp fields is alive.
		/// </summary>
		internal unsafe CameraStream(CameraDevice sender)
		{
			_parent = sender ;
			// Created signaled, so a first wait on any of them returns at once.
			_acquiredAutoResetEvent = new AutoResetEvent(true) ;
			_errorAutoResetEvent = new AutoResetEvent(true) ;
			_busyAutoResetEvent = new AutoResetEvent(true) ;

			_fpAcquiredImage = new CallbackImageAcquiredEventHandler(OnImageAcquired) ;
			_ipAcquiredImage = Marshal.GetFunctionPointerForDelegate(_fpAcquiredImage) ;
			_funcAcquiredImage = (UInt64)_ipAcquiredImage ;

			_fpErrorImage = new CallbackImageErrorEventHandler(OnImageError) ;
			_ipErrorImage = Marshal.GetFunctionPointerForDelegate(_fpErrorImage) ;
			_funcErrorImage = (UInt64)_ipErrorImage ;

			_fpBusyBuffer = new CallbackBufferBusyEventHandler(OnBufferBusy) ;
			_ipBusyBuffer = Marshal.GetFunctionPointerForDelegate(_fpBusyBuffer) ;
			_funcBusyBuffer = (UInt64)_ipBusyBuffer ;

			lowLevelApi = new CameraStreamLowLevelAPI(this) ;
		}

		~CameraStream()
		{
			Dispose(false) ;
		}

		/// <summary>
		/// Opens the stream and registers the callbacks.
		/// </summary>
		/// <param name="compEvent">Event set on each acquired image (null: none)</param>
		/// <param name="apiBufferCount">Number of buffers managed by the API</param>
		/// <param name="maxPacketSize">Maximum packet size (0: camera setting)</param>
		/// <param name="maxPayloadSize">[OUT]Maximum payload size that can be transferred</param>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus Open(AutoResetEvent compEvent, int apiBufferCount, int maxPacketSize, out int maxPayloadSize)
		{
			CamApiStatus status ;
			// Zeroed first so a failed open reports a payload size of 0.
			maxPayloadSize = 0 ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.Open, camHandle=0x" + _parent._camHandle.ToString("X16") + ", apiBufferCount=" + apiBufferCount.ToString() + ", maxPacketSize=" + maxPacketSize.ToString()) ;
			}

			UInt64 streamHandle ;
			UInt32 payloadSize ;
			status = (CamApiStatus)Api._Strm_Open(_parent._camHandle, out streamHandle, (uint)apiBufferCount, (uint)maxPacketSize, out payloadSize) ;
			if (status == CamApiStatus.Success)
			{
				// The handle and completion event are stored only on success; after a failure
				// _streamHandle keeps its previous value.
				_streamHandle = streamHandle ;
				_compEvent = compEvent ;
				// The delegates are kept from collection while the native stream may call them.
				_gchAcquiredImage = GCHandle.Alloc(_fpAcquiredImage) ;
				_gchErrorImage = GCHandle.Alloc(_fpErrorImage) ;
				_gchBusyBuffer = GCHandle.Alloc(_fpBusyBuffer) ;
				maxPayloadSize = (int)payloadSize ;
				// Registration stops at the first failing callback and its status is returned,
				// while the stream stays open and the three handles stay allocated.
				status = SetCallbackImageAcquired() ;
				if (status == CamApiStatus.Success) { status = SetCallbackErrorImage() ; }
				if (status == CamApiStatus.Success) { status = SetCallbackBusyBuffer() ; }
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(status, "EXIT:CameraStream.Open, streamHandle=0x" + _streamHandle.ToString("X16")) ;
			}

			_parent._lastStatus = status ;
			return status ;
		}

		/// <summary>
		/// Clears the callbacks and closes the stream.
		/// </summary>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus ReleaseStream()
		{
			CamApiStatus status = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.ReleaseStream, streamHandle=0x" + _streamHandle.ToString("X16")) ;
			}

			// A zero handle means no open stream, so a second call skips the close, frees nothing
			// and returns Success.
			if (_streamHandle != 0)
			{
				// Registrations are cleared before the native close and the GCHandles are freed
				// only after it, so the delegates stay reachable while the stream could still call
				// them.
				ClearCallbackImageAcquired() ;
				ClearCallbackErrorImage() ;
				ClearCallbackBusyBuffer() ;
				status = (CamApiStatus)Api._Strm_Close(_streamHandle) ;
				_streamHandle = 0 ;
				_compEvent = null ;
				_openedLowLevel = false ;
				_parent._isStartedStrm = false ;
				_gchAcquiredImage.Free() ;
				_gchErrorImage.Free() ;
				_gchBusyBuffer.Free() ;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(status, "EXIT:CameraStream.ReleaseStream") ;
			}

			_parent._lastStatus = status ;
			return status ;
		}

		private unsafe void OnImageAcquired(UInt64 hCam, UInt64 hStrm, _CAM_IMAGE_INFO* pImageInfo, UInt32 bufferIndex, void* pContext)
		{
			// Copies every field of the native struct into a managed object, so handlers never
			// touch pImageInfo; bufferPtr still points into the stream's buffer, which the example
			// program returns by calling UnlockBuffer with e.BufferIndex.
			CameraImageInfo info = new CameraImageInfo() ;
			info.timestamp = pImageInfo->timestamp ;
			info.pixelFormat = (CameraPixelFormat)pImageInfo->pixelFormat ;
			info.sizeX = pImageInfo->sizeX ;
			info.sizeY = pImageInfo->sizeY ;
			info.offsetX = pImageInfo->offsetX ;
			info.offsetY = pImageInfo->offsetY ;
			info.paddingX = pImageInfo->paddingX ;
			info.blockID = pImageInfo->blockID ;
			info.bufferPtr = (IntPtr)pImageInfo->bufferPtr ;
			info.size = pImageInfo->size ;
			info.imageID = pImageInfo->imageID ;
			info.status = (CamApiStatus)pImageInfo->status ;

			ImageAcquiredEventArgs e = new ImageAcquiredEventArgs() ;
			e.imageInfo = info ;
			e.bufferIndex = (int)bufferIndex ;
			// Copying the event to a local first keeps a handler removed on another thread,
			// between the check and the call, from causing a null dereference.
			ImageAcquiredEventHandler handler = ImageAcquired ;
			if (handler != null) { handler(this, e) ; }

			// The same copy guards against ReleaseStream nulling _compEvent; the completion event
			// is set only after every handler has returned.
			AutoResetEvent compEvent = _compEvent ;
			if (compEvent != null) { compEvent.Set() ; }
		}

		private unsafe void OnImageError(UInt64 hCam, UInt64 hStrm, UInt32 errorStatus, UInt32 bufferIndex, void* pContext)
		{
			ImageErrorReceivedEventArgs e = new ImageErrorReceivedEventArgs() ;
			e.errorStatus = (CamApiStatus)errorStatus ;
			e.bufferIndex = (int)bufferIndex ;
			ImageErrorReceivedEventHandler handler = ImageErrorReceived ;
			if (handler != null) { handler(this, e) ; }
		}

		private unsafe void OnBufferBusy(UInt64 hCam, UInt64 hStrm, UInt32 bufferIndex, void* pContext)
		{
			BufferBusyReceivedEventArgs e = new BufferBusyReceivedEventArgs() ;
			e.bufferIndex = (int)bufferIndex ;
			BufferBusyReceivedEventHandler handler = BufferBusyReceived ;
			if (handler != null) { handler(this, e) ; }
		}
	}
}
