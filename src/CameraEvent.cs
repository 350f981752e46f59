/*
 * Exposes a camera device's event channel as eleven events with plain EventArgs and one,
 * CameraEventReceived, carrying CameraEventAcquiredEventArgs. Each is raised through a protected
 * raise_ method that does nothing while no handler is attached. Activate and Deactivate log around
 * ActivateEvent and DeactivateEvent and store the result as the parent device's last status, so
 * CameraDevice.GetLastStatus reports it. Registration splits by device: a GEV camera without IIDC2
 * support takes the non-IIDC path, and every other camera takes the IIDC path.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Calrevia.CalreviaCamAPI.NET;

namespace Calrevia.CalreviaCamAPI.NET
{
	public partial class CameraEvent : IDisposable
	{
		/// <summary>
		/// Shape of a native event callback: camera handle, event handle and an untyped context
		/// pointer.
		/// </summary>
		private unsafe delegate void CallbackCameraEventReceivedEventHandler(ulong hCam, ulong hEvt, void* pContext);

		private bool _disposing = false;

		private int _eventNum;

		private bool _expertMode = false;

		private int _apiBufferCount = 0;

		private int _eventMaxPayloadSize = 0;

		private unsafe void* _receivedEvent;

		private Thread _camEventMonitoringThread;

		private unsafe void* _camEventThreadTerminateEvent;

		private bool _bCamEventMonitoringThreadTerminated;

		private IntPtr[] _pEventPayloadBuffer;

		private ulong[] _hEvtRequest;

		internal CameraDevice _parent;

		internal ulong _eventHandle;

		private CallbackCameraEventReceivedEventHandler[] _arrayFp;

		private GCHandle[] _arrayGch;

		private IntPtr[] _arrayIp;

		private bool[] _arrayActivatedFlg;

		private AutoResetEvent _frameTriggerAutoResetEvent = null;

		private AutoResetEvent _frameTriggerErrorAutoResetEvent = null;

		private AutoResetEvent _frameTriggerWaitAutoResetEvent = null;

		private AutoResetEvent _frameTransferStartAutoResetEvent = null;

		private AutoResetEvent _frameTransferEndAutoResetEvent = null;

		private AutoResetEvent _exposureStartAutoResetEvent = null;

		private AutoResetEvent _exposureEndAutoResetEvent = null;

		private AutoResetEvent _timer0StartAutoResetEvent = null;

		private AutoResetEvent _timer0EndAutoResetEvent = null;

		private AutoResetEvent _alcLatestInformationAutoResetEvent = null;

		private AutoResetEvent _alcConvergedAutoResetEvent = null;

		public CameraDevice Parent => _parent;

		/// <summary>
		/// A U3V camera, or a GEV camera that reported IIDC2 at Open, goes to the IIDC path.
		/// CameraDevice.Close resets the type to Unknown and the IIDC2 flag to false, so a closed
		/// device also lands on the IIDC path.
		/// </summary>
		private CamApiStatus SetEventRegister(CameraEventType eventType, AutoResetEvent receivedEvent, [MarshalAs(UnmanagedType.U1)] bool bSet)
		{
			CameraDevice cameraDevice = _parent;
			if (cameraDevice._camType == CameraType.TypeGev && cameraDevice._isSupportIIDC2 != true)
			{
				return SetEventRegisterNonIIDCCam(eventType, receivedEvent, bSet);
			}
			return SetEventRegisterIIDCCam(eventType, receivedEvent, bSet);
		}

		public event CameraEventReceivedEventHandler FrameTriggerReceived;

		public event CameraEventReceivedEventHandler FrameTriggerErrorReceived;

		public event CameraEventReceivedEventHandler FrameTriggerWaitReceived;

		public event CameraEventReceivedEventHandler FrameTransferStartReceived;

		public event CameraEventReceivedEventHandler FrameTransferEndReceived;

		public event CameraEventReceivedEventHandler ExposureStartReceived;

		public event CameraEventReceivedEventHandler ExposureEndReceived;

		public event CameraEventReceivedEventHandler Timer0StartReceived;

		public event CameraEventReceivedEventHandler Timer0EndReceived;

		public event CameraEventReceivedEventHandler ALCLatestInformationReceived;

		public event CameraEventReceivedEventHandler ALCConvergedReceived;

		public event CameraEventReceivedExEventHandler CameraEventReceived;

		/// <summary>
		/// Runs only when Dispose() was never called, and releases resources through the same CloseEvent()
		/// path as Dispose(true).
		/// </summary>
		~CameraEvent()
		{
			Dispose(false);
		}

		private void ReleaseResources()
		{
			CloseEvent();
		}

		/// <summary>
		/// Open and OpenEx both pass 8 to their one-argument overloads, so the two differ only in
		/// which overload they reach.
		/// </summary>
		public CamApiStatus Open()
		{
			return Open(8);
		}

		public CamApiStatus OpenEx()
		{
			return OpenEx(8);
		}

		/// <summary>
		/// The enter line logs the event handle before ActivateEvent runs. The exit line logs the
		/// returned status, at Error level when it is not Success. The status is kept on the parent
		/// CameraDevice, not on this object.
		/// </summary>
		public CamApiStatus Activate(CameraEventType eventType, AutoResetEvent receivedEvent)
		{
			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, $"ENTER:CameraEvent.Activate, eventHandle=0x{_eventHandle.ToString("X16")}");
			}
			CamApiStatus camApiStatus = ActivateEvent(eventType, receivedEvent);
			if (Api.g_bLogInit)
			{
				Api.WriteLog(camApiStatus, $"EXIT:CameraEvent.Activate");
			}
			_parent._lastStatus = camApiStatus;
			return camApiStatus;
		}

		/// <summary>
		/// Passes null as the wait handle to the two-argument overload, which still logs and
		/// records the status.
		/// </summary>
		public CamApiStatus Activate(CameraEventType eventType)
		{
			return Activate(eventType, null);
		}

		/// <summary>
		/// Logs and records the status like Activate, so a failed Deactivate also overwrites the
		/// device's last status.
		/// </summary>
		public CamApiStatus Deactivate(CameraEventType eventType)
		{
			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, $"ENTER:CameraEvent.Deactivate, eventHandle=0x{_eventHandle.ToString("X16")}");
			}
			CamApiStatus camApiStatus = DeactivateEvent(eventType);
			if (Api.g_bLogInit)
			{
				Api.WriteLog(camApiStatus, $"EXIT:CameraEvent.Deactivate");
			}
			_parent._lastStatus = camApiStatus;
			return camApiStatus;
		}

		/// <summary>
		/// Both branches call CloseEvent() alike, so a finalizer run and an explicit Dispose release the
		/// same resources; the flag only decides whether the finalizer is suppressed afterwards.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				CloseEvent();
				return;
			}
			CloseEvent();
		}

		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalization after the explicit release keeps the finalizer from calling
			// CloseEvent() a second time for the same instance.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Each raise_ method reads its event field once through ?.Invoke, so a handler removed
		/// from another thread between the null test and the call cannot cause a
		/// NullReferenceException. With no subscribers, the call does nothing.
		/// </summary>
		[SpecialName]
		protected void raise_FrameTriggerReceived(CameraEvent sender, EventArgs e)
		{
			FrameTriggerReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_FrameTriggerErrorReceived(CameraEvent sender, EventArgs e)
		{
			FrameTriggerErrorReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_FrameTriggerWaitReceived(CameraEvent sender, EventArgs e)
		{
			FrameTriggerWaitReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_FrameTransferStartReceived(CameraEvent sender, EventArgs e)
		{
			FrameTransferStartReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_FrameTransferEndReceived(CameraEvent sender, EventArgs e)
		{
			FrameTransferEndReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_ExposureStartReceived(CameraEvent sender, EventArgs e)
		{
			ExposureStartReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_ExposureEndReceived(CameraEvent sender, EventArgs e)
		{
			ExposureEndReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_Timer0StartReceived(CameraEvent sender, EventArgs e)
		{
			Timer0StartReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_Timer0EndReceived(CameraEvent sender, EventArgs e)
		{
			Timer0EndReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_ALCLatestInformationReceived(CameraEvent sender, EventArgs e)
		{
			ALCLatestInformationReceived?.Invoke(sender, e);
		}

		[SpecialName]
		protected void raise_ALCConvergedReceived(CameraEvent sender, EventArgs e)
		{
			ALCConvergedReceived?.Invoke(sender, e);
		}

		/// <summary>
		/// The only raise_ method with typed arguments; the other eleven pass plain EventArgs.
		/// </summary>
		[SpecialName]
		protected void raise_CameraEventReceived(CameraEvent sender, CameraEventAcquiredEventArgs e)
		{
			CameraEventReceived?.Invoke(sender, e);
		}
	}
}
