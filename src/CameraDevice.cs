using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// CameraDevice object that represents a camera.
    /// </summary>
    public partial class CameraDevice : IDisposable
    {
        int _camIndex = 0;									// Index to access the corresponding camera
        unsafe void*	_removedEvent = (void*)0;			// Windows event to indicate the removal of camera
        unsafe void*	_threadTerminateEvent = (void*)0;	// Windows event to terminate the event monitoring thread
        CameraSystem    _parent = null;						// Device object that CameraSystem belongs to
        bool	_isOpen = false;							// True:Now open, False:Closed
        Thread	_eventMonitoringThread = null;				// Event monitoring thread
        bool	_bMonitoringThreadTerminated = false;		// True:Event monitoring thread terminated
        AutoResetEvent	_closeResetEvent = new AutoResetEvent(true);	// Reset event used on CameraDevice.Close method
        internal UInt64 _camHandle;							// Camera device handle

        internal CamApiStatus	_lastStatus;				// Last status name of API
        internal bool			_isStartedStrm = false;		// True:Now stream in progress
        internal bool			_isRemoved = false;			// True:Camera Remove event occurred
        internal CameraType		_camType = CameraType.Unknown;  // Camera type ( U3V or GEV )
        internal CameraAccessMode   _accessMode;            // Camera access mode
        internal bool				_useGenICam;            // True:GenICam is enabled
        internal bool				_isSupportIIDC2 = false;	// True:Camera supports IIDC2
        AutoResetEvent	_removedAutoResetEvent = null;		// Event set when the camera is removed
        CallbackRemovedEventHandler	_fpRemoved = null;	// Native removal callback (kept alive while registered)

        /// <summary>
        /// Native callback of the camera removal.
        /// </summary>
        internal unsafe delegate void CallbackRemovedEventHandler(UInt64 hCam, void* pContext);

        /// <summary>
        /// CameraDevice.CameraStream operates the camera device for acquisition.
        /// </summary>
        public CameraStream camStream = null;

        /// <summary>
        /// CameraDevice.CameraEvent operates the event of the camera device.
        /// </summary>
        public CameraEvent camEvent = null;

        /// <summary>
        /// CameraDevice.CameraControl operates the control of the camera device.
        /// </summary>
        public CameraControl camControl = null;

        /// <summary>
        /// CameraDevice.genApi operates the GenApi control of the camera device.
        /// </summary>
        public GenApiWrapper genApi = null;

        /// <summary>
        /// Constructor of CameraDevice class.
        /// </summary>
        /// <param name="parent">Parent object</param>
        /// <param name="index">Index of corresponding camera</param>
        internal unsafe CameraDevice(CameraSystem parent, int index)
        {
            _parent = parent;
            _camIndex = index;
            _removedEvent = (void*)0;
            _eventMonitoringThread = null;
            _isOpen = false;
            _isStartedStrm = false;
            _camType = CameraType.Unknown;
            _isRemoved = false;

            _closeResetEvent = new AutoResetEvent(true);
            camStream = new CameraStream(this);
            camEvent = new CameraEvent(this);
            camControl = new CameraControl(this);
            genApi = new GenApiWrapper(this);
        }

        /// <summary>
        /// The Removed event handler
        /// </summary>
        private RemovedEventHandler _removedHandler = null;

        /// <summary>
        /// For accepting the Removed event.
        /// </summary>
        public event RemovedEventHandler Removed
        {
            // Synchronized locks this instance, so concurrent add and remove calls cannot lose a
            // handler while the delegate chain is rebuilt.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine returns a new chain and accepts null on either side, so the
                // first subscriber needs no special case.
                _removedHandler = (RemovedEventHandler)System.Delegate.Combine(_removedHandler, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a handler that was never added leaves the chain unchanged; removing the
                // last one makes the field null.
                _removedHandler = (RemovedEventHandler)System.Delegate.Remove(_removedHandler, value);
            }
        }
        /// <summary>
        /// The Removed event handle (for inheritance)
        /// </summary>
        protected void raise_Removed(CameraDevice sender, System.EventArgs e)
        {
            // Copy the field to a local first, so a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            RemovedEventHandler handler = this._removedHandler;
            if ((null != handler))
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// CameraType type of corresponding camera
        /// </summary>
        public CameraType CamType			{ get { return _camType; } }

        /// <summary>
        /// Index to access the corresponding camera
        /// </summary>
        public Int32 CamIndex				{ get { return _camIndex; } }
        
        /// <summary>
        /// True:Open
        /// </summary>
        public bool IsOpen					{ get { return _isOpen; } }

        /// <summary>
        /// Camera handle
        /// </summary>
        public UInt64 CamHandle				{ get { return _camHandle; } }

        /// <summary>
        /// True:IIDC2 spec
        /// </summary>
        public bool IsSupportIIDC2			{ get { return _isSupportIIDC2; } }

        /// <summary>
        /// Status of the last API method called on this camera, e.g. after GenApiWrapper.GetIntValue.
        /// </summary>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus GetLastStatus() { return _lastStatus; }


        /// <summary>
        /// Opens the corresponding camera.
        /// </summary>
        /// <param name="useGenICam">TRUE is recommended</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus Open(bool useGenICam)
        {
            // Uses the Control access mode and no third argument, the same as the parameterless
            // overload except that GenICam can be turned off.
            return Open(useGenICam, null, CameraAccessMode.Control);
        }

        /// <summary>
        /// Opens the corresponding camera.
        /// </summary>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus Open()
        {
            // GenICam is on by default; call Open(false) to open without it.
            return Open(/*useGenICam*/true, null, CameraAccessMode.Control);
        }

        /// <summary>
        /// Opens the corresponding camera.
        /// </summary>
        /// <param name="useGenICam">TRUE is recommended</param>
        /// <param name="removedEvent">Event set when the camera is removed (null: none)</param>
        /// <param name="accessMode">Access mode</param>
        /// <returns>Success or ErrorCode</returns>
        public unsafe CamApiStatus Open(bool useGenICam, AutoResetEvent removedEvent, CameraAccessMode accessMode)
        {
            CamApiStatus status;
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.Open, camIndex={0}, useGenICam={1}, accessMode={2}", _camIndex, useGenICam, accessMode)); }
            UInt64 camHandle;
            CAM_TYPE camType;
            bool isSupportIIDC2;
            status = (CamApiStatus)Api._Cam_Open((uint)_camIndex, useGenICam, (int)accessMode, out camHandle, out camType, out isSupportIIDC2);
            if (status == CamApiStatus.Success)
            {
                _camHandle = camHandle;
                _camType = (CameraType)camType;
                _accessMode = accessMode;
                _useGenICam = useGenICam;
                _isSupportIIDC2 = isSupportIIDC2;
                _isRemoved = false;
                _removedAutoResetEvent = removedEvent;
                _fpRemoved = new CallbackRemovedEventHandler(OnCameraRemoved);
                Api._Cam_SetCallbackRemoved(_camHandle, 0, (UInt64)Marshal.GetFunctionPointerForDelegate(_fpRemoved));
                _isOpen = true;
                _parent.AnnounceOpenCamera(this);
            }
            if (Api.g_bLogInit) { Api.WriteLog(status, string.Format("EXIT:CameraDevice.Open, camHandle=0x{0}", _camHandle.ToString("X16"))); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Closes the corresponding camera with its stream and events.
        /// </summary>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus Close()
        {
            CamApiStatus status = CamApiStatus.Success;
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.Close, camHandle=0x{0}", _camHandle.ToString("X16"))); }
            _closeResetEvent.WaitOne();
            try
            {
                if (_isOpen)
                {
                    camStream.ReleaseStream();
                    camEvent.CloseEvent();
                    status = (CamApiStatus)Api._Cam_Close(_camHandle);
                    _parent.AnnounceCloseCamera(this);
                    _isOpen = false;
                    _camHandle = 0;
                    _camType = CameraType.Unknown;
                    _accessMode = CameraAccessMode.None;
                    _useGenICam = false;
                    _isSupportIIDC2 = false;
                    _removedAutoResetEvent = null;
                }
            }
            finally
            {
                _closeResetEvent.Set();
            }
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.Close"); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Called by the native side once the camera is removed.
        /// </summary>
        private unsafe void OnCameraRemoved(UInt64 hCam, void* pContext)
        {
            _isRemoved = true;
            raise_Removed(this, EventArgs.Empty);
            AutoResetEvent removedEvent = _removedAutoResetEvent;
            if (removedEvent != null) { removedEvent.Set(); }
        }

        /// <summary>
        /// Enables or disables heartbeat for the remote camera control.
        /// </summary>
        /// <param name="enable">True is recommended</param>
        /// <param name="hbTimeout">The maximum length of time without an incoming control message</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus SetHeartbeat(bool enable, Int32 hbTimeout)
        {
            CamApiStatus status;
            // Logging is skipped entirely until the log is initialised. The handle is printed as
            // 16 hex digits, e.g. handle 42 prints as 0x000000000000002A.
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.SetHeartbeat, camHandle=0x{0}, enable={1}, hbTimeout={2}", _camHandle.ToString("X16"), enable, hbTimeout)); }
            // The timeout is reinterpreted as unsigned, so a negative value reaches the native
            // call as a large number, e.g. -1 becomes 4294967295.
            status = (CamApiStatus)Api._Cam_SetHeartbeat(_camHandle, enable, (uint)hbTimeout);
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.SetHeartbeat"); }
            // Every wrapper records its result in _lastStatus, so the status of the most recent
            // call stays available after it returns.
            _lastStatus = status;

            return status;
        }

        /// <summary>
        /// Saves all the current camera parameters in the designated file.
        /// The saved camera parameters includes Camera settings (Gain, etc.)
        /// and I/F settings (Payload Size, etc.), but excludes User ID, User Memory.
        /// </summary>
        /// <param name="fileName">Camera parameter file name</param>
        /// <returns>Success or ErrorCode</returns>
        public unsafe CamApiStatus SaveParameter(string fileName)
        {
            CamApiStatus status;
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.SaveParameter, camHandle=0x{0}", _camHandle.ToString("X16"))); }
            status = CamApiStatus.Success;
            IntPtr fileName_ptr;
            // The native call takes an 8-bit ANSI string, so characters outside the current code
            // page cannot reach it unchanged. The copy lives in unmanaged memory and must be freed
            // by hand.
            fileName_ptr = Marshal.StringToHGlobalAnsi(fileName);
            sbyte* fileName_ptr_ptr = (sbyte*)fileName_ptr.ToPointer();
            try
            {
                status = (CamApiStatus)Api._Cam_SaveParameter(_camHandle, fileName_ptr_ptr);
            }
            finally
            {
                // Rebuilds the IntPtr from the same address, so the buffer from
                // StringToHGlobalAnsi is freed even when the native call throws.
                Marshal.FreeHGlobal(new IntPtr(fileName_ptr_ptr));
            }
            // The exit log runs only after the buffer is freed, so a log failure cannot leak it.
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.SaveParameter"); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Loads all of the camera parameters from the designated file.
        /// </summary>
        /// <param name="fileName">Camera parameter file name</param>
        /// <param name="enableParameterDPC">True:Parameter correction without disturbing the stream</param>
        /// <returns>Success or ErrorCode</returns>
        public unsafe CamApiStatus LoadParameter(string fileName, bool enableParameterDPC)
        {
            CamApiStatus status;

            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.LoadParameter, camHandle=0x{0}, enableParameterDPC={1}", _camHandle.ToString("X16"), enableParameterDPC)); }
            status = CamApiStatus.Success;
            IntPtr fileName_ptr;
            // Same ANSI marshalling and manual free as in SaveParameter.
            fileName_ptr = Marshal.StringToHGlobalAnsi(fileName);
            sbyte* fileName_ptr_ptr = (sbyte*)fileName_ptr.ToPointer();
            try
            {
                status = (CamApiStatus)Api._Cam_LoadParameter(_camHandle, fileName_ptr_ptr, enableParameterDPC);
            }
            finally
            {
                Marshal.FreeHGlobal(new IntPtr(fileName_ptr_ptr));
            }
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.LoadParameter"); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Loads all of the camera parameters from the designated file.
        /// </summary>
        /// <param name="fileName">Camera parameter file name</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus LoadParameter(string fileName)
        {
            // Loads without parameter correction during streaming.
            return LoadParameter(fileName, /*enableParameterDPC*/false);
        }

        /// <summary>
        /// Resets all pipes of the I/F connected to the camera.
        /// </summary>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus ResetPort()
        {
            CamApiStatus status;
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.ResetPort, camHandle=0x{0}", _camHandle.ToString("X16"))); }
            status = (CamApiStatus)Api._Cam_ResetPort(_camHandle);
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.ResetPort"); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Stops transfer of all traffic associated with the specified pipe alike CameraDevice::ResetPort but targets each pipe.
        /// </summary>
        /// <param name="pipe">U3vCameraPipe</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus AbortPipe(U3vCameraPipe pipe)
        {
            CamApiStatus status;
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.AbortPipe, camHandle=0x{0}, pipe={1}", _camHandle.ToString("X16"), pipe)); }
            // The pipe value is cast straight to the native flag type, so each pipe, e.g.
            // DeviceEventInterface (2), goes through as one request.
            status = (CamApiStatus)Api._Cam_AbortPipe(_camHandle, (_CAM_IF_FLG)pipe);
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.AbortPipe"); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Resets the specified pipe of the I/F connected to the camera.
        /// </summary>
        /// <param name="pipe">U3vCameraPipe</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus ResetPipe(U3vCameraPipe pipe)
        {
            CamApiStatus status;
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.ResetPipe, camHandle=0x{0}, pipe={1}", _camHandle.ToString("X16"), pipe)); }
            // As in AbortPipe, the enum value is passed unchanged to the native flag type.
            status = (CamApiStatus)Api._Cam_ResetPipe(_camHandle, (_CAM_IF_FLG)pipe);
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.ResetPipe"); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Acquires whether the multicast to the camera is enabled, 
        /// and destination IP Address.
        /// </summary>
        /// <param name="enable">[OUT]True:Enable</param>
        /// <param name="multicastIPAddress">[OUT]IP Address in the dotted-decimal notation</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus GetMulticast(out bool enable, out string multicastIPAddress)
        {
            // These two overloads discard the port numbers and report only the enable flag and the
            // address.
            ushort tmp_scp = 0;
            ushort tmp_mcp = 0;
            return GetMulticast(out enable, out multicastIPAddress, out tmp_scp, out tmp_mcp);
        }

        /// <summary>
        /// Acquires whether the multicast to the camera is enabled, 
        /// and destination IP Address.
        /// </summary>
        /// <param name="enable">[OUT]True:Enable</param>
        /// <param name="multicastIP">[OUT]IP Address in the 32bit value notation</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus GetMulticast(out bool enable, out uint multicastIP)
        {
            ushort tmp_scp = 0;
            ushort tmp_mcp = 0;
            return GetMulticast(out enable, out multicastIP, out tmp_scp, out tmp_mcp);
        }

        /// <summary>
        /// Acquires whether the multicast to the camera is enabled, 
        /// destination IP Address and ports.
        /// </summary>
        /// <param name="enable">[OUT]True:Enable</param>
        /// <param name="multicastIPAddress">[OUT]IP Address in the dotted-decimal notation</param>
        /// <param name="scp">[OUT]Stream Channel Port</param>
        /// <param name="mcp">[OUT]Multicast Control Port</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus GetMulticast(out bool enable, out string multicastIPAddress, out ushort scp, out ushort mcp)
        {
            uint multicastIP;
            CamApiStatus status = GetMulticast(out enable, out multicastIP, out scp, out mcp);
            // The 32-bit value holds the first octet in its highest byte.
            multicastIPAddress = string.Format("{0}.{1}.{2}.{3}", multicastIP >> 24, (multicastIP >> 16) & 0xFF, (multicastIP >> 8) & 0xFF, multicastIP & 0xFF);
            return status;
        }

        /// <summary>
        /// Acquires whether the multicast to the camera is enabled, 
        /// destination IP Address and ports.
        /// </summary>
        /// <param name="enable">[OUT]True:Enable</param>
        /// <param name="multicastIP">[OUT]IP Address in the 32bit value notation</param>
        /// <param name="scp">[OUT]Stream Channel Port</param>
        /// <param name="mcp">[OUT]Multicast Control Port</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus GetMulticast(out bool enable, out uint multicastIP, out ushort scp, out ushort mcp)
        {
            CamApiStatus status;
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.GetMulticast, camHandle=0x{0}", _camHandle.ToString("X16"))); }
            status = (CamApiStatus)Api._Cam_GetMulticast(_camHandle, out enable, out multicastIP, out scp, out mcp);
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.GetMulticast"); }
            _lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sets whether the multicast to the camera is enabled, 
        /// destination IP Address and ports.
        /// </summary>
        /// <param name="enable">True:Enable</param>
        /// <param name="multicastIPAddress">IP Address in the dotted-decimal notation</param>
        /// <param name="scp">Stream Channel Port</param>
        /// <param name="mcp">Multicast Control Port</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus SetMulticast(bool enable, string multicastIPAddress, ushort scp, ushort mcp)
        {
            System.Net.IPAddress address;
            if (multicastIPAddress == null || multicastIPAddress.Split('.').Length != 4
                || !System.Net.IPAddress.TryParse(multicastIPAddress, out address))
            {
                _lastStatus = CamApiStatus.InvalidParameter;
                return CamApiStatus.InvalidParameter;
            }
            byte[] octets = address.GetAddressBytes();
            return SetMulticast(enable, ((uint)octets[0] << 24) | ((uint)octets[1] << 16) | ((uint)octets[2] << 8) | octets[3], scp, mcp);
        }

        /// <summary>
        /// Sets whether the multicast to the camera is enabled, 
        /// and destination IP Address.
        /// </summary>
        /// <param name="enable">True:Enable</param>
        /// <param name="multicastIPAddress">IP Address in the dotted-decimal notation</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus SetMulticast(bool enable, string multicastIPAddress)
        {
            // Zero is passed for both the stream channel port and the multicast control port.
            return SetMulticast(enable, multicastIPAddress, 0, 0);
        }

        /// <summary>
        /// Sets whether the multicast to the camera is enabled, 
        /// and destination IP Address.
        /// </summary>
        /// <param name="enable">True:Enable</param>
        /// <param name="multicastIP">IP Address in the 32bit value notation</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus SetMulticast(bool enable, uint multicastIP)
        {
            return SetMulticast(enable, multicastIP, 0, 0);
        }

        /// <summary>
        /// Sets whether the multicast to the camera is enabled, 
        /// and destination IP Address.
        /// </summary>
        /// <param name="enable">True:Enable</param>
        /// <param name="multicastIP">IP Address in the 32bit value notation</param>
        /// <param name="scp">Stream Channel Port</param>
        /// <param name="mcp">Multicast Control Port</param>
        /// <returns>Success or ErrorCode</returns>
        public CamApiStatus SetMulticast(bool enable, uint multicastIP, ushort scp, ushort mcp)
        {
            CamApiStatus status;
            // The address is logged as a plain decimal 32-bit number, not in dotted form.
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraDevice.SetMulticast, camHandle=0x{0}, enable={1}, multicastIP={2}, scp={3}, mcp={4}", _camHandle.ToString("X16"), enable, multicastIP, scp, mcp)); }
            status = (CamApiStatus)Api._Cam_SetMulticast(_camHandle, enable, multicastIP, scp, mcp);
            if (Api.g_bLogInit) { Api.WriteLog(status, "EXIT:CameraDevice.SetMulticast"); }
            _lastStatus = status;
            return status;
        }

        #region IDisposable メンバ

        /// <summary>
        /// This attribute lets the method catch corrupted-state exceptions thrown by native code,
        /// which .NET Framework 4.0 otherwise never delivers to managed handlers.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches call Close, so a finalizer-driven dispose and an explicit dispose
            // release the camera the same way.
            if (disposing)
            {
                /* Release managed resources */
                Close();
            }
            else
            {
                /* Release native resources */
                Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Once Close has run, finalization is suppressed so the object is not closed a second
            // time by the finalizer.
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
