/*
 * Wraps one native acquisition stream of a camera device behind managed methods. Most operations
 * log ENTER/EXIT lines when the API log is on, call the matching native stream function with the
 * stored stream handle, cast the numeric result to CamApiStatus and store it as the parent
 * device's last status. Start, Stop and Abort only reach native code when a parent exists with an
 * access mode other than None, and they keep the parent's started-stream flag in step with the
 * native result. The internal Set/Clear callback methods add or remove the three native callbacks,
 * each guarded by its own AutoResetEvent. Disposal goes through ReleaseStream, and explicit
 * disposal raises the disposing flag first.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Threading;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// カメラ転送ストリーム操作クラス
    /// </summary>
    public partial class CameraStream : IDisposable
    {
        #region 定義

        /// <summary>
        /// 画像受信イベント
        /// </summary>
        public event ImageAcquiredEventHandler ImageAcquired;
        /// <summary>
        /// 転送エラー受信イベント
        /// </summary>
        public event ImageErrorReceivedEventHandler ImageErrorReceived;
        /// <summary>
        /// ビジー受信イベント
        /// </summary>
        public event BufferBusyReceivedEventHandler BufferBusyReceived;

        #endregion
        /// <summary>
        /// Explicit-teardown path: the disposing flag is raised first, so it is already true while
        /// ReleaseStream runs.
        /// </summary>
        private void DestroyStream()
        {
            _disposing = true;
            ReleaseStream();
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        /// <param name="disposing">明示的な解放の場合true</param>
        protected virtual void Dispose(bool disposing)
        {
            // True comes from the public Dispose and goes through DestroyStream; false goes
            // straight to ReleaseStream and leaves the disposing flag as it was.
            if (disposing)
            {
                DestroyStream();
            }
            else
            {
                ReleaseStream();
            }
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Resources were released above, so the runtime is told not to run a finalizer for
            // this object as well.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ストリームオープン
        /// </summary>
        /// <param name="apiBufferCount">ヒープ管理バッファ数</param>
        /// <param name="maxPayloadSize">転送可能な最大ペイロードサイズ</param>
        /// <returns>エラー情報</returns>
        public CamApiStatus Open(int apiBufferCount, out int maxPayloadSize)
        {
            // Forwards with no completion event and zero as the third argument, so the caller
            // chooses only the buffer count.
            return Open(null, apiBufferCount, 0, out maxPayloadSize);
        }

        /// <summary>
        /// ストリームオープン
        /// </summary>
        /// <param name="maxPayloadSize">転送可能な最大ペイロードサイズ</param>
        /// <returns>エラー情報</returns>
        public CamApiStatus Open(out int maxPayloadSize)
        {
            // Same as the overload above with a fixed count of 8 heap-managed buffers.
            return Open(null, 8, 0, out maxPayloadSize);
        }

        /// <summary>
        /// 画像取込動作開始
        /// </summary>
        /// <param name="mode">画像取込動作モード</param>
        /// <returns>エラー情報</returns>
        public CamApiStatus Start(CameraAcquisitionMode mode)
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                // X16 pads the handle to 16 hex digits, e.g. handle 416 is logged as
                // 0x00000000000001A0.
                Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.Start, streamHandle=0x" + _streamHandle.ToString("X16") + ", mode=" + mode.ToString());
            }

            CameraDevice cam = _parent;
            // Without a parent, or with a parent whose access mode is None, no native call is made
            // and the result is Unsuccessful.
            if ((cam != null) && (cam._accessMode != CameraAccessMode.None))
            {

                // The field is read once into a local so the null check and Reset act on the same
                // object; resetting clears a signal left from an earlier run, so a waiter sees
                // only completions raised after this start.
                AutoResetEvent compEvent = this._compEvent;
                if (compEvent != null)
                {
                    compEvent.Reset();
                }

                // The started flag is raised before the native start and lowered again if the
                // start fails, so after this block it matches the native result.
                _parent._isStartedStrm = true;

                // The managed mode maps to the native acquisition mode by numeric value.
                status = (CamApiStatus)Api._Strm_Start(_streamHandle, (CAM_ACQ_MODE_TYPE)mode);

                if (status != CamApiStatus.Success)
                {
                    _parent._isStartedStrm = false;
                }
            }
            else
            {
                status = CamApiStatus.Unsuccessful;
            }

            if (Api.g_bLogInit)
            {
                Api.WriteLog( status, "EXIT:CameraStream.Start");
            }

            // Cleared on every path, whether the start succeeded, failed or never reached the
            // native call.
            _strmStopping = false;
            // Every public operation records its result in the parent's last status, when there is a
            // parent, so that value always reflects the most recent call on any stream of that device.
            if (cam != null) { cam._lastStatus = status; }
            return status;
        }

        /// <summary>
        /// 画像取込動作開始
        /// </summary>
        /// <returns>エラー情報</returns>
        public CamApiStatus Start()
        {
            // Continuous is the default mode.
            return Start(CameraAcquisitionMode.Continuous);
        }

        /// <summary>
        /// 画像取込動作停止
        /// </summary>
        /// <returns>エラー情報</returns>
        public CamApiStatus Stop()
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.Stop, streamHandle=0x" + _streamHandle.ToString("X16"));
            }

            CameraDevice cam = _parent;
            if ((cam != null) && (cam._accessMode != CameraAccessMode.None))
            {
                // Success lowers the started flag; on failure the flag stays set unless the device
                // is marked removed.
                status = (CamApiStatus)Api._Strm_Stop(_streamHandle);
                if (status == CamApiStatus.Success)
                {
                    _parent._isStartedStrm = false;
                }
                else
                {
                    cam = _parent;
                    // On a removed device a failed stop is reported as Success and the stream is
                    // marked stopped, e.g. a native error after the device is gone still leaves
                    // _isStartedStrm false and returns Success.
                    if (cam._isRemoved)
                    {
                        status = CamApiStatus.Success;
                        cam._isStartedStrm = false;
                    }
                }
            }
            else
            {
                status = CamApiStatus.Unsuccessful;
            }

            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:CameraStream.Stop");
            }

            if (cam != null) { cam._lastStatus = status; }
            return status;
        }

        /// <summary>
        /// 画像取込動作中断
        /// </summary>
        /// <returns>エラー情報</returns>
        public CamApiStatus Abort()
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.Abort, streamHandle=0x" + _streamHandle.ToString("X16"));
            }

            CameraDevice cam = _parent;
            if ((cam != null) && (cam._accessMode != CameraAccessMode.None))
            {
                // Same handling as Stop, through the native abort call, including the
                // removed-device case below.
                status = (CamApiStatus)Api._Strm_Abort(_streamHandle);
                if (status == CamApiStatus.Success)
                {
                    _parent._isStartedStrm = false;
                }
                else
                {
                    cam = _parent;
                    if (cam._isRemoved)
                    {
                        status = CamApiStatus.Success;
                        cam._isStartedStrm = false;
                    }
                }
            }
            else
            {
                status = CamApiStatus.Unsuccessful;
            }

            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:CameraStream.Abort");
            }

            if (cam != null) { cam._lastStatus = status; }
            return status;
        }

        /// <summary>
        /// バッファのロック解除
        /// </summary>
        /// <param name="bufferIndex">バッファインデックス</param>
        /// <returns>エラー情報</returns>
        public CamApiStatus UnlockBuffer(int bufferIndex)
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.UnlockBuffer, streamHandle=0x" + _streamHandle.ToString("X16"));
            }

            // The index is reinterpreted as unsigned, so -1 reaches the native call as 4294967295.
            status = (CamApiStatus)Api._Strm_UnlockBuffer(_streamHandle, (uint)bufferIndex);

            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:CameraStream.UnlockBuffer");
            }

            // A parent is needed here, as the status is written to it directly.
            _parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// チャンクデータ用バッファ登録（1画像取込後登録解除必要）
        /// </summary>
        /// <param name="buffer">チャンクデータ用バッファ領域</param>
        /// <param name="payloadSize">チャンクデータ用バッファ領域のサイズ</param>
        /// <returns>エラー情報</returns>
        public unsafe CamApiStatus ChunkAttachBuffer(IntPtr buffer, uint payloadSize)
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.ChunkAttachBuffer, streamHandle=0x" + _streamHandle.ToString("X16"));
            }

            // The IntPtr is handed to native code as a raw pointer; per the summary the buffer
            // covers one image and must then be detached by the caller.
            status = (CamApiStatus)Api._Chunk_AttachBuffer(_streamHandle, buffer.ToPointer(), payloadSize);

            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:CameraStream.ChunkAttachBuffer");
            }

            _parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// GenICamノード用バッファ再登録
        /// </summary>
        /// <param name="buffer">チャンクデータ用バッファ領域</param>
        /// <returns>エラー情報</returns>
        public unsafe CamApiStatus ChunkUpdateBuffer(IntPtr buffer)
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.ChunkUpdateBuffer, streamHandle=0x" + _streamHandle.ToString("X16"));
            }

            // Only the pointer is passed, with no size.
            status = (CamApiStatus)Api._GenApi_ChunkUpdateBuffer(_streamHandle, buffer.ToPointer());

            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:CameraStream.ChunkUpdateBuffer");
            }

            _parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// ペイロードサイズ、パケットサイズの再設定
        /// </summary>
        /// <param name="maxPayloadSize">最大ペイロードサイズ</param>
        /// <param name="maxPacketSize">最大パケットサイズ</param>
        /// <returns>エラー情報</returns>
        public CamApiStatus UpdatePayloadTransferSetting(int maxPayloadSize, int maxPacketSize)
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:CameraStream.UpdatePayloadTransferSetting, streamHandle=0x" + _streamHandle.ToString("X16") + ", maxPayloadSize=" + maxPayloadSize.ToString() + ", maxPacketSize=" + maxPacketSize.ToString());
            }

            // Both sizes are cast to uint, so negative inputs wrap, e.g. -1 becomes 4294967295.
            status = (CamApiStatus)Api._Strm_UpdatePayloadTransferSetting(_streamHandle, (uint)maxPayloadSize, (uint)maxPacketSize);

            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:CameraStream.UpdatePayloadTransferSetting");
            }

            _parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// ペイロードサイズ、パケットサイズの再設定
        /// </summary>
        /// <returns>エラー情報</returns>
        public CamApiStatus UpdatePayloadTransferSetting()
        {
            // Passes zero for both the payload size and the packet size.
            return UpdatePayloadTransferSetting(0, 0);
        }

        #region コールバック対応

        /// <summary>
        /// コールバック関数（バッファビジー）の委譲
        /// </summary>
        /// <param name="hCam">カメラのハンドル値</param>
        /// <param name="hStrm">ストリームのハンドル値</param>
        /// <param name="bufferIndex">バッファインデックス</param>
        /// <param name="pContext">コンテキスト</param>
        internal unsafe delegate void CallbackBufferBusyEventHandler
        (UInt64 hCam, UInt64 hStrm, UInt32 bufferIndex, void* pContext);

        /// <summary>
        /// コールバック関数（画像受信完了）の委譲
        /// </summary>
        /// <param name="hCam">カメラのハンドル値</param>
        /// <param name="hStrm">ストリームのハンドル値</param>
        /// <param name="pImageInfo">取込画像情報</param>
        /// <param name="bufferIndex">バッファインデックス</param>
        /// <param name="pContext">コンテキスト</param>
        internal unsafe delegate void CallbackImageAcquiredEventHandler
        (UInt64 hCam, UInt64 hStrm, _CAM_IMAGE_INFO* pImageInfo, UInt32 bufferIndex, void* pContext);

        /// <summary>
        /// コールバック関数（ペイロード受信エラー）の委譲
        /// </summary>
        /// <param name="hCam">カメラのハンドル値</param>
        /// <param name="hStrm">ストリームのハンドル値</param>
        /// <param name="errorStatus">エラーステータス</param>
        /// <param name="bufferIndex">バッファインデックス</param>
        /// <param name="pContext">コンテキスト</param>
        internal unsafe delegate void CallbackImageErrorEventHandler
        (UInt64 hCam, UInt64 hStrm, UInt32 errorStatus, UInt32 bufferIndex, void* pContext);

        #region 各種イベント
        /// <summary>
        /// 画像受信完了コールバック登録メソッド
        /// </summary>
        /// <returns>エラー情報</returns>
        internal unsafe CamApiStatus SetCallbackImageAcquired()
        {
            CamApiStatus status = CamApiStatus.Success;

            // The event acts as a lock: WaitOne takes the signal, and if none arrives within 100
            // ms the result is Busy with no native call; two threads registering at once means the
            // second waits up to 100 ms.
            bool waitResult = _acquiredAutoResetEvent.WaitOne(100);
            if (!waitResult)
            {
                status = CamApiStatus.Busy;
            }
            else
            {
                try
                {
                    // Registers the acquired-image callback with a context of 0.
                    status = (CamApiStatus)Api._Strm_SetCallbackImageAcquired(_streamHandle, 0, _funcAcquiredImage);
                }
                finally
                {
                    // The signal is returned in finally, so even if the native call throws a later
                    // caller is not locked out.
                    _acquiredAutoResetEvent.Set();
                }
            }

            _parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// 画像受信完了コールバック解除メソッド
        /// </summary>
        /// <returns>エラー情報</returns>
        internal unsafe CamApiStatus ClearCallbackImageAcquired()
        {
            CamApiStatus status = CamApiStatus.Success;

            // A zero handle means no stream, so there is nothing to clear and Success is returned
            // without taking the lock.
            if (_streamHandle == 0)
            {
                status = CamApiStatus.Success;
            }
            else
            {
                bool waitResult = _acquiredAutoResetEvent.WaitOne(100);
                if (!waitResult)
                {
                    status = CamApiStatus.Busy;
                }
                else
                {
                    try
                    {
                        // Passing 0 as the function pointer removes the registration.
                        status = (CamApiStatus)Api._Strm_SetCallbackImageAcquired(this._streamHandle, 0, 0);
                    }
                    finally
                    {
                        _acquiredAutoResetEvent.Set();
                    }
                }
            }

            _parent._lastStatus = status;
            return status;
        }

        /// <summary>
        /// 転送エラーコールバック登録メソッド
        /// </summary>
        /// <returns>エラー情報</returns>
        internal unsafe CamApiStatus SetCallbackErrorImage()
        {
            CamApiStatus status = CamApiStatus.Success;

            // Same 100 ms lock pattern as the acquired-image callback, but on its own event.
            bool waitResult = _errorAutoResetEvent.WaitOne(100);
            if (waitResult != true)
            {
                status = CamApiStatus.Busy;
            }
            else
            {
                try
                {
                    status = (CamApiStatus)Api._Strm_SetCallbackImageError(_streamHandle, 0, _funcErrorImage);
                }
                finally
                {
                    _errorAutoResetEvent.Set();
                }
            }

            _parent._lastStatus = status;
            return (status);
        }

        /// <summary>
        /// 転送エラーコールバック解除メソッド
        /// </summary>
        /// <returns>エラー情報</returns>
        internal unsafe CamApiStatus ClearCallbackErrorImage()
        {
            CamApiStatus status = CamApiStatus.Success;

            // Same zero-handle shortcut as ClearCallbackImageAcquired.
            if (this._streamHandle == 0)
            {
                status = CamApiStatus.Success;
            }
            else
            {
                bool waitResult = _errorAutoResetEvent.WaitOne(100);
                if (!waitResult)
                {
                    status = CamApiStatus.Busy;
                }
                else
                {
                    try
                    {
                        status = (CamApiStatus)Api._Strm_SetCallbackImageError(_streamHandle, 0, 0);
                    }
                    finally
                    {
                        _errorAutoResetEvent.Set();
                    }
                }
            }

            _parent._lastStatus = status;
            return (status);
        }

        /// <summary>
        /// バッファビジーコールバック登録メソッド
        /// </summary>
        /// <returns>エラー情報</returns>
        internal unsafe CamApiStatus SetCallbackBusyBuffer()
        {
            CamApiStatus status = CamApiStatus.Success;

            // The busy-buffer callback uses the third event, so the three callback kinds can be
            // changed without waiting on each other.
            bool waitResult = _busyAutoResetEvent.WaitOne(100);
            if (!waitResult)
            {
                status = CamApiStatus.Busy;
            }
            else
            {
                try
                {
                    status = (CamApiStatus)Api._Strm_SetCallbackBufferBusy(_streamHandle, 0, _funcBusyBuffer);
                }
                finally
                {
                    _busyAutoResetEvent.Set();
                }
            }

            _parent._lastStatus = status;
            return (status);
        }

        /// <summary>
        /// バッファビジーコールバック解除メソッド
        /// </summary>
        /// <returns>エラー情報</returns>
        internal unsafe CamApiStatus ClearCallbackBusyBuffer()
        {
            CamApiStatus status = CamApiStatus.Success;

            // A zero handle again returns Success with no native call.
            if (this._streamHandle == 0)
            {
                status = CamApiStatus.Success;
            }
            else
            {
                bool waitResult = _busyAutoResetEvent.WaitOne(100);
                if (!waitResult)
                {
                    status = CamApiStatus.Busy;
                }
                else
                {
                    try
                    {
                        status = (CamApiStatus)Api._Strm_SetCallbackBufferBusy(_streamHandle, 0, 0);
                    }
                    finally
                    {
                        _busyAutoResetEvent.Set();
                    }
                }
            }

            _parent._lastStatus = status;
            return status;
        }

        #endregion

        #endregion

        #region 内部ハンドリング

        /// <summary>
        /// One lock event per callback kind, used by the matching Set and Clear methods.
        /// </summary>
        internal AutoResetEvent _acquiredAutoResetEvent;
        internal AutoResetEvent _errorAutoResetEvent;
        internal AutoResetEvent _busyAutoResetEvent;

        /// <summary>
        /// Each callback kind has a trio: a delegate of the signature declared above, a GCHandle
        /// and a raw pointer.
        /// </summary>
        internal CallbackImageAcquiredEventHandler _fpAcquiredImage;
        internal GCHandle _gchAcquiredImage;
        internal IntPtr _ipAcquiredImage;

        internal CallbackImageErrorEventHandler _fpErrorImage;
        internal GCHandle _gchErrorImage;
        internal IntPtr _ipErrorImage;

        internal CallbackBufferBusyEventHandler _fpBusyBuffer;
        internal GCHandle _gchBusyBuffer;
        internal IntPtr _ipBusyBuffer;

        /// <summary>
        /// 親インスタンス
        /// </summary>
        public CameraDevice Parent
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Raised by DestroyStream before release.
        /// </summary>
        private bool _disposing;
        internal CameraDevice _parent;
        /// <summary>
        /// Cleared by Start.
        /// </summary>
        private bool _strmStopping;

        /// <summary>
        /// Native stream handle; zero means no stream, which the Clear callback methods treat as
        /// nothing to remove.
        /// </summary>
        internal UInt64 _streamHandle;
        /// <summary>
        /// Optional completion event; Start resets it when set and skips it when null.
        /// </summary>
        internal AutoResetEvent _compEvent = null;
        /// <summary>
        /// Set by the low-level Open to whether that open succeeded.
        /// </summary>
        internal bool _openedLowLevel;

        /// <summary>
        /// ストリームの低レベル機能
        /// </summary>
        public CameraStreamLowLevelAPI lowLevelApi;

        #endregion
    }

    /// <summary>
    /// カメラストリーム補足クラス
    /// </summary>
    public class CameraStreamEx
    {
        /// <summary>
        /// ストリームリングバッファ数設定
        /// </summary>
        /// <param name="count">ストリームリングバッファ数（有効範囲：4～512）</param>
        /// <returns>エラー情報</returns>
        public static CamApiStatus SetApiInternalStrmRingBufferCount(uint count)
        {
            CamApiStatus status;

            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:SetApiInternalStrmRingBufferCount, count=" + count.ToString());
            }

            // The count goes to the native call with no check here; this static helper belongs to
            // no stream, so no device last status is written.
            status = (CamApiStatus)Api._Strm_SetApiInternalRingBufferCountEx(count);

            if (Api.g_bLogInit)
            {
                Api.WriteLog(status, "EXIT:SetApiInternalStrmRingBufferCount");
            }

            return status;
        }
    }
}
