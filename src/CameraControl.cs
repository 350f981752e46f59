/*
 * Exposes one camera's native settings and commands as instance methods, and every method follows
 * the same sequence. When Api.g_bLogInit is set, it writes an ENTER log line with the parent's
 * handle and the arguments. It then converts the managed arguments to the types Api expects and
 * makes one Api call with the parent CameraDevice's _camHandle (the selector form of SetSaturation
 * makes two). Next it writes an EXIT log line with the resulting status, and finally stores that
 * status in the parent's _lastStatus before returning it. The parent device supplies the handle
 * and receives each result, so every call needs _parent to be non-null. A companion
 * AdvancedControl is created with this object and disposed with it.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds no native handle field of its own: it borrows _camHandle from _parent for every call
    /// and writes every outcome back to _parent._lastStatus. The device therefore always reflects
    /// the most recent call made through this object, whichever method it was.
    /// </summary>
    public class CameraControl : IDisposable
    {
        /// <summary>
        /// Assigned once by the constructor and cleared to null by either dispose path. Every
        /// public method dereferences it to read the handle and again to store the status, so
        /// calling any method after disposal throws NullReferenceException before reaching native
        /// code.
        /// </summary>
        internal CameraDevice _parent;

        /// <summary>
        /// Built in the constructor with a back-reference to this object. Either dispose path
        /// disposes it and then sets it to null, so the Advanced property returns null from then
        /// on.
        /// </summary>
        internal AdvancedControl _advanced;

        /// <summary>
        /// Returns null once this object has been disposed or finalized, because both release paths
        /// clear the field.
        /// </summary>
        public CameraDevice Parent
        {
            get
            {
                return this._parent;
            }
        }

        public AdvancedControl Advanced
        {
            get
            {
                return this._advanced;
            }
        }

        /// <summary>
        /// Internal, so instances come only from code in this assembly that passes the owning
        /// device. _parent is assigned first, so it is already set when AdvancedControl's
        /// constructor receives this.
        /// </summary>
        internal CameraControl(CameraDevice sender)
        {
            this._parent = sender;
            this._advanced = new AdvancedControl(this);
        }

        /// <summary>
        /// Runs only when Dispose() was never called, because Dispose() suppresses finalization. It
        /// takes the non-disposing branch, which delegates to ReleaseOnFinalize.
        /// </summary>
        ~CameraControl()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Repeats the release steps of the disposing branch. Copying the field to a local means
        /// the null check and the Dispose call act on the same reference. Nulling the field right
        /// after ensures the AdvancedControl is disposed at most once even if release runs again.
        /// </summary>
        private void ReleaseOnFinalize()
        {
            var advancedControl = this._advanced;
            if (advancedControl != null)
            {
                advancedControl.Dispose();
                this._advanced = null;
            }
            // Dropping the device reference is the last step, so from here on any setter on this
            // object fails at its first _parent access.
            this._parent = null;
        }

        /// <summary>
        /// Sends a text name to the native setter by making a temporary unmanaged copy and freeing
        /// it afterwards. The ENTER line concatenates name directly, so a null name shows as an
        /// empty value in the log.
        /// </summary>
        public unsafe CamApiStatus SetUserDefinedName(string name)
        {
            var status = CamApiStatus.Success;
            // The logging flag is tested before the message is built, so the string work and
            // handle formatting are skipped entirely when logging is off.
            if (Api.g_bLogInit)
            {
                // X16 pads the handle to sixteen upper-case hex digits; a handle of 26 is logged
                // as 000000000000001A after the 0x prefix.
                var camHandle = this._parent._camHandle;
                // The ENTER entry always carries Success because nothing has been attempted yet;
                // only the EXIT entry reports the real result.
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetUserDefinedName, camHandle=0x" + camHandle.ToString("X16") + ", name=" + name);
            }
            // StringToHGlobalAnsi allocates a null-terminated ANSI copy on the global heap. A null
            // name yields IntPtr.Zero, so the native call then receives a null pointer.
            var intPtr = Marshal.StringToHGlobalAnsi(name);
            // The finally block rebuilds its IntPtr from this same pointer, so it frees exactly
            // the block allocated on the previous line.
            var ptr = (sbyte*)intPtr.ToPointer();
            // The finally releases the unmanaged copy even if the native call throws. In that case
            // the EXIT log and the _lastStatus update below do not run.
            try
            {
                status =
                    (CamApiStatus)
                        Api._SetCamUserDefinedName(this._parent._camHandle, ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(new IntPtr(ptr));
            }
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetUserDefinedName");
            }
            // Stored after logging, so the device's last status matches the value returned here.
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The managed enum is cast straight to the native selector type, so the native side
        /// receives its underlying number. A value outside the enum's defined names passes through
        /// unchanged and is logged as a bare number.
        /// </summary>
        public CamApiStatus SetImageFormatSelector(CameraImageFormat format)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetImageFormatSelector, camHandle=0x" + camHandle.ToString("X16") + ", format=" +
                             format);
            }
            status =
                (CamApiStatus)
                    Api._SetCamImageFormatSelector(this._parent._camHandle,
                                                   (CAM_IMAGE_FORMAT_SELECTOR_TYPE)format);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetImageFormatSelector");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sends all four region values in one native call rather than through the four
        /// single-value setters below, so the device receives them together.
        /// </summary>
        public CamApiStatus SetRoi(int width, int height, int offsetX, int offsetY)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                // string.Concat boxes the ints and joins them in order, giving lines such as
                // "ENTER:SetRoi, camHandle=0x..., width=640, height=480, offsetX=0, offsetY=0".
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetRoi, camHandle=0x", camHandle.ToString("X16"), ", width=", width,
                                           ", height=", height, ", offsetX=", offsetX, ", offsetY=", offsetY));
            }
            // Each int is reinterpreted as uint. In an unchecked context -1 becomes 4294967295, so
            // negative arguments reach the native side as very large values instead of being
            // refused here.
            status = (CamApiStatus)Api._SetCamRoi(this._parent._camHandle, (uint)width, (uint)height, (uint)offsetX,
                                                  (uint)offsetY);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetRoi");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Changes width alone. Nothing here compares it with the current offset or height, so any
        /// range rule lives on the native side and surfaces only in the returned status.
        /// </summary>
        public CamApiStatus SetWidth(int width)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetWidth, camHandle=0x" + camHandle.ToString("X16") + ", width=" + width);
            }
            // Same int-to-uint reinterpretation as SetRoi: a negative width is not rejected here
            // but wraps to a large unsigned value.
            status = (CamApiStatus)Api._SetCamWidth(this._parent._camHandle, (uint)width);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetWidth");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Mirrors SetWidth for the vertical size, with the same unchecked cast of negative input.
        /// </summary>
        public CamApiStatus SetHeight(int height)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetHeight, camHandle=0x" + camHandle.ToString("X16") + ", height=" + height);
            }
            status = (CamApiStatus)Api._SetCamHeight(this._parent._camHandle, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetHeight");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Moves the horizontal origin without touching width. Any clash between the two is left
        /// for the native call to report.
        /// </summary>
        public CamApiStatus SetOffsetX(int offsetX)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetOffsetX, camHandle=0x" + camHandle.ToString("X16") + ", offsetX=" + offsetX);
            }
            // An offset of 0 passes through as 0, while -1 would arrive as 4294967295.
            status = (CamApiStatus)Api._SetCamOffsetX(this._parent._camHandle, (uint)offsetX);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetOffsetX");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Vertical counterpart of SetOffsetX, with the same unchecked uint conversion and no local
        /// bounds check.
        /// </summary>
        public CamApiStatus SetOffsetY(int offsetY)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetOffsetY, camHandle=0x" + camHandle.ToString("X16") + ", offsetY=" + offsetY);
            }
            status = (CamApiStatus)Api._SetCamOffsetY(this._parent._camHandle, (uint)offsetY);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetOffsetY");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Passes the factor through as uint. A factor of 0 is not filtered here, so its outcome
        /// shows only in the returned status.
        /// </summary>
        public CamApiStatus SetBinningHorizontal(int value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetBinningHorizontal, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamBinningHorizontal(this._parent._camHandle, (uint)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetBinningHorizontal");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Vertical counterpart of SetBinningHorizontal, with the same pass-through of the factor.
        /// </summary>
        public CamApiStatus SetBinningVertical(int value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetBinningVertical, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamBinningVertical(this._parent._camHandle, (uint)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetBinningVertical");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Same shape as the binning setters: one int factor, cast to uint, with no range check
        /// before the native call.
        /// </summary>
        public CamApiStatus SetDecimationHorizontal(int value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetDecimationHorizontal, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamDecimationHorizontal(this._parent._camHandle, (uint)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetDecimationHorizontal");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Vertical counterpart of SetDecimationHorizontal.
        /// </summary>
        public CamApiStatus SetDecimationVertical(int value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetDecimationVertical, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamDecimationVertical(this._parent._camHandle, (uint)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetDecimationVertical");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The bool is logged as True or False and handed unchanged to the native call.
        /// </summary>
        public CamApiStatus SetReverseX([MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetReverseX, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamReverseX(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetReverseX");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Same as SetReverseX, applied through the vertical native setter.
        /// </summary>
        public CamApiStatus SetReverseY([MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetReverseY, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamReverseY(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetReverseY");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Unlike most enum setters in this class, the pixel format is cast to uint rather than to
        /// a native enum type, so the native side receives the enum's underlying number.
        /// </summary>
        public CamApiStatus SetPixelFormat(CameraPixelFormat pixelFormat)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetPixelFormat, camHandle=0x" + camHandle.ToString("X16") + ", pixelFormat=" +
                             pixelFormat);
            }
            // A pixel format whose underlying value is negative would wrap through this uint cast
            // the same way the size setters' ints do.
            status =
                (CamApiStatus)
                    Api._SetCamPixelFormat(this._parent._camHandle, (uint)pixelFormat);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetPixelFormat");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Cast to the native test-pattern type without checking; the log shows the enum name, or
        /// its number if the value is undefined.
        /// </summary>
        public CamApiStatus SetTestPattern(CameraTestPattern testPattern)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTestPattern, camHandle=0x" + camHandle.ToString("X16") + ", testPattern=" +
                             testPattern);
            }
            status =
                (CamApiStatus)
                    Api._SetCamTestPattern(this._parent._camHandle,
                                           (CAM_TEST_PATTERN_TYPE)testPattern);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTestPattern");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The count is cast to uint, so 0 stays 0 and a negative count wraps to a large unsigned
        /// value before reaching the device.
        /// </summary>
        public CamApiStatus SetAcquisitionFrameCount(int frameCount)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetAcquisitionFrameCount, camHandle=0x" + camHandle.ToString("X16") + ", frameCount=" +
                             frameCount);
            }
            status = (CamApiStatus)Api._SetCamAcquisitionFrameCount(this._parent._camHandle, (uint)frameCount);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetAcquisitionFrameCount");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sends the rate-control choice only. The rate itself goes through SetAcquisitionFrameRate
        /// in a separate call, and each call stores its own status.
        /// </summary>
        public CamApiStatus SetAcquisitionFrameRateControl(CameraAcqFrameRateCtrl value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetAcquisitionFrameRateControl, camHandle=0x" + camHandle.ToString("X16") + ", value=" +
                             value);
            }
            status =
                (CamApiStatus)
                    Api._SetCamAcquisitionFrameRateControl(this._parent._camHandle,
                                                           (CAM_ACQ_FRAME_RATE_CTRL_TYPE)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetAcquisitionFrameRateControl");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The F9 format logs nine decimal places in the current culture, so 30 appears as
        /// 30.000000000 and a comma may replace the point. The double itself is passed unrounded.
        /// </summary>
        public CamApiStatus SetAcquisitionFrameRate(double frameRate)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetAcquisitionFrameRate, camHandle=0x" + camHandle.ToString("X16") + ", frameRate=" +
                             frameRate.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamAcquisitionFrameRate(this._parent._camHandle, frameRate);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetAcquisitionFrameRate");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// A command without arguments, so only the handle appears in the ENTER line and is sent to
        /// the native call.
        /// </summary>
        public CamApiStatus ExecuteAcquisitionStart()
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:ExecuteAcquisitionStart, camHandle=0x" + camHandle.ToString("X16"));
            }
            // Because this method returns whatever status the native call gives, callers must
            // check the result to know whether the command took effect.
            status = (CamApiStatus)Api._ExecuteCamAcquisitionStart(this._parent._camHandle);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:ExecuteAcquisitionStart");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Cast to the native buffer-mode type; as elsewhere, an undefined value is not caught
        /// here.
        /// </summary>
        public CamApiStatus SetImageBufferMode(CameraImageBufferMode mode)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetImageBufferMode, camHandle=0x" + camHandle.ToString("X16") + ", mode=" +
                             mode);
            }
            status =
                (CamApiStatus)
                    Api._SetCamImageBufferMode(this._parent._camHandle,
                                               (CAM_IMAGE_BUFFER_MODE_TYPE)mode);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetImageBufferMode");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Another argument-free command. Its status overwrites whatever SetImageBufferMode left in
        /// the device's last status.
        /// </summary>
        public CamApiStatus ExecuteImageBufferRead()
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:ExecuteImageBufferRead, camHandle=0x" + camHandle.ToString("X16"));
            }
            status = (CamApiStatus)Api._ExecuteCamImageBufferRead(this._parent._camHandle);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:ExecuteImageBufferRead");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// A plain on/off switch passed to the native trigger-mode setter; source, activation and
        /// sequence are each set through their own methods.
        /// </summary>
        public CamApiStatus SetTriggerMode([MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTriggerMode, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamTriggerMode(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTriggerMode");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Cast to the native sequence type and passed through; the log names the managed enum
        /// value.
        /// </summary>
        public CamApiStatus SetTriggerSequence(CameraTriggerSequence sequence)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTriggerSequence, camHandle=0x" + camHandle.ToString("X16") + ", sequence=" +
                             sequence);
            }
            status =
                (CamApiStatus)
                    Api._SetCamTriggerSequence(this._parent._camHandle,
                                               (CAM_TRIGGER_SEQUENCE_TYPE)sequence);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTriggerSequence");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Selects the trigger source by enum. The numeric value, not the name, is what crosses
        /// into native code.
        /// </summary>
        public CamApiStatus SetTriggerSource(CameraTriggerSource source)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTriggerSource, camHandle=0x" + camHandle.ToString("X16") + ", source=" +
                             source);
            }
            status =
                (CamApiStatus)Api._SetCamTriggerSource(this._parent._camHandle,
                                                       (CAM_TRIGGER_SOURCE_TYPE)source);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTriggerSource");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The meaning of this number is decided natively. Here it is only cast to uint, so
        /// negative input wraps.
        /// </summary>
        public CamApiStatus SetTriggerAdditionalParameter(int value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTriggerAdditionalParameter, camHandle=0x" + camHandle.ToString("X16") + ", value=" +
                             value);
            }
            status = (CamApiStatus)Api._SetCamTriggerAdditionalParameter(this._parent._camHandle, (uint)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTriggerAdditionalParameter");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The value is passed through with no unit conversion or rounding, and it appears in the
        /// log to nine decimal places.
        /// </summary>
        public CamApiStatus SetTriggerDelay(double microseconds)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTriggerDelay, camHandle=0x" + camHandle.ToString("X16") + ", microseconds=" +
                             microseconds.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamTriggerDelay(this._parent._camHandle, microseconds);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTriggerDelay");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Fires a trigger command with only the handle. Trigger configuration is applied by the
        /// setters above, never by this call.
        /// </summary>
        public CamApiStatus ExecuteSoftwareTrigger()
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:ExecuteSoftwareTrigger, camHandle=0x" + camHandle.ToString("X16"));
            }
            status = (CamApiStatus)Api._ExecuteCamSoftwareTrigger(this._parent._camHandle);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:ExecuteSoftwareTrigger");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Enum passed to the native activation type; the log shows something like "activation="
        /// followed by the enum name.
        /// </summary>
        public CamApiStatus SetTriggerActivation(CameraTriggerActivation activation)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTriggerActivation, camHandle=0x" + camHandle.ToString("X16") + ", activation=" +
                             activation);
            }
            status =
                (CamApiStatus)
                    Api._SetCamTriggerActivation(this._parent._camHandle,
                                                 (CAM_TRIGGER_ACTIVATION_TYPE)activation);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTriggerActivation");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Chooses how exposure is governed; the duration itself is set separately by
        /// SetExposureTime.
        /// </summary>
        public CamApiStatus SetExposureTimeControl(CameraExposureTimeCtrl value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetExposureTimeControl, camHandle=0x" + camHandle.ToString("X16") + ", value=" +
                             value);
            }
            status =
                (CamApiStatus)
                    Api._SetCamExposureTimeControl(this._parent._camHandle,
                                                   (CAM_EXPOSURE_TIME_CONTROL_TYPE)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetExposureTimeControl");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Passes the double unconverted, so 1000.5 is sent as 1000.5 and logged as 1000.500000000.
        /// </summary>
        public CamApiStatus SetExposureTime(double microseconds)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetExposureTime, camHandle=0x" + camHandle.ToString("X16") + ", microseconds=" +
                             microseconds.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamExposureTime(this._parent._camHandle, microseconds);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetExposureTime");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Takes a uint and passes it with no cast at all, unlike the per-line SetLineMode, which
        /// pairs one selector with one mode.
        /// </summary>
        public CamApiStatus SetLineModeAll(uint value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetLineModeAll, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamLineModeAll(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetLineModeAll");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Two enums cross into native code together: the selector and the mode are each cast to
        /// their native types in the same call.
        /// </summary>
        public CamApiStatus SetLineMode(CameraLineSelector selector, CameraLineMode mode)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetLineMode, camHandle=0x", camHandle.ToString("X16"), ", selector=",
                                           selector, ", mode=",
                                           mode));
            }
            status =
                (CamApiStatus)
                    Api._SetCamLineMode(this._parent._camHandle, (CAM_LINE_SELECTOR_TYPE)selector, (CAM_LINE_MODE_TYPE)mode);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetLineMode");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// All-lines form taking one uint that is passed unchanged; SetLineInverter below handles
        /// one selected line with a bool.
        /// </summary>
        public CamApiStatus SetLineInverterAll(uint value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetLineInverterAll, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamLineInverterAll(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetLineInverterAll");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The selector is cast to the native line type while the bool goes through untouched; the
        /// ENTER log shows both.
        /// </summary>
        public CamApiStatus SetLineInverter(CameraLineSelector selector, [MarshalAs(UnmanagedType.U1)] bool invert)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetLineInverter, camHandle=0x", camHandle.ToString("X16"),
                                           ", selector=", selector, ", invert=",
                                           invert));
            }
            status =
                (CamApiStatus)
                    Api._SetCamLineInverter(this._parent._camHandle, (CAM_LINE_SELECTOR_TYPE)selector, invert);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetLineInverter");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// All-lines form of the user output value; the uint is handed over exactly as given.
        /// </summary>
        public CamApiStatus SetUserOutputValueAll(uint value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetUserOutputValueAll, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamUserOutputValueAll(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetUserOutputValueAll");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Single-line form: a selector picks the line and the bool carries the value, matching the
        /// pairing used by SetLineInverter.
        /// </summary>
        public CamApiStatus SetUserOutputValue(CameraLineSelector selector, [MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetUserOutputValue, camHandle=0x", camHandle.ToString("X16"),
                                           ", selector=", selector, ", value=", value));
            }
            status =
                (CamApiStatus)Api._SetCamUserOutputValue(this._parent._camHandle, (CAM_LINE_SELECTOR_TYPE)selector, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetUserOutputValue");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Both the line selector and the source enum are converted to native types in one call, so
        /// the status covers the pair.
        /// </summary>
        public CamApiStatus SetLineSource(CameraLineSelector selector, CameraLineSource source)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetLineSource, camHandle=0x", camHandle.ToString("X16"), ", selector=",
                                           selector, ", source=",
                                           source));
            }
            status =
                (CamApiStatus)Api._SetCamLineSource(this._parent._camHandle, (CAM_LINE_SELECTOR_TYPE)selector,
                                                    (CAM_LINE_SOURCE_TYPE)source);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetLineSource");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The double is passed through without conversion. Zero and negative values reach the
        /// native side, which decides their outcome.
        /// </summary>
        public CamApiStatus SetAntiGlitch(double microseconds)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetAntiGlitch, camHandle=0x" + camHandle.ToString("X16") + ", microseconds=" +
                             microseconds.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamAntiGlitch(this._parent._camHandle, microseconds);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetAntiGlitch");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Same pass-through of a double as SetAntiGlitch, sent through a separate native entry
        /// point.
        /// </summary>
        public CamApiStatus SetAntiChattering(double microseconds)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetAntiChattering, camHandle=0x" + camHandle.ToString("X16") + ", microseconds=" +
                             microseconds.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamAntiChattering(this._parent._camHandle, microseconds);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetAntiChattering");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Enum cast to the native Bayer processing type with no local validation.
        /// </summary>
        public CamApiStatus SetBayerProcessingMode(CameraBayerProcessingMode mode)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetBayerProcessingMode, camHandle=0x" + camHandle.ToString("X16") + ", mode=" +
                             mode);
            }
            status =
                (CamApiStatus)
                    Api._SetCamBayerProcessingMode(this._parent._camHandle,
                                                   (CAM_BAYER_PROCESSING_MODE_TYPE)mode);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetBayerProcessingMode");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Passed as a double with no conversion. The native duration setter is separate from the
        /// timer delay setter, so each needs its own call.
        /// </summary>
        public CamApiStatus SetTimerDuration(double microseconds)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTimerDuration, camHandle=0x" + camHandle.ToString("X16") + ", microseconds=" +
                             microseconds.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamTimerDuration(this._parent._camHandle, microseconds);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTimerDuration");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Counterpart to SetTimerDuration, with the same unconverted double and nine-decimal
        /// logging.
        /// </summary>
        public CamApiStatus SetTimerDelay(double microseconds)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTimerDelay, camHandle=0x" + camHandle.ToString("X16") + ", microseconds=" +
                             microseconds.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamTimerDelay(this._parent._camHandle, microseconds);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTimerDelay");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Picks what starts the timer by enum. The value is cast to the native trigger-source type
        /// for timers, not the type used by SetTriggerSource.
        /// </summary>
        public CamApiStatus SetTimerTriggerSource(CameraTimerTriggerSource source)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetTimerTriggerSource, camHandle=0x" + camHandle.ToString("X16") + ", source=" +
                             source);
            }
            status =
                (CamApiStatus)
                    Api._SetCamTimerTriggerSource(this._parent._camHandle,
                                                  (CAM_TIMER_TRIGGER_SOURCE_TYPE)source);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetTimerTriggerSource");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The gain double is passed unchanged. Switching automatic gain on or off goes through
        /// SetGainAuto instead.
        /// </summary>
        public CamApiStatus SetGain(double gain)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetGain, camHandle=0x" + camHandle.ToString("X16") + ", gain=" + gain.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamGain(this._parent._camHandle, gain);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetGain");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Cast to the native auto-gain type; the returned status is the only indication of whether
        /// the mode was accepted.
        /// </summary>
        public CamApiStatus SetGainAuto(CameraGainAuto value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetGainAuto, camHandle=0x" + camHandle.ToString("X16") + ", value=" +
                             value);
            }
            status =
                (CamApiStatus)
                    Api._SetCamGainAuto(this._parent._camHandle,
                                        (CAM_GAIN_AUTO_TYPE)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetGainAuto");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sends the double as-is and logs it to nine decimals, so 0 appears as 0.000000000.
        /// </summary>
        public CamApiStatus SetBlackLevel(double blackLevel)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetBlackLevel, camHandle=0x" + camHandle.ToString("X16") + ", blackLevel=" +
                             blackLevel.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamBlackLevel(this._parent._camHandle, blackLevel);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetBlackLevel");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// A gamma of 1 is logged as 1.000000000 and sent unchanged; no clamping happens here.
        /// </summary>
        public CamApiStatus SetGamma(double gamma)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetGamma, camHandle=0x" + camHandle.ToString("X16") + ", gamma=" + gamma.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamGamma(this._parent._camHandle, gamma);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetGamma");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// One selector and one double go together in a single native call, so setting several
        /// ratios takes one call per selector value.
        /// </summary>
        public CamApiStatus SetBalanceRatio(CameraBalanceRatioSelector selector, double value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetBalanceRatio, camHandle=0x", camHandle.ToString("X16"), ", selector=",
                                           selector, ", value=",
                                           value.ToString("F9")));
            }
            status =
                (CamApiStatus)
                    Api._SetCamBalanceRatio(this._parent._camHandle,
                                            (CAM_BALANCE_RATIO_SELECTOR_TYPE)selector, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetBalanceRatio");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Enum converted to the native white-balance-auto type and passed through.
        /// </summary>
        public CamApiStatus SetBalanceWhiteAuto(CameraBalanceWhiteAuto value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetBalanceWhiteAuto, camHandle=0x" + camHandle.ToString("X16") + ", value=" +
                             value);
            }
            status =
                (CamApiStatus)
                    Api._SetCamBalanceWhiteAuto(this._parent._camHandle,
                                                (CAM_BALANCE_WHITE_AUTO_TYPE)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetBalanceWhiteAuto");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The double is sent unconverted; any range limit is enforced only natively.
        /// </summary>
        public CamApiStatus SetHue(double hue)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetHue, camHandle=0x" + camHandle.ToString("X16") + ", hue=" + hue.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamHue(this._parent._camHandle, hue);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetHue");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sends the value alone with no selector. The overload below sends a selector first and
        /// then calls this same native setter.
        /// </summary>
        public CamApiStatus SetSaturation(double saturation)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetSaturation, camHandle=0x" + camHandle.ToString("X16") + ", saturation=" +
                             saturation.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamSaturation(this._parent._camHandle, saturation);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetSaturation");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Makes two native calls in order: first the selector, then the value. If the selector
        /// call fails, the value is never sent and the selector's failure status is what gets
        /// logged, stored and returned.
        /// </summary>
        public CamApiStatus SetSaturation(CameraSaturationSelector selector, double saturation)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetSaturation, camHandle=0x", camHandle.ToString("X16"), ", selector=",
                                           selector, ", saturation=",
                                           saturation.ToString("F9")));
            }
            // The selector has to be sent before the value because the value call that follows
            // carries no selector argument of its own.
            status =
                (CamApiStatus)
                    Api._SetCamSaturationSelector(this._parent._camHandle,
                                                  (CAM_SATURATION_SELECTOR_TYPE)selector);
            // Success is the only status that lets the value be sent; any other result skips the
            // second call.
            if (status == CamApiStatus.Success)
            {
                // On this path the final status comes from the value call, so a selector success
                // followed by a value failure reports the value's failure.
                status = (CamApiStatus)Api._SetCamSaturation(this._parent._camHandle, saturation);
            }
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetSaturation");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The int is cast to uint like the other integer setters, so a negative sharpness wraps
        /// instead of being refused.
        /// </summary>
        public CamApiStatus SetSharpness(int sharpness)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetSharpness, camHandle=0x" + camHandle.ToString("X16") + ", sharpness=" + sharpness);
            }
            status = (CamApiStatus)Api._SetCamSharpness(this._parent._camHandle, (uint)sharpness);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetSharpness");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The percent is passed as a raw double. Nothing here limits it to 0 to 100, and 50 is
        /// logged as 50.000000000.
        /// </summary>
        public CamApiStatus SetALCPhotometricAreaSize(double percent)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetALCPhotometricAreaSize, camHandle=0x" + camHandle.ToString("X16") + ", percent=" +
                             percent.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamALCPhotometricAreaSize(this._parent._camHandle, percent);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetALCPhotometricAreaSize");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sent unchanged as a double; negative values are not filtered on this side.
        /// </summary>
        public CamApiStatus SetALCExposureValue(double exposureValue)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetALCExposureValue, camHandle=0x" + camHandle.ToString("X16") + ", exposureValue=" +
                             exposureValue.ToString("F9"));
            }
            status = (CamApiStatus)Api._SetCamALCExposureValue(this._parent._camHandle, exposureValue);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetALCExposureValue");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Each call sends one selector with one double, so filling several entries takes one call
        /// per selector value, each with its own status.
        /// </summary>
        public CamApiStatus SetColorCorrectionMatrix(CameraColorCorrectionMatrixSelector selector, double matrix)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetColorCorrectionMatrix, camHandle=0x", camHandle.ToString("X16"),
                                           ", selector=", selector,
                                           ", matrix=", matrix.ToString("F9")));
            }
            status =
                (CamApiStatus)
                    Api._SetCamColorCorrectionMatrix(this._parent._camHandle,
                                                     (CAM_COLOR_CORRECTION_MATRIX_TYPE)selector, matrix);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetColorCorrectionMatrix");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Turns the table on or off only; its contents are written entry by entry through
        /// SetLutValue.
        /// </summary>
        public CamApiStatus SetLutEnable([MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetLutEnable, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamLutEnable(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetLutEnable");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Both index and value are cast to uint, so a negative index wraps to a large number
        /// before the native call sees it. A full table needs one call per entry.
        /// </summary>
        public CamApiStatus SetLutValue(int index, int value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetLutValue, camHandle=0x", camHandle.ToString("X16"), ", index=", index,
                                           ", value=", value));
            }
            status = (CamApiStatus)Api._SetCamLutValue(this._parent._camHandle, (uint)index, (uint)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetLutValue");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sends the chosen set number by enum cast. The log names the set, and the outcome arrives
        /// only as the returned status.
        /// </summary>
        public CamApiStatus ExecuteUserSetLoad(CameraUserSetSelector selector)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:ExecuteUserSetLoad, camHandle=0x" + camHandle.ToString("X16") + ", selector=" +
                             selector);
            }
            status =
                (CamApiStatus)
                    Api._ExecuteCamUserSetLoad(this._parent._camHandle,
                                               (CAM_USER_SET_SELECTOR_TYPE)selector);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:ExecuteUserSetLoad");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Same selector conversion as ExecuteUserSetLoad, sent to the native save entry point.
        /// </summary>
        public CamApiStatus ExecuteUserSetSave(CameraUserSetSelector selector)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:ExecuteUserSetSave, camHandle=0x" + camHandle.ToString("X16") + ", selector=" +
                             selector);
            }
            status =
                (CamApiStatus)
                    Api._ExecuteCamUserSetSave(this._parent._camHandle,
                                               (CAM_USER_SET_SELECTOR_TYPE)selector);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:ExecuteUserSetSave");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Uses the same selector cast as the other user-set commands, routed to the quick-save
        /// entry point.
        /// </summary>
        public CamApiStatus ExecuteUserSetQuickSave(CameraUserSetSelector selector)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:ExecuteUserSetQuickSave, camHandle=0x" + camHandle.ToString("X16") + ", selector=" +
                             selector);
            }
            status =
                (CamApiStatus)
                    Api._ExecuteCamUserSetQuickSave(this._parent._camHandle,
                                                    (CAM_USER_SET_SELECTOR_TYPE)selector);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:ExecuteUserSetQuickSave");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// A single native call covers both actions in the name, so one status reports the whole
        /// operation.
        /// </summary>
        public CamApiStatus ExecuteUserSetSaveAndSetDefault(CameraUserSetSelector selector)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:ExecuteUserSetSaveAndSetDefault, camHandle=0x" + camHandle.ToString("X16") +
                             ", selector=" + selector);
            }
            status =
                (CamApiStatus)
                    Api._ExecuteCamUserSetSaveAndSetDefault(this._parent._camHandle,
                                                            (CAM_USER_SET_SELECTOR_TYPE)selector);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:ExecuteUserSetSaveAndSetDefault");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// The ENTER line here carries only the handle, so the chosen selector does not appear in
        /// the log even though it is sent to the native call.
        /// </summary>
        public CamApiStatus SetUserSetDefault(CameraUserSetSelector selector)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetUserSetDefault, camHandle=0x" + camHandle.ToString("X16"));
            }
            status =
                (CamApiStatus)
                    Api._SetCamUserSetDefault(this._parent._camHandle,
                                              (CAM_USER_SET_SELECTOR_TYPE)selector);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetUserSetDefault");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// A bool switch passed unchanged. The terminate point and entries are configured through
        /// the two setters that follow.
        /// </summary>
        public CamApiStatus SetSequentialShutterEnable([MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetSequentialShutterEnable, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamSequentialShutterEnable(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetSequentialShutterEnable");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Cast to uint, so 0 stays 0 and negative input wraps before it reaches the device.
        /// </summary>
        public CamApiStatus SetSequentialShutterTerminateAt(int value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetSequentialShutterTerminateAt, camHandle=0x" + camHandle.ToString("X16") + ", value=" +
                             value);
            }
            status = (CamApiStatus)Api._SetCamSequentialShutterTerminateAt(this._parent._camHandle, (uint)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetSequentialShutterTerminateAt");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Index and entry are each cast to uint. Several entries mean several calls, and each call
        /// replaces the device's last status.
        /// </summary>
        public CamApiStatus SetSequentialShutterEntry(int index, int entry)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetSequentialShutterEntry, camHandle=0x", camHandle.ToString("X16"), ", index=",
                                           index, ", entry=", entry));
            }
            status = (CamApiStatus)Api._SetCamSequentialShutterEntry(this._parent._camHandle, (uint)index, (uint)entry);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetSequentialShutterEntry");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Enables chunk mode as a whole; the individual chunks are switched separately by
        /// SetChunkEnable.
        /// </summary>
        public CamApiStatus SetChunkModeActive([MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetChunkModeActive, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamChunkModeActive(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetChunkModeActive");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Pairs one chunk selector with an on/off flag; the selector is cast to the native chunk
        /// type.
        /// </summary>
        public CamApiStatus SetChunkEnable(CameraChunkSelector selector, [MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetChunkEnable, camHandle=0x", camHandle.ToString("X16"), ", selector=",
                                           selector, ", value=", value));
            }
            status = (CamApiStatus)Api._SetCamChunkEnable(this._parent._camHandle, (CAM_CHUNK_SELECTOR_TYPE)selector, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetChunkEnable");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Enum passed to the native synchronization type, with its name shown in the ENTER log.
        /// </summary>
        public CamApiStatus SetFrameSynchronization(CameraFrameSynchronization value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetFrameSynchronization, camHandle=0x" + camHandle.ToString("X16") + ", value=" +
                             value);
            }
            status =
                (CamApiStatus)
                    Api._SetCamFrameSynchronization(this._parent._camHandle,
                                                    (CAM_FRAME_SYNCHRONIZATION_TYPE)value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetFrameSynchronization");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Switches the feature as a whole; the count and the coordinates are set by the two
        /// setters below.
        /// </summary>
        public CamApiStatus SetDpcEnable([MarshalAs(UnmanagedType.U1)] bool value)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetDpcEnable, camHandle=0x" + camHandle.ToString("X16") + ", value=" + value);
            }
            status = (CamApiStatus)Api._SetCamDpcEnable(this._parent._camHandle, value);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetDpcEnable");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Count cast to uint, with no check against how many entries have been written through
        /// SetDpcEntry.
        /// </summary>
        public CamApiStatus SetDpcNumber(int number)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             "ENTER:SetDpcNumber, camHandle=0x" + camHandle.ToString("X16") + ", number=" + number);
            }
            status = (CamApiStatus)Api._SetCamDpcNumber(this._parent._camHandle, (uint)number);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetDpcNumber");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Sends one entry as index plus X and Y coordinates. All three ints are cast to uint, so
        /// negative coordinates wrap to large values.
        /// </summary>
        public CamApiStatus SetDpcEntry(int index, int entryX, int entryY)
        {
            var status = CamApiStatus.Success;
            if (Api.g_bLogInit)
            {
                var camHandle = this._parent._camHandle;
                Api.WriteLog(CamApiStatus.Success,
                             string.Concat("ENTER:SetDpcEntry, camHandle=0x", camHandle.ToString("X16"), ", index=", index,
                                           ", entryX=", entryX, ", entryY=", entryY));
            }
            status = (CamApiStatus)Api._SetCamDpcEntry(this._parent._camHandle, (uint)index, (uint)entryX, (uint)entryY);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetDpcEntry");
            }
            this._parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// Both branches release the same references: the disposing branch does it inline and the
        /// finalizer branch through ReleaseOnFinalize. Because _advanced is nulled right after it
        /// is disposed, later calls skip that step, and only the _parent reset repeats. An override
        /// that skips this base call leaves both references in place.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The field is copied to a local so the null check and the Dispose call see the
                // same reference.
                var advancedControl = this._advanced;
                if (advancedControl != null)
                {
                    advancedControl.Dispose();
                    this._advanced = null;
                }
                // Clearing the device reference makes every setter on this object throw on its
                // next handle lookup instead of reaching native code.
                this._parent = null;
            }
            else
            {
                this.ReleaseOnFinalize();
            }
        }

        /// <summary>
        /// Calls Dispose(true) first and only then suppresses the finalizer. If Dispose(true)
        /// throws, the finalizer stays registered and will run the release path later.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
