using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Calrevia.CalreviaCamAPI.NET
{
	/// <summary>
	/// CameraDevice.CameraEvent operates the event of the camera device.
	/// </summary>
	public unsafe partial class CameraEvent : IDisposable
	{
		#region つくる
		/// <summary>
		/// Constructor of CameraEvent class used in the CameraDevice object  .<br/>
		/// Set the refered DeviceObject.
		/// </summary>
		internal CameraEvent(CameraDevice device)
		{
			_parent = device;
		}
		#endregion

		/// <summary>
		/// Opens the event channel of the camera.
		/// </summary>
		/// <param name="apiBufferCount">Number of event buffers managed by the API</param>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus Open(int apiBufferCount)
		{
			return OpenEvent(apiBufferCount, false);
		}

		/// <summary>
		/// Opens the event channel of the camera; CameraEventReceived then carries the event's payload.
		/// </summary>
		/// <param name="apiBufferCount">Number of event buffers managed by the API</param>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus OpenEx(int apiBufferCount)
		{
			return OpenEvent(apiBufferCount, true);
		}

		private CamApiStatus OpenEvent(int apiBufferCount, bool expertMode)
		{
			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, $"ENTER:CameraEvent.Open, camHandle=0x{_parent._camHandle.ToString("X16")}, apiBufferCount={apiBufferCount}, expertMode={expertMode}");
			}
			uint maxPayloadSize;
			CamApiStatus camApiStatus = (CamApiStatus)Api._Evt_Open(_parent._camHandle, out _eventHandle, (uint)apiBufferCount, expertMode, out maxPayloadSize);
			if (camApiStatus == CamApiStatus.Success)
			{
				_expertMode = expertMode;
				_apiBufferCount = apiBufferCount;
				_eventMaxPayloadSize = (int)maxPayloadSize;
				_eventNum = (int)CameraEventType.ALCConverged + 1;
				_arrayFp = new CallbackCameraEventReceivedEventHandler[_eventNum];
				_arrayGch = new GCHandle[_eventNum];
				_arrayIp = new IntPtr[_eventNum];
				_arrayActivatedFlg = new bool[_eventNum];
			}
			if (Api.g_bLogInit)
			{
				Api.WriteLog(camApiStatus, $"EXIT:CameraEvent.Open, eventHandle=0x{_eventHandle.ToString("X16")}");
			}
			_parent._lastStatus = camApiStatus;
			return camApiStatus;
		}

		private CamApiStatus ActivateEvent(CameraEventType eventType, AutoResetEvent receivedEvent)
		{
			return SetEventRegister(eventType, receivedEvent, true);
		}

		private CamApiStatus DeactivateEvent(CameraEventType eventType)
		{
			return SetEventRegister(eventType, null, false);
		}

		/// <summary>
		/// Cameras with IIDC2 support number their events as CameraEventType does.
		/// </summary>
		private CamApiStatus SetEventRegisterIIDCCam(CameraEventType eventType, AutoResetEvent receivedEvent, bool bSet)
		{
			return SetEventRegisterById(eventType, (uint)eventType, receivedEvent, bSet);
		}

		/// <summary>
		/// GEV cameras without IIDC2 support number their events from the device-specific GEV event ID 0x9000.
		/// </summary>
		private CamApiStatus SetEventRegisterNonIIDCCam(CameraEventType eventType, AutoResetEvent receivedEvent, bool bSet)
		{
			return SetEventRegisterById(eventType, 0x9000u + (uint)eventType, receivedEvent, bSet);
		}

		/// <summary>
		/// Switches the camera's notification of the event and registers (or clears) the callback of its slot.
		/// </summary>
		private CamApiStatus SetEventRegisterById(CameraEventType eventType, uint eventId, AutoResetEvent receivedEvent, bool bSet)
		{
			CamApiStatus camApiStatus = (CamApiStatus)Api._Evt_SetNotification(_eventHandle, eventId, bSet);
			if (camApiStatus != CamApiStatus.Success)
			{
				return camApiStatus;
			}
			int i = (int)eventType;
			if (bSet)
			{
				_arrayFp[i] = delegate (ulong hCam, ulong hEvt, void* pContext) { OnCameraEvent(eventType, hEvt); };
				_arrayGch[i] = GCHandle.Alloc(_arrayFp[i]);
				_arrayIp[i] = Marshal.GetFunctionPointerForDelegate(_arrayFp[i]);
				camApiStatus = (CamApiStatus)Api._Evt_SetCallback(_eventHandle, eventId, 0, (ulong)_arrayIp[i]);
				EventSlot(eventType) = receivedEvent;
			}
			else
			{
				camApiStatus = (CamApiStatus)Api._Evt_SetCallback(_eventHandle, eventId, 0, 0);
				if (_arrayGch[i].IsAllocated) { _arrayGch[i].Free(); }
				_arrayFp[i] = null;
				_arrayIp[i] = IntPtr.Zero;
			}
			_arrayActivatedFlg[i] = bSet;
			return camApiStatus;
		}

		private ref AutoResetEvent EventSlot(CameraEventType eventType)
		{
			switch (eventType)
			{
				case CameraEventType.FrameTrigger: return ref _frameTriggerAutoResetEvent;
				case CameraEventType.FrameTriggerError: return ref _frameTriggerErrorAutoResetEvent;
				case CameraEventType.FrameTriggerWait: return ref _frameTriggerWaitAutoResetEvent;
				case CameraEventType.FrameTransferStart: return ref _frameTransferStartAutoResetEvent;
				case CameraEventType.FrameTransferEnd: return ref _frameTransferEndAutoResetEvent;
				case CameraEventType.ExposureStart: return ref _exposureStartAutoResetEvent;
				case CameraEventType.ExposureEnd: return ref _exposureEndAutoResetEvent;
				case CameraEventType.Timer0Start: return ref _timer0StartAutoResetEvent;
				case CameraEventType.Timer0End: return ref _timer0EndAutoResetEvent;
				case CameraEventType.ALCLatestInformation: return ref _alcLatestInformationAutoResetEvent;
				default: return ref _alcConvergedAutoResetEvent;
			}
		}

		/// <summary>
		/// Called by the native side for each occurrence of an activated event.
		/// </summary>
		private void OnCameraEvent(CameraEventType eventType, ulong hEvtRequest)
		{
			CameraEventAcquiredEventArgs e = new CameraEventAcquiredEventArgs();
			e.eventType = eventType;
			Api._Evt_GetRequestData(_eventHandle, hEvtRequest, out e.requestId, out e.eventId, out e.timestamp, out e.bufferPtr);
			switch (eventType)
			{
				case CameraEventType.FrameTrigger: raise_FrameTriggerReceived(this, EventArgs.Empty); break;
				case CameraEventType.FrameTriggerError: raise_FrameTriggerErrorReceived(this, EventArgs.Empty); break;
				case CameraEventType.FrameTriggerWait: raise_FrameTriggerWaitReceived(this, EventArgs.Empty); break;
				case CameraEventType.FrameTransferStart: raise_FrameTransferStartReceived(this, EventArgs.Empty); break;
				case CameraEventType.FrameTransferEnd: raise_FrameTransferEndReceived(this, EventArgs.Empty); break;
				case CameraEventType.ExposureStart: raise_ExposureStartReceived(this, EventArgs.Empty); break;
				case CameraEventType.ExposureEnd: raise_ExposureEndReceived(this, EventArgs.Empty); break;
				case CameraEventType.Timer0Start: raise_Timer0StartReceived(this, EventArgs.Empty); break;
				case CameraEventType.Timer0End: raise_Timer0EndReceived(this, EventArgs.Empty); break;
				case CameraEventType.ALCLatestInformation: raise_ALCLatestInformationReceived(this, EventArgs.Empty); break;
				case CameraEventType.ALCConverged: raise_ALCConvergedReceived(this, EventArgs.Empty); break;
			}
			raise_CameraEventReceived(this, e);
			AutoResetEvent receivedEvent = EventSlot(eventType);
			if (receivedEvent != null) { receivedEvent.Set(); }
		}

		/// <summary>
		/// Closes the event channel, which ends every activation, and releases the callbacks.
		/// </summary>
		internal CamApiStatus CloseEvent()
		{
			if (_eventHandle == 0)
			{
				return CamApiStatus.Success;
			}
			CamApiStatus camApiStatus = (CamApiStatus)Api._Evt_Close(_eventHandle);
			_eventHandle = 0;
			for (int i = 0; i < _eventNum; i++)
			{
				if (_arrayGch[i].IsAllocated) { _arrayGch[i].Free(); }
			}
			_arrayFp = null;
			_arrayGch = null;
			_arrayIp = null;
			_arrayActivatedFlg = null;
			return camApiStatus;
		}
	}
}
