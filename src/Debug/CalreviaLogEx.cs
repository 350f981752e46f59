using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Calrevia.CalreviaCamAPI.NET.Debug
{
    /// <summary>
    ///
    /// <para>[Concrete class] Log class for any camera type</para>
    ///
    /// </summary>
    public class CalreviaLogEx : IDisposable
    {
        public CalreviaLogEx(CameraType camType)
        {
            cameraType = camType;
        }

        ~CalreviaLogEx()
        {
            Dispose(false);
        }

        /// <summary>
        ///Dispose()
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // True means an explicit Dispose call, false means the finalizer; both paths only
            // reset the camera type and never call TerminateEx, so native logging stays active
            // until TerminateEx is called.
            if (disposing)
            {
                ReleaseOnDispose();
            }
            else
            {
                ReleaseOnFinalize();
            }
        }

        /// <summary>
        /// The Dispose()
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed because the explicit path has already reset the state the
            // finalizer would reset.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///
        /// <para>Initializes the camera log file and the setting for outputting to memory.</para>
        ///
        /// </summary>
        /// <param name="bufferSize">
        /// Specify the buffer size to record log information. (Refer to [Explanatory notes])
        /// <para>Note)</para>
        /// <para>You can set up 10000bytes or above, but if it is below the value, the setting error will occur. As for API, an error is returned if below about 7000. </para>
        /// </param>
        /// <param name="level">
        /// Specify the bit pattern indicating log information category to be saved in the memory. (Refer to [Explanatory notes])
        /// </param>
        /// <returns>Operation result</returns>
        public CamApiStatus InitializeMemEx(int bufferSize, CamLogLevel level)
        {
            // The int buffer size is cast to uint, so a negative value reaches the SDK as a very
            // large size; for example -1 becomes 4294967295.
            return (CamApiStatus)Api._Log_InitializeMemEx((CAM_TYPE)cameraType, (uint)bufferSize, (uint)level);
        }

        /// <summary>
        ///
        /// <para>Initializes the file for the log file and the settings specified by the "level" parameter to the file specified by "outputfile".</para>
        ///
        /// </summary>
        /// <param name="filename">Specifies the name of the file to save logs. Path name is absolute path or relative path. (Ref. Caution) </param>
        /// <param name="bAppendMode">Specifies additional recording of information if the file which should be saved already exists. If "TRUE" is specified, additional recording of log information is done, if it is "FALSE", log information is not added but it is written newly.</param>
        /// <param name="level"> Bitmap indicating log information category to be saved in the memory. (Refer to [Explanatory notes])</param>
        /// <returns>Operation result</returns>
        public unsafe CamApiStatus InitializeFileEx(string filename, [MarshalAs(UnmanagedType.U1)] bool bAppendMode, CamLogLevel level)
        {
            CamApiStatus camApiStatus;
            // The string is copied into unmanaged memory as ANSI bytes, so characters outside the
            // system code page are not kept as given. A null filename yields a zero pointer, which
            // is passed on unchanged.
            IntPtr intPtr = Marshal.StringToHGlobalAnsi(filename);
            sbyte* ptr = (sbyte*)intPtr;
            try
            {
                camApiStatus = (CamApiStatus)Api._Log_InitializeFileEx((CAM_TYPE)cameraType, ptr, bAppendMode, (uint)level);
            }
            finally
            {
                // The buffer is freed in finally so it is released even if the native call throws;
                // the native side must not keep the pointer after the call returns.
                Marshal.FreeHGlobal(new IntPtr(ptr));
            }
            return camApiStatus;
        }

        /// <summary>
        ///
        /// <para>Terminates file log information output and memory output processing.</para>
        ///
        /// </summary>
        /// <returns>Operation result</returns>
        public CamApiStatus TerminateEx()
        {
            // Ends both file and memory output for this camera type; the object keeps its camera
            // type and can be initialized again.
            return (CamApiStatus)Api._Log_TerminateEx((CAM_TYPE)cameraType);
        }

        /// <summary>
        ///
        /// <para>Outputs arbitrary logs to the file specified with 「Log_InitializeFile」.</para>
        /// <para>When using this function, make sure to call 「Log_InitializeFile」 beforehand.</para>
        ///
        /// </summary>
        /// <param name="level">
        /// Bitmap indicating log information category. (Refer to [Explanatory notes])
        /// <para>Only specify one bit to which the log should be saved. For specifying multiple log information, execute this function multiple times.</para>
        ///
        /// </param>
        /// <param name="text">User-specified text that is to be output to the log file.</param>
        /// <returns>Operation result</returns>
        public unsafe CamApiStatus WriteEx(CamLogLevel level, string text)
        {
            CamApiStatus camApiStatus;
            IntPtr intPtr = Marshal.StringToHGlobalAnsi(text);
            sbyte* ptr = (sbyte*)intPtr;
            try
            {
                // Level should hold exactly one category bit; to write to several categories, call
                // this once per bit.
                camApiStatus = (CamApiStatus)Api._Log_WriteEx((CAM_TYPE)cameraType, (uint)level, ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(new IntPtr(ptr));
            }
            return camApiStatus;
        }

        /// <summary>
        ///
        /// <para>Outputs all log information accumulated in the memory to the specified file and clear the log accumulated in the memory. </para>
        /// <para>When this function is called, all information saved in the memory is output to the file set using 「Log_InitializeFile」 or 「Log_OutputMemToFile」, and the information saved in the memory is cleared.</para>
        ///
        /// </summary>
        /// <returns>Operation result</returns>
        public CamApiStatus MemFlushEx()
        {
            // Writes everything held in memory to the file set by InitializeFileEx or
            // MemOutFileEx, then clears the memory.
            return (CamApiStatus)Api._Log_MemFlushEx((CAM_TYPE)cameraType);
        }

        /// <summary>
        ///
        /// <para>Sets the switching destination after the maximum value is exceeded if there are any changes to the file name and the information amount accumulated in the memory.
        /// </para>
        /// <para>When this function is called, all information accumulated in the memory is written to the file as in 「Log_MemFlush」 function processing. When this function is successfully complete, after that, accumulated information in the memory is output directly to the file set as the second parameter.   </para>
        /// <para>See Notes)</para>
        ///
        /// </summary>
        /// <param name="filename">
        /// User-define the file in which logs are to be saved.
        /// Specify null(or nullptr) if the switching destination is avoided when the maximum memory value is passed.
        /// </param>
        /// <returns>Operation result</returns>
        public unsafe CamApiStatus MemOutFileEx(string filename)
        {
            CamApiStatus camApiStatus;
            // A null filename becomes a zero pointer, which the SDK takes as the request to stop
            // switching to a file once memory is full; freeing a zero pointer afterwards does
            // nothing.
            IntPtr intPtr = Marshal.StringToHGlobalAnsi(filename);
            sbyte* ptr = (sbyte*)intPtr;
            try
            {
                camApiStatus = (CamApiStatus)Api._Log_OutMemToFileEx((CAM_TYPE)cameraType, ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(new IntPtr(ptr));
            }
            return camApiStatus;
        }

        private void ReleaseOnDispose()
        {
            // After disposal every call passes CameraType.Unknown to the SDK instead of the type
            // given to the constructor.
            cameraType = CameraType.Unknown;
        }

        private void ReleaseOnFinalize()
        {
            cameraType = CameraType.Unknown;
        }

        /// <summary>
        /// Cast to CAM_TYPE on every call, so the numeric values of the two enums must line up.
        /// </summary>
        private CameraType cameraType;
    }
}
