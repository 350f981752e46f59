using System;
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET.Debug
{
	/// <summary>
	/// Write Log
	/// </summary>

	public class CalreviaLog
	{
		/// <summary>
		/// Starts the API trace: the ENTER/EXIT lines of the API calls go to the API log.
		/// </summary>
		internal static void OpenDebugLog()
		{
			Api.g_bLogInit = true ;
		}

		/// <summary>
		/// Ends the API trace.
		/// </summary>
		internal static void CloseDebugLog()
		{
			Api.g_bLogInit = false ;
		}

		/// <summary>
		/// Write a message to the API log.
		/// </summary>
		/// <param name="logLevel">The level of log message.</param>
		/// <param name="text">The log message.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::Error					IF(other) Error Occured.
		/// </returns>
		unsafe public static CamApiStatus Write(CalreviaLogLevel logLevel, String text)
		{
			// The text is marshalled to an unmanaged ANSI copy, which the finally block below
			// frees even if the native log call throws.
			SByte* pText = (SByte*)Marshal.StringToHGlobalAnsi(text) ;
			CamApiStatus retCode ;

			try
			{
				retCode = Api.Api_Log(logLevel, false, pText) ;
			}
			finally
			{
				Marshal.FreeHGlobal(new IntPtr(pText));
			}
			return retCode ;
		}
	}
}
