using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
	/// <summary>
	/// This is stream request information.
	/// Functions of this class are able to access by both stream control function EnqueueRequestEvent 
	/// and image acquire event ImageAcquiredEvent.<br/>
	/// </summary>
	/// <remarks>
	/// This class is for future extension.
	/// </remarks>
	public class U3vStreamRequestInfo
	{
		internal IntPtr _leader ;
		internal IntPtr _trailer ;
		internal IntPtr _payload ;
		internal int _payloadSize ;
	
		internal U3vStreamRequestInfo(){}

		/// <summary>
		/// Gets The Pointer of the Leader<br/>
		/// </summary>
		public IntPtr Leader
		{
			get { return this._leader ; }
		}

		/// <summary>
		/// Gets The Pointer of the Trailer<br/>
		/// </summary>
		public IntPtr Trailer
		{
			get { return this._trailer ; }
		}

		/// <summary>
		/// Gets The Pointer of the Payload<br/>
		/// </summary>
		public IntPtr Payload
		{
			get { return this._payload ; }
		}

		/// <summary>
		/// Gets Size(Byte) of the Payload
		/// </summary>
		public int PayloadSize
		{
			get { return this._payloadSize ; }
		}
	}

	/// <summary>
	/// This is stream request information.
	/// Functions of this class are able to access by both stream control function EnqueueRequestEvent 
	/// and image acquire event ImageAcquiredEvent.<br/>
	/// Pointers of leader, trailer and payload are null in case that the function accesses in the EnqueueRequestEvent.
	/// </summary>
	public class GevStreamRequestInfo
	{
		internal IntPtr _leader ;
		internal IntPtr _payload ;
		internal IntPtr _trailer ;
		internal int _numOfPayloadPacket ;
		internal int _payloadSize ;
		internal int _numOfResendPacket ;
		
		internal GevStreamRequestInfo(){}

		/// <summary>
		/// Gets The Pointer of the Leader<br/>
		/// Pointer is null when EnqueueRequestEvent function is called.
		/// </summary>
		public IntPtr Leader
		{
			get { return this._leader ; }
		}

		/// <summary>
		/// Gets The Pointer of the Payload<br/>
		/// Pointer is null when EnqueueRequestEvent function is called.
		/// </summary>
		public IntPtr Payload
		{
			get { return this._payload ; }
		}

		/// <summary>
		/// Gets The Pointer of the Trailer<br/>
		/// Pointer is null when EnqueueRequestEvent function is called.
		/// </summary>
		public IntPtr Trailer
		{
			get { return this._trailer ; }
		}

		/// <summary>
		/// Get a number of Payload packets.
		/// </summary>
		public int NumOfPayloadPacket
		{
			get { return this._numOfPayloadPacket ; }
		}

		/// <summary>
		/// Get the image size(Byte).
		/// </summary>
		public int PayloadSize
		{
			get { return this._payloadSize ; }
		}
		
		/// <summary>
		/// Get the number of packet resend request.
		/// </summary>
		public int NumOfResendPacket
		{
			get { return this._numOfResendPacket ; }
		}

	}

	/// <summary>
	/// This structure is storage for request information.<br/>
	/// Functions of this class are able to access by both stream control function EnqueueRequestEvent 
	/// and image acquire event ImageAcquiredEvent.
	/// </summary>
	/// <remarks>
	/// This class is for future extension.
	/// </remarks>
	public class StreamRequestInfo
	{
		/// <summary>
		/// stream request information of USB3 Vision.
		/// </summary>
		public U3vStreamRequestInfo u3vInfo ;
			
		/// <summary>
		/// stream request information of GigE Vision.
		/// </summary>
		public GevStreamRequestInfo gevInfo ;
			
		/// <summary>
		/// Both transport-specific parts are always allocated, so consumers can read either one
		/// without a null check.
		/// </summary>
		internal StreamRequestInfo() 
		{
			u3vInfo	= new U3vStreamRequestInfo() ;
			gevInfo	= new GevStreamRequestInfo() ;
		}
		
	}

	public partial class CameraStreamLowLevelAPI : IDisposable
	{
		private CameraStream _parent ;
		private CameraDevice _camDevice ;
		
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			this._parent = null ;
		}

		/// <summary>
		/// Releases the reference to the parent stream.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true) ;
			GC.SuppressFinalize(this) ;
		}


		/// <summary>
		/// Stream Class
		/// </summary>
		/// <param name="sender"></param>
		public CameraStreamLowLevelAPI(CameraStream sender)
		{
			_parent		= sender ;
			// The device is cached at construction so that status can still be recorded on it
			// after Dispose clears the stream reference.
			_camDevice	= sender._parent ;
		}


		~CameraStreamLowLevelAPI()
		{
			this.Dispose(false) ;
		}

		/// <summary>
		/// Parent Class
		/// </summary>
		public CameraStream Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// Create Stream Handle.
		/// Works When The Stream Control Type is EvenetDriven or ペーリング.
		/// </summary>
		/// <param name="completeEvent" apictype="HANDLE">Stream Complete Event<br/>
		/// This should be created with WindowsAPI CreateEvent.<br/>
		/// This Is Controled By Stream.<br/>
		/// If Completion of Stream, Event is Called. If Other Case, Reset Event is Called.<br/>
		/// If Calrevia API Kernel Encounters Timeout, While Waiting For Stream Completed,<br/>
		///  Stream Out Request is Called.</param>
		/// <param name="maxPayloadSize">Maximum Size of Payload(if error occurred, Zero returned)</param>
		/// <returns>
		/// CamApiStatus::Success					If No Error Occured.
		/// CamApiStatus::InvalidParameter		If Device Info is Null Or Parameter maxPayloadSize is Zero(0).
		/// CamApiStatus::Error					If(other) Error occurred.<br/>
		///								Plus, If It is Created Already, It fails.<br/>
		/// If any trouble, Use follow function,<br/>
		/// (C#)	_camDevice.LastStatus<br/>
		/// (C)	Cam_GetLastStatus()
		/// </returns>
		public CamApiStatus Open(AutoResetEvent completeEvent, ref int maxPayloadSize)
		{
			// The two-argument form forwards to the three-argument overload, passing 0 for the
			// last parameter.
			return Open(completeEvent, ref maxPayloadSize, 0) ;
		}

		/// <summary>
		/// Create Stream Handle for low-level use, with the maximum packet size.
		/// </summary>
		/// <param name="completeEvent">Stream Complete Event (null: none)</param>
		/// <param name="maxPayloadSize">Maximum Size of Payload(if error occurred, Zero returned)</param>
		/// <param name="maxPacketSize">Maximum packet size (0: camera setting)</param>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus Open(AutoResetEvent completeEvent, ref int maxPayloadSize, int maxPacketSize)
		{
			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:CameraStreamLowLevelAPI.Open, maxPacketSize={0}", maxPacketSize)) ;
			}

			// Zero API buffers: the stream uses its internal ring buffers.
			CamApiStatus retVal = _parent.Open(completeEvent, 0, maxPacketSize, out maxPayloadSize) ;
			_parent._openedLowLevel = (retVal == CamApiStatus.Success) ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:CameraStreamLowLevelAPI.Open, maxPayloadSize={0}", maxPayloadSize)) ;
			}

			_camDevice._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// To release a request that is got by ImageAcquiredEvent.
		/// </summary>
		/// <param name="requestHandle">Request information handle is gotten by ImageAcquiredEvent function.</param>
		/// <returns>
		/// CamApiStatus::Success            If No Error Occured.<br/>
		/// CamApiStatus::InvalidParameter   If requestHandle is null.<br/>
		/// CamApiStatus::NotInitialized     If this method is called before run "Strm_Open" method.<br/>
		/// CamApiStatus::Error              If(other) Error occurred.
		/// </returns>
		public CamApiStatus ReleaseRequest(UInt64 requestHandle)
		{
			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:CameraStreamLowLevelAPI.ReleaseRequest, _streamHandle=0x{0}, requestHandle=0x{1}",
					_parent._streamHandle.ToString("X16"), requestHandle.ToString("X16"))) ;
			}

			// The request handle is passed through unchecked; validating it is left to the native
			// call.
			CamApiStatus retVal = 
				(CamApiStatus)Api.Strm_ReleaseRequest(_parent._streamHandle, requestHandle) ;
			
			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:CameraStreamLowLevelAPI.ReleaseRequest")) ;
			}

			// The status goes to the cached device rather than through the parent stream, which
			// may already be null.
			_camDevice._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Re-Enqueue Request. Used In Event Drive.
		/// </summary>
		/// <param name="requestHandle">Request information handle is gotten by ImageAcquiredEvent function.</param>
		/// <returns></returns>
		public CamApiStatus EnqueueRequest(UInt64 requestHandle)
		{
			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:CameraStreamLowLevelAPI.EnqueueRequest, _streamHandle=0x{0}, requestHandle=0x{1}",
					_parent._streamHandle.ToString("X16"), requestHandle.ToString("X16"))) ;
			}

			// The request is handed back to the native stream queue with the same handle received
			// from the acquired-image event.
			CamApiStatus retVal = 
				(CamApiStatus)Api.Strm_EnqueueRequest(_parent._streamHandle, requestHandle) ;
			
			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:CameraStreamLowLevelAPI.EnqueueRequest")) ;
			}

			_camDevice._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Flush the Wait Queue "Strm_Wait" will get CamApiStatus.StreamFlushError.
		/// </summary>
		/// <returns>
		/// CamApiStatus::Success		 IF No Error Occured.
		/// CamApiStatus::InvalidHandle  IF Stream Handle Is Invalid.
		/// CamApiStatus::Error          IF(other) Error Occured.<br/>
		/// </returns>
		public CamApiStatus FlushWaitQueue()
		{
			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:CameraStreamLowLevelAPI.FlushWaitQueue, _streamHandle=0x{0}",
					_parent._streamHandle.ToString("X16"))) ;
			}

			// Flushing the wait queue makes a pending wait return a flush error status rather than
			// an image.
			CamApiStatus retVal = 
				(CamApiStatus)Api.Strm_FlushWaitQueue(_parent._streamHandle) ;
			
			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:CameraStreamLowLevelAPI.FlushWaitQueue")) ;
			}

			_camDevice._lastStatus = retVal ;

			return retVal ;
		}
	}
	
	public class GevStreamStats
	{
		internal UInt64	requestCount ;		// Stream Request Count
		internal UInt64	successCount ;		// Stream Success Count
		internal UInt64	errorCount ;		// Stream Error Number
		internal UInt64	resendRequestCount ;// Request Count
		internal UInt64	resendReceiveCount ;	// Receive Count
		/// <summary>
		/// The counters are filled in from inside the assembly and are read-only to callers.
		/// </summary>
		internal UInt64	missing20Count ;	// Missing Count
		
		/// <summary>
		/// Stream Control Request Count
		/// </summary>
		public UInt64 RequestCount
		{
			get { return this.requestCount ; }
		}

		/// <summary>
		/// Stream Complete Count
		/// </summary>
		public UInt64 SuccessCount
		{
			get { return this.successCount ; }
		}

		/// <summary>
		/// Stream Stream Error Count
		/// </summary>
		public UInt64 ErrorCount
		{
			get { return this.errorCount ; }
		}

		/// <summary>
		/// Resend Request Count
		/// </summary>
		public UInt64 ResendRequestCount
		{
			get { return this.resendRequestCount ; }
		}

		/// <summary>
		/// Receive Count of Resend Request
		/// </summary>
		public UInt64 ResendReceiveCount
		{
			get { return this.resendReceiveCount ; }
		}

		/// <summary>
		/// Missing Packet Count
		/// </summary>
		public UInt64 Missing20Count
		{
			get { return this.missing20Count ; }
		}
	}

	/// <summary>
	/// This is event argument class which is called when the image is acquired.
	/// </summary>
	public class ImageAcquiredEventArgs : EventArgs
	{
		internal CameraImageInfo imageInfo ;
		internal int bufferIndex ;
		
		/// <summary>
		/// Gets image information.
		/// </summary>
		public CameraImageInfo ImageInfo
		{
			get { return this.imageInfo ; }
		}
		
		/// <summary>
		/// Gets buffer index number of image.
		/// </summary>
		public int BufferIndex
		{
			get { return this.bufferIndex ; }
		}
	}
	
	/// <summary>
	/// This is event argument class which is called when the error is detected in CameraStream.
	/// </summary>
	public class ImageErrorReceivedEventArgs : EventArgs
	{
		internal CamApiStatus errorStatus ;
		internal int bufferIndex ;
		
		/// <summary>
		/// Get error information.
		/// </summary>
		public CamApiStatus ErrorStatus
		{
			get { return this.errorStatus ; }
		}
		
		/// <summary>
		/// Get buffer index number which has error.
		/// </summary>
		public int BufferIndex
		{
			get { return this.bufferIndex ; }
		}
	}
	
	/// <summary>
	/// This is event argument class which is called when BUS-Busy is detected.
	/// </summary>
	/// <remarks>after 2.1 Patch3</remarks>
	public class BufferBusyReceivedEventArgs : EventArgs
	{
		internal int bufferIndex ;
	
		/// <summary>
		/// Get buffer index number which has BUS-Busy error message.
		/// </summary>
		public int BufferIndex
		{
			get { return this.bufferIndex ; }
		}
	}

}
