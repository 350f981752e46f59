/*
 * Declares the native entry points of the camera library, and the static state that the wrapper
 * classes share. Every call resolves through one library name, and CameraSystem.Initialize loads
 * it with CalreviaCamApiDLL_Load before the first system call, turning a failed load into
 * DLL_LoadError. Most native calls return an int status that callers cast to CamApiStatus, store
 * as the last status and log through WriteLog when g_bLogInit is set. Cameras, streams and events
 * are addressed by 64-bit handles returned through out parameters. Callbacks are registered as a
 * function pointer plus a context value, both passed as UInt64.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Calrevia.CalreviaCamAPI.NET.Debug;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// Native calls of the camera SDK and of its image utility engine, and the state the wrapper
    /// shares between its classes.
    /// </summary>
    internal static unsafe class Api
    {
        /// <summary>
        /// Every DllImport below and the TryLoad check in CalreviaCamApiDLL_Load use this one name,
        /// so changing it moves all of them together. It carries no extension and relies on the
        /// runtime's probing to add the platform's library suffix.
        /// </summary>
        internal const string DllName = "CalreviaCamApi64";

        /// <summary>
        /// Each wrapper method tests this flag before building its log text, so string.Format is
        /// skipped while logging is off. CameraSystem's methods call WriteLog without testing it.
        /// </summary>
        internal static bool g_bLogInit = false;          // True: the debug log is open
        /// <summary>
        /// Counts live CameraSystem objects: each constructor adds one, and each first Dispose or
        /// finalization takes one away. When it drops to 0, the releasing system closes its open
        /// devices, calls _Sys_Terminate and closes the debug log. With two systems, only the
        /// second release ends the native system.
        /// </summary>
        internal static int g_CameraSystemCount = 0;      // Number of CameraSystem instances

        /// <summary>
        /// Maps the status to a log level: Success writes the text unchanged at Info, and anything
        /// else writes at Error with the status appended. For example, (InvalidParameter,
        /// "EXIT:CameraSystem.Initialize") is written as "EXIT:CameraSystem.Initialize,
        /// status=InvalidParameter". A code with no enum name shows as its number, since
        /// concatenation uses the enum's ToString.
        /// </summary>
        internal static void WriteLog(CamApiStatus status, string text)
        {
            CalreviaLog.Write(status == CamApiStatus.Success ? CalreviaLogLevel.Info : CalreviaLogLevel.Error,
                              status == CamApiStatus.Success ? text : text + ", status=" + status);
        }

        /// <summary>
        /// Loads the native library; 0 when it is loaded.
        /// </summary>
        internal static int CalreviaCamApiDLL_Load()
        {
            IntPtr handle;
            // A null search path leaves probing to the assembly's
            // DefaultDllImportSearchPathsAttribute, if any. The returned handle is dropped and
            // only success or failure is reported, as 0 or 1. CameraSystem.Initialize treats
            // anything but 0 as DLL_LoadError and then skips _Sys_Initialize.
            return NativeLibrary.TryLoad(DllName, typeof(Api).Assembly, null, out handle) ? 0 : 1;
        }

        /// <summary>
        /// Copies length bytes from source to destination, keeping the destination-first argument
        /// order of C memmove. Buffer.MemoryCopy takes source first. Because the destination size
        /// is also given as length, its size check never fails here, so the caller must ensure both
        /// blocks really hold length bytes.
        /// </summary>
        internal static void memmove(void* destination, void* source, UInt64 length)
        {
            Buffer.MemoryCopy(source, destination, length, length);
        }

        // System
        [DllImport(DllName)] internal static extern int _Sys_Initialize(CAM_TYPE camType);
        /// <summary>
        /// Called from CameraSystem.Terminate after every device still listed as open has been
        /// closed, and reached only when the last CameraSystem is released, since all instances
        /// share one native system.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Sys_Terminate();
        /// <summary>
        /// CameraSystem.GetNumOfCameras reports 0 whenever this call fails, so a caller that
        /// ignores the status sees no cameras rather than an uninitialised count.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Sys_GetNumOfCameras(out UInt32 count);
        /// <summary>
        /// The four StringBuilders are filled by the native side and share one capacity argument.
        /// CameraSystem.GetCameraInformation allocates each with 256 characters and passes 256, so
        /// the size given must not exceed the smallest of the four buffers.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Sys_GetCameraInfo(UInt32 camIndex, out CAM_TYPE camType, StringBuilder manufacturer, StringBuilder modelName, StringBuilder serialNumber, StringBuilder userDefinedName, UIntPtr size);

        // Device
        [DllImport(DllName)] internal static extern int _Cam_Open(UInt32 camIndex, [MarshalAs(UnmanagedType.U1)] bool useGenICam, Int32 accessMode, out UInt64 hCam, out CAM_TYPE camType, [MarshalAs(UnmanagedType.U1)] out bool isSupportIIDC2);
        /// <summary>
        /// CameraDevice.Close calls this only after ReleaseStream and CloseEvent, inside the
        /// AutoResetEvent gate that lets one Close run at a time.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Cam_Close(UInt64 hCam);
        /// <summary>
        /// func is a pointer from Marshal.GetFunctionPointerForDelegate carried as a 64-bit
        /// integer, and context is handed back to it. CameraDevice.Open passes 0 as context and
        /// keeps the delegate in a field. The runtime does not track the raw pointer, so an
        /// unreferenced delegate could be collected while native code may still call it.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Cam_SetCallbackRemoved(UInt64 hCam, UInt64 context, UInt64 func);
        /// <summary>
        /// CameraDevice.SetHeartbeat casts its Int32 timeout to UInt32, so a negative value arrives
        /// as a large unsigned one; for example, -1 becomes 4294967295.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Cam_SetHeartbeat(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool enable, UInt32 hbTimeout);
        /// <summary>
        /// fileName is a null-terminated ANSI string. CameraDevice allocates it with
        /// Marshal.StringToHGlobalAnsi and frees it in a finally block as soon as the call returns,
        /// so the native side must not keep the pointer.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Cam_SaveParameter(UInt64 hCam, sbyte* fileName);
        /// <summary>
        /// Same string handling as _Cam_SaveParameter; the extra flag goes across as a single byte.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Cam_LoadParameter(UInt64 hCam, sbyte* fileName, [MarshalAs(UnmanagedType.U1)] bool enableParameterDPC);
        [DllImport(DllName)] internal static extern int _Cam_ResetPort(UInt64 hCam);
        /// <summary>
        /// CameraDevice casts its U3vCameraPipe value straight to _CAM_IF_FLG, so the two enums
        /// must keep the same numbers for the control, streaming and event interfaces.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Cam_AbortPipe(UInt64 hCam, _CAM_IF_FLG pipe);
        [DllImport(DllName)] internal static extern int _Cam_ResetPipe(UInt64 hCam, _CAM_IF_FLG pipe);
        [DllImport(DllName)] internal static extern int _Cam_SetMulticast(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool enable, UInt32 multicastIP, UInt16 scp, UInt16 mcp);
        /// <summary>
        /// Returns the address in the same layout, which the string overload of GetMulticast splits
        /// back into four octets by shifting and masking with 0xFF.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Cam_GetMulticast(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] out bool enable, out UInt32 multicastIP, out UInt16 scp, out UInt16 mcp);

        // Camera features
        [DllImport(DllName)] internal static extern int _SetCamUserDefinedName(UInt64 hCam, sbyte* name);
        [DllImport(DllName)] internal static extern int _SetCamImageFormatSelector(UInt64 hCam, CAM_IMAGE_FORMAT_SELECTOR_TYPE format);
        [DllImport(DllName)] internal static extern int _SetCamRoi(UInt64 hCam, UInt32 width, UInt32 height, UInt32 offsetX, UInt32 offsetY);
        [DllImport(DllName)] internal static extern int _SetCamWidth(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamHeight(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamOffsetX(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamOffsetY(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamBinningHorizontal(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamBinningVertical(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamDecimationHorizontal(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamDecimationVertical(UInt64 hCam, UInt32 value);
        /// <summary>
        /// [MarshalAs(UnmanagedType.U1)] sends the bool as one byte, 0 or 1. Without it, a bool
        /// parameter is marshalled by default as a 4-byte Win32 BOOL. The bool parameters, out
        /// values and returns elsewhere in this class carry the same attribute.
        /// </summary>
        [DllImport(DllName)] internal static extern int _SetCamReverseX(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamReverseY(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool value);
        /// <summary>
        /// The pixel format travels as a raw UInt32 rather than as one of the enums below. The
        /// image utility functions such as BitPerPixel, SaveImage and ConvImage take the same kind
        /// of value.
        /// </summary>
        [DllImport(DllName)] internal static extern int _SetCamPixelFormat(UInt64 hCam, UInt32 pixelFormat);
        [DllImport(DllName)] internal static extern int _SetCamTestPattern(UInt64 hCam, CAM_TEST_PATTERN_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamAcquisitionFrameCount(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamAcquisitionFrameRateControl(UInt64 hCam, CAM_ACQ_FRAME_RATE_CTRL_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamAcquisitionFrameRate(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _ExecuteCamAcquisitionStart(UInt64 hCam);
        [DllImport(DllName)] internal static extern int _SetCamImageBufferMode(UInt64 hCam, CAM_IMAGE_BUFFER_MODE_TYPE value);
        [DllImport(DllName)] internal static extern int _ExecuteCamImageBufferRead(UInt64 hCam);
        [DllImport(DllName)] internal static extern int _SetCamTriggerMode(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamTriggerSequence(UInt64 hCam, CAM_TRIGGER_SEQUENCE_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamTriggerSource(UInt64 hCam, CAM_TRIGGER_SOURCE_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamTriggerAdditionalParameter(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamTriggerDelay(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _ExecuteCamSoftwareTrigger(UInt64 hCam);
        [DllImport(DllName)] internal static extern int _SetCamTriggerActivation(UInt64 hCam, CAM_TRIGGER_ACTIVATION_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamExposureTimeControl(UInt64 hCam, CAM_EXPOSURE_TIME_CONTROL_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamExposureTime(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamLineModeAll(UInt64 hCam, UInt32 value);
        /// <summary>
        /// The selector picks one of Line0 to Line2 for a single line. The All variant above takes
        /// one UInt32 instead of a selector.
        /// </summary>
        [DllImport(DllName)] internal static extern int _SetCamLineMode(UInt64 hCam, CAM_LINE_SELECTOR_TYPE selector, CAM_LINE_MODE_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamLineInverterAll(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamLineInverter(UInt64 hCam, CAM_LINE_SELECTOR_TYPE selector, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamUserOutputValueAll(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamUserOutputValue(UInt64 hCam, CAM_LINE_SELECTOR_TYPE selector, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamLineSource(UInt64 hCam, CAM_LINE_SELECTOR_TYPE selector, CAM_LINE_SOURCE_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamAntiGlitch(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamAntiChattering(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamBayerProcessingMode(UInt64 hCam, CAM_BAYER_PROCESSING_MODE_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamTimerDuration(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamTimerDelay(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamTimerTriggerSource(UInt64 hCam, CAM_TIMER_TRIGGER_SOURCE_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamGain(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamGainAuto(UInt64 hCam, CAM_GAIN_AUTO_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamBlackLevel(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamGamma(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamBalanceRatio(UInt64 hCam, CAM_BALANCE_RATIO_SELECTOR_TYPE selector, double value);
        [DllImport(DllName)] internal static extern int _SetCamBalanceWhiteAuto(UInt64 hCam, CAM_BALANCE_WHITE_AUTO_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamHue(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamSaturation(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamSaturationSelector(UInt64 hCam, CAM_SATURATION_SELECTOR_TYPE selector);
        [DllImport(DllName)] internal static extern int _SetCamSharpness(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamALCPhotometricAreaSize(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamALCExposureValue(UInt64 hCam, double value);
        [DllImport(DllName)] internal static extern int _SetCamColorCorrectionMatrix(UInt64 hCam, CAM_COLOR_CORRECTION_MATRIX_TYPE selector, double value);
        [DllImport(DllName)] internal static extern int _SetCamLutEnable(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamLutValue(UInt64 hCam, UInt32 index, UInt32 value);
        [DllImport(DllName)] internal static extern int _ExecuteCamUserSetLoad(UInt64 hCam, CAM_USER_SET_SELECTOR_TYPE selector);
        [DllImport(DllName)] internal static extern int _ExecuteCamUserSetSave(UInt64 hCam, CAM_USER_SET_SELECTOR_TYPE selector);
        [DllImport(DllName)] internal static extern int _ExecuteCamUserSetQuickSave(UInt64 hCam, CAM_USER_SET_SELECTOR_TYPE selector);
        [DllImport(DllName)] internal static extern int _ExecuteCamUserSetSaveAndSetDefault(UInt64 hCam, CAM_USER_SET_SELECTOR_TYPE selector);
        [DllImport(DllName)] internal static extern int _SetCamUserSetDefault(UInt64 hCam, CAM_USER_SET_SELECTOR_TYPE selector);
        [DllImport(DllName)] internal static extern int _SetCamSequentialShutterEnable(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamSequentialShutterTerminateAt(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamSequentialShutterEntry(UInt64 hCam, UInt32 index, UInt32 entry);
        [DllImport(DllName)] internal static extern int _SetCamChunkModeActive(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamChunkEnable(UInt64 hCam, CAM_CHUNK_SELECTOR_TYPE selector, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamFrameSynchronization(UInt64 hCam, CAM_FRAME_SYNCHRONIZATION_TYPE value);
        [DllImport(DllName)] internal static extern int _SetCamDpcEnable(UInt64 hCam, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(DllName)] internal static extern int _SetCamDpcNumber(UInt64 hCam, UInt32 value);
        [DllImport(DllName)] internal static extern int _SetCamDpcEntry(UInt64 hCam, UInt32 index, UInt32 entryX, UInt32 entryY);
        /// <summary>
        /// Takes only the camera handle. AdvancedControl reaches it through its CameraControl
        /// parent's device, logs around it and stores the result as that device's last status.
        /// </summary>
        [DllImport(DllName)] internal static extern int _RestartCamSensorClockForBG205(UInt64 hCam);

        // GenApi by name and by node
        [DllImport(DllName)] internal static extern int GenApi_GetNode(UInt64 hCam, sbyte* name, out UInt64 hNode);
        /// <summary>
        /// The GenApi_ functions name a feature by an ANSI string on each call. The Nd_ functions
        /// below take a node handle obtained once from GenApi_GetNode, so a feature used repeatedly
        /// needs only one name lookup. Both families also take the camera handle.
        /// </summary>
        [DllImport(DllName)] internal static extern int GenApi_GetBoolValue(UInt64 hCam, sbyte* name, [MarshalAs(UnmanagedType.U1)] out bool value);
        [DllImport(DllName)] internal static extern int GenApi_GetIntValue(UInt64 hCam, sbyte* name, out Int64 value);
        [DllImport(DllName)] internal static extern int GenApi_GetFloatValue(UInt64 hCam, sbyte* name, out double value);
        /// <summary>
        /// size should match the capacity the caller gave the StringBuilder, since the native side
        /// writes the value into that buffer.
        /// </summary>
        [DllImport(DllName)] internal static extern int GenApi_GetStrValue(UInt64 hCam, sbyte* name, StringBuilder value, UIntPtr size);
        /// <summary>
        /// Each setter and command in both families ends with a verify flag that is passed straight
        /// through; the getters have none.
        /// </summary>
        [DllImport(DllName)] internal static extern int GenApi_SetIntValue(UInt64 hCam, sbyte* name, Int64 value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int GenApi_SetFloatValue(UInt64 hCam, sbyte* name, double value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int GenApi_SetBoolValue(UInt64 hCam, sbyte* name, [MarshalAs(UnmanagedType.U1)] bool value, [MarshalAs(UnmanagedType.U1)] bool verify);
        /// <summary>
        /// An enumeration feature can be set either by its integer value here or by its entry name
        /// as an ANSI string in the next call.
        /// </summary>
        [DllImport(DllName)] internal static extern int GenApi_SetEnumIntValue(UInt64 hCam, sbyte* name, Int64 value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int GenApi_SetEnumStrValue(UInt64 hCam, sbyte* name, sbyte* value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int GenApi_SetStrValue(UInt64 hCam, sbyte* name, sbyte* value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int GenApi_CmdExecute(UInt64 hCam, sbyte* name, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int Nd_GetBoolValue(UInt64 hCam, UInt64 hNode, [MarshalAs(UnmanagedType.U1)] out bool value);
        [DllImport(DllName)] internal static extern int Nd_GetIntValue(UInt64 hCam, UInt64 hNode, out Int64 value);
        [DllImport(DllName)] internal static extern int Nd_GetFloatValue(UInt64 hCam, UInt64 hNode, out double value);
        [DllImport(DllName)] internal static extern int Nd_SetIntValue(UInt64 hCam, UInt64 hNode, Int64 value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int Nd_SetFloatValue(UInt64 hCam, UInt64 hNode, double value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int Nd_SetBoolValue(UInt64 hCam, UInt64 hNode, [MarshalAs(UnmanagedType.U1)] bool value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int Nd_SetEnumIntValue(UInt64 hCam, UInt64 hNode, Int64 value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int Nd_SetEnumStrValue(UInt64 hCam, UInt64 hNode, sbyte* value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int Nd_SetStrValue(UInt64 hCam, UInt64 hNode, sbyte* value, [MarshalAs(UnmanagedType.U1)] bool verify);
        [DllImport(DllName)] internal static extern int Nd_CmdExecute(UInt64 hCam, UInt64 hNode, [MarshalAs(UnmanagedType.U1)] bool verify);

        // Stream
        [DllImport(DllName)] internal static extern int _Strm_Open(UInt64 hCam, out UInt64 hStrm, UInt32 apiBufferCount, UInt32 maxPacketSize, out UInt32 maxPayloadSize);
        [DllImport(DllName)] internal static extern int _Strm_Close(UInt64 hStrm);
        [DllImport(DllName)] internal static extern int _Strm_Start(UInt64 hStrm, CAM_ACQ_MODE_TYPE mode);
        [DllImport(DllName)] internal static extern int _Strm_Stop(UInt64 hStrm);
        [DllImport(DllName)] internal static extern int _Strm_Abort(UInt64 hStrm);
        [DllImport(DllName)] internal static extern int _Strm_UnlockBuffer(UInt64 hStrm, UInt32 bufferIndex);
        [DllImport(DllName)] internal static extern int _Strm_UpdatePayloadTransferSetting(UInt64 hStrm, UInt32 maxPayloadSize, UInt32 maxPacketSize);
        /// <summary>
        /// Takes no stream handle, so the count is not tied to any one stream opened with
        /// _Strm_Open.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Strm_SetApiInternalRingBufferCountEx(UInt32 count);
        /// <summary>
        /// The three callback setters take the same context and function-pointer pair as
        /// _Cam_SetCallbackRemoved, so each delegate behind func must stay reachable for as long as
        /// it is registered.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Strm_SetCallbackImageAcquired(UInt64 hStrm, UInt64 context, UInt64 func);
        [DllImport(DllName)] internal static extern int _Strm_SetCallbackImageError(UInt64 hStrm, UInt64 context, UInt64 func);
        [DllImport(DllName)] internal static extern int _Strm_SetCallbackBufferBusy(UInt64 hStrm, UInt64 context, UInt64 func);
        /// <summary>
        /// buffer is a raw pointer, so the memory behind it must stay fixed in place, pinned or
        /// unmanaged, for the length of the call.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Chunk_AttachBuffer(UInt64 hStrm, void* buffer, UInt32 payloadSize);
        [DllImport(DllName)] internal static extern int _GenApi_ChunkUpdateBuffer(UInt64 hStrm, void* buffer);
        [DllImport(DllName)] internal static extern int Strm_EnqueueRequest(UInt64 hStrm, UInt64 requestHandle);
        [DllImport(DllName)] internal static extern int Strm_ReleaseRequest(UInt64 hStrm, UInt64 requestHandle);
        [DllImport(DllName)] internal static extern int Strm_FlushWaitQueue(UInt64 hStrm);

        // Event
        [DllImport(DllName)] internal static extern int _Evt_Open(UInt64 hCam, out UInt64 hEvt, UInt32 apiBufferCount, [MarshalAs(UnmanagedType.U1)] bool expertMode, out UInt32 maxPayloadSize);
        [DllImport(DllName)] internal static extern int _Evt_Close(UInt64 hEvt);
        /// <summary>
        /// Callbacks are registered per eventId on a handle from _Evt_Open, each with its own
        /// context and function pointer. _Evt_SetNotification switches each id on or off
        /// separately.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Evt_SetCallback(UInt64 hEvt, UInt32 eventId, UInt64 context, UInt64 func);
        [DllImport(DllName)] internal static extern int _Evt_SetNotification(UInt64 hEvt, UInt32 eventId, [MarshalAs(UnmanagedType.U1)] bool enable);
        /// <summary>
        /// payload comes back as an IntPtr into memory held by the native side, and its length is
        /// not returned. _Evt_Open reports the maximum payload size through its own out parameter.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Evt_GetRequestData(UInt64 hEvt, UInt64 hRequest, out Int32 requestId, out Int32 eventId, out UInt64 timestamp, out IntPtr payload);

        // Log
        [DllImport(DllName)] internal static extern CamApiStatus Api_Log(CalreviaLogLevel level, [MarshalAs(UnmanagedType.U1)] bool flush, sbyte* text);
        /// <summary>
        /// Each _Log_ function takes a CAM_TYPE first. The file variant takes an ANSI path and an
        /// append flag, and the memory variant takes a buffer size instead.
        /// </summary>
        [DllImport(DllName)] internal static extern int _Log_InitializeFileEx(CAM_TYPE camType, sbyte* fileName, [MarshalAs(UnmanagedType.U1)] bool appendMode, UInt32 level);
        [DllImport(DllName)] internal static extern int _Log_InitializeMemEx(CAM_TYPE camType, UInt32 bufferSize, UInt32 level);
        [DllImport(DllName)] internal static extern int _Log_TerminateEx(CAM_TYPE camType);
        [DllImport(DllName)] internal static extern int _Log_WriteEx(CAM_TYPE camType, UInt32 level, sbyte* text);
        [DllImport(DllName)] internal static extern int _Log_MemFlushEx(CAM_TYPE camType);
        [DllImport(DllName)] internal static extern int _Log_OutMemToFileEx(CAM_TYPE camType, sbyte* fileName);

        // Image utility engine
        [DllImport(DllName)] internal static extern int PrepareLUT();
        /// <summary>
        /// Returns a single byte derived from the same UInt32 pixel format used by
        /// _SetCamPixelFormat. IsMonochromic and IsPixelBayer return one-byte bools for that value.
        /// </summary>
        [DllImport(DllName)] internal static extern byte BitPerPixel(UInt32 pixelFormat);
        [DllImport(DllName)] internal static extern byte DataDepth(UInt32 pixelFormat);
        [DllImport(DllName)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool IsMonochromic(UInt32 pixelFormat);
        [DllImport(DllName)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool IsPixelBayer(UInt32 pixelFormat);
        [DllImport(DllName)] internal static extern int SetBayerConvMode(UInt32 mode);
        [DllImport(DllName)] internal static extern int SaveBmpARGB(void* src, UInt32 width, UInt32 height, sbyte* path);
        [DllImport(DllName)] internal static extern int SaveBmpRGB(void* src, UInt32 width, UInt32 height, sbyte* path);
        [DllImport(DllName)] internal static extern int SaveBmpMono(void* src, UInt32 width, UInt32 height, sbyte* path);
        /// <summary>
        /// Takes the pixel format and file type as raw UInt32 values. The three SaveBmp variants
        /// take only the size and path, so the data at src must already be in the layout each of
        /// their names gives.
        /// </summary>
        [DllImport(DllName)] internal static extern int SaveImage(void* src, UInt32 pixelFormat, UInt32 width, UInt32 height, UInt32 saveFileType, sbyte* path, Int32 reserved);
        /// <summary>
        /// As in memmove above, dst comes before src. No buffer lengths are passed, so both
        /// pointers must cover width by height pixels in the given format.
        /// </summary>
        [DllImport(DllName)] internal static extern int ReverseImg(void* dst, void* src, UInt32 pixelFormat, UInt32 width, UInt32 height, [MarshalAs(UnmanagedType.U1)] bool reverseX, [MarshalAs(UnmanagedType.U1)] bool reverseY);
        [DllImport(DllName)] internal static extern int RotateImg(void* dst, void* src, UInt32 pixelFormat, UInt32 width, UInt32 height, UInt32 rotateType);
        /// <summary>
        /// Converts between any two pixel formats given as UInt32. The Conv functions below fix
        /// both formats in their names and take only the two pointers and the size.
        /// </summary>
        [DllImport(DllName)] internal static extern int ConvImage(UInt32 dstPixelFormat, UInt32 srcPixelFormat, [MarshalAs(UnmanagedType.U1)] bool bayerConversion, void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvBGR10PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvBGR10PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvBGR12PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvBGR12PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvBGR8PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvBGR8PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG10ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG10ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG12ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG12ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG8ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG8ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG8ToBGRAACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrBG8ToBGRACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB10ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB10ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB12ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB12ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB8ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB8ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB8ToBGRAACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGB8ToBGRACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR10ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR10ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR12ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR12ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR8ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR8ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR8ToBGRAACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrGR8ToBGRACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG10ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG10ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG12ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG12ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG8ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG8ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG8ToBGRAACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvByrRG8ToBGRACPI(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono10ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono10ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono12ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono12ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono16ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono16ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono8ToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvMono8ToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvRGB10PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvRGB10PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvRGB12PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvRGB12PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvRGB8PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvRGB8PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvYUV411PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvYUV411PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvYUV422PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvYUV422PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvYUV444PToBGR(void* dst, void* src, UInt32 width, UInt32 height);
        [DllImport(DllName)] internal static extern int ConvYUV444PToBGRA(void* dst, void* src, UInt32 width, UInt32 height);
    }

    // Native types: the values are those of the managed enums they are cast from.
    internal enum CAM_TYPE : int { Unknown = 0, TypeU3v = 1, TypeGev = 2, TypeAll = 65535 }
    internal enum _CAM_IF_FLG : int { DeviceControlInterface = 0, DeviceStreamingInterface = 1, DeviceEventInterface = 2 }
    internal enum CAM_ACQ_MODE_TYPE : int { Continuous = 8, MultiFrame = 9, ImageBufferRead = 10, SingleFrame = 109 }
    internal enum CAM_IMAGE_FORMAT_SELECTOR_TYPE : int { Format0 = 0, Format1 = 1, Format2 = 2 }
    internal enum CAM_TEST_PATTERN_TYPE : int { Off = 0, Black = 1, White = 2, GreyA = 3, GreyB = 4, HorizontalRamp = 5, GreyScale = 6, ColorBar = 7, VerticalRamp = 8 }
    internal enum CAM_ACQ_FRAME_RATE_CTRL_TYPE : int { NoSpecify = 0, Manual = 1 }
    internal enum CAM_IMAGE_BUFFER_MODE_TYPE : int { Off = 0, On = 1 }
    /// <summary>
    /// Only 0, 1 and 6 are named. A managed value with another number is still cast and passed as
    /// that number, since nothing checks it.
    /// </summary>
    internal enum CAM_TRIGGER_SEQUENCE_TYPE : int { Sequence0 = 0, Sequence1 = 1, Sequence6 = 6 }
    internal enum CAM_TRIGGER_SOURCE_TYPE : int { Line0 = 0, Line1 = 1, Line2 = 2, Software = 64 }
    internal enum CAM_TRIGGER_ACTIVATION_TYPE : int { FallingEdge = 0, RisingEdge = 1 }
    internal enum CAM_EXPOSURE_TIME_CONTROL_TYPE : int { NoSpecify = 0, Manual = 1, Auto = 2 }
    internal enum CAM_LINE_SELECTOR_TYPE : int { Line0 = 0, Line1 = 1, Line2 = 2 }
    internal enum CAM_LINE_MODE_TYPE : int { Input = 0, Output = 1 }
    /// <summary>
    /// The values are sparse rather than counting up from 0, so a managed value must carry the same
    /// number to map onto the right source.
    /// </summary>
    internal enum CAM_LINE_SOURCE_TYPE : int { Off = 0, VD = 17, UserOutput = 32, Timer0Active = 64, AcquisitionActive = 99, FrameTriggerWait = 106, FrameActive = 107, FrameTransferActive = 115, ExposureActive = 123 }
    internal enum CAM_BAYER_PROCESSING_MODE_TYPE : int { Raw = 0, Partial = 8, Full = 16 }
    internal enum CAM_TIMER_TRIGGER_SOURCE_TYPE : int { Off = 0, Line0Active = 32, FrameTrigger = 104, ExposureStart = 124, ExposureEnd = 125 }
    /// <summary>
    /// Off is 1, not 0, so default(CAM_GAIN_AUTO_TYPE) is 0 and names no member. The balance ratio
    /// and white balance enums below also start at 1.
    /// </summary>
    internal enum CAM_GAIN_AUTO_TYPE : int { Off = 1, Auto = 2 }
    internal enum CAM_BALANCE_RATIO_SELECTOR_TYPE : int { Red = 1, Blue = 2 }
    internal enum CAM_BALANCE_WHITE_AUTO_TYPE : int { Off = 1, Continuous = 2, Once = 3 }
    internal enum CAM_SATURATION_SELECTOR_TYPE : int { U = 0, V = 1 }
    internal enum CAM_COLOR_CORRECTION_MATRIX_TYPE : int { RG = 0, RB = 1, GR = 2, GB = 3, BR = 4, BG = 5 }
    /// <summary>
    /// Default is selector 0, and the user sets follow as 1 to 15, sixteen entries in all.
    /// </summary>
    internal enum CAM_USER_SET_SELECTOR_TYPE : int { Default = 0, UserSet1 = 1, UserSet2 = 2, UserSet3 = 3, UserSet4 = 4, UserSet5 = 5, UserSet6 = 6, UserSet7 = 7, UserSet8 = 8, UserSet9 = 9, UserSet10 = 10, UserSet11 = 11, UserSet12 = 12, UserSet13 = 13, UserSet14 = 14, UserSet15 = 15 }
    internal enum CAM_CHUNK_SELECTOR_TYPE : int { BlockID = 0, FrameBurstTriggerCount = 1, SequentialShutterNumber = 2, SequentialShutterElement = 3, UserArea = 4, ExposureTime = 5, Gain = 6, WhiteBalanceR = 7, WhiteBalanceB = 8, LineStatusAll = 9 }
    internal enum CAM_FRAME_SYNCHRONIZATION_TYPE : int { Off = 0, Bus = 1 }

    /// <summary>
    /// Image information the native stream hands to the acquired-image callback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct _CAM_IMAGE_INFO
    {
        /// <summary>
        /// With sequential layout and default packing in a 64-bit process, the offsets are:
        /// timestamp 0, pixelFormat 8, sizeX to paddingX 12 to 28, blockID 32, bufferPtr 40, size
        /// 48, then four bytes of padding, imageID 56 and status 64. That gives a 72-byte struct.
        /// Reordering a field or changing its type shifts every later offset and misreads the
        /// native data.
        /// </summary>
        internal UInt64 timestamp;
        internal UInt32 pixelFormat;
        internal Int32 sizeX;
        internal Int32 sizeY;
        internal Int32 offsetX;
        internal Int32 offsetY;
        internal Int32 paddingX;
        internal UInt64 blockID;
        internal void* bufferPtr;
        internal Int32 size;
        internal UInt64 imageID;
        internal Int32 status;
    }
}
