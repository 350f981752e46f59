using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
	/// <summary>
	/// Node Map information.
	/// </summary>
	public class GenApiNode
	{
		internal UInt64 nodeHandle;
		
		internal GenApiNode(){}

	}

	/// <summary>
	/// GenApiWrapper Finalizer Class. 
	/// </summary>
	public class GenApiWrapper : IDisposable
	{
		internal CameraDevice _parent ;

		/// <summary>
		/// [Read Only] CameraDevice instance
		/// </summary>
		public CameraDevice Parent
		{
			get { return _parent; }
		}


		internal GenApiWrapper(CameraDevice sender)
		{
			_parent = sender ;
		}


		~GenApiWrapper()
		{
			Dispose(false) ;
		}

		/// <summary>
		/// Get [Bool]Value From Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="value">Pointer of [Bool] Value.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Paramater Name Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus GetValue(String featureName, [MarshalAs(UnmanagedType.I1)] out Boolean value)
		{
			// The out value is set before any check so that every early or failing path still
			// hands the caller false.
			value = false ;

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			// Only the empty string is rejected here; a null name passes this test and goes on to
			// the marshalling step.
			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				// The native entry point takes a null-terminated ANSI name, so the HGlobal block
				// is viewed as a signed byte pointer for the call.
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				// The try/finally frees the unmanaged copy of the name even if the native call
				// throws, so no HGlobal block is leaked per call.
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetBoolValue(_parent._camHandle, pFeatureName_, out value) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					// This wraps the same address that StringToHGlobalAnsi returned, so
					// FreeHGlobal releases exactly the block allocated above.
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetValue")) ;
			}

			// Every path stores its status on the parent, so CameraDevice's last-status accessor
			// reports the outcome of the most recent call.
			_parent._lastStatus = retVal ;

			return retVal ;

		}

		/// <summary>
		/// Get [Bool]Value From Camera Node.
		/// </summary>
		/// <param name="node">Node information that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is Returned.</param>
		/// <param name="value">A Pointer of [Bool] Value.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus GetValue(GenApiNode node, [MarshalAs(UnmanagedType.I1)] out Boolean value)
		{
			value = false ;

			// A null node cannot be passed to native code, so it is rejected before any handle is
			// read.
			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					// The log still gets an ENTER/EXIT pair on this early return, keeping entries
					// balanced for anyone matching them up.
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:GetValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue, nodeHandle=0x{0}",
					node.nodeHandle.ToString("X16"))) ;
			}


			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_GetBoolValue(_parent._camHandle, node.nodeHandle, out value);

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Get [Int64]Value From Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="value">A Pointer of [Int64] Value.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Parameter Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus GetValue(String featureName, out Int64 value)
		{
			// Zero is the value the caller sees on any failure, including an empty name.
			value = 0 ;

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetIntValue(_parent._camHandle, pFeatureName_, out value) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;

		}

		/// <summary>
		/// Get [Int64]Value From Camera Node.
		/// </summary>
		/// <param name="node">An Instance that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="value">A Pointer of [Int64] Value.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus:InvalidParameter		IF node or value is NULL.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus GetValue(GenApiNode node, out Int64 value)
		{
			value = 0 ;

			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:GetValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue, nodeHandle=0x{0}",
					node.nodeHandle.ToString("X16"))) ;
			}


			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_GetIntValue(_parent._camHandle, node.nodeHandle, out value);

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;

		}
		
		/// <summary>
		/// Get [Float]Value From Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="value">A Pointer of [Float] Value.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Parameter Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus GetValue(String featureName, out Double value)
		{
			// On failure the caller gets 0.0, so a zero result alone does not show whether the
			// read worked.
			value = 0.0 ;

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetFloatValue(_parent._camHandle, pFeatureName_, out value) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}


		/// <summary>
		/// Get [Double]Value From Camera Node.
		/// </summary>
		/// <param name="node">An Instance that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="value">A Pointer of [Double] Value.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF node or value is NULL.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus GetValue(GenApiNode node, out Double value)
		{
			value = 0 ;

			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:GetValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetValue, nodeHandle=0x{0}",
					node.nodeHandle.ToString("X16"))) ;
			}


			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_GetFloatValue(_parent._camHandle, node.nodeHandle, out value);

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}


		/// <summary>
		/// Get [Bool]Value From Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <returns>
		/// IF No Error Occured,Value is returned.
		/// IF Error Occured, False is returned
		/// 
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe Boolean GetBoolValue(String featureName)
		{
			// This method returns the value instead of a status, so false means either a false
			// feature or an error; only the parent's last status tells them apart.
			Boolean value = false ;
			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetBoolean, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetBoolValue(_parent._camHandle, pFeatureName_, out value) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetBoolean")) ;
			}

			_parent._lastStatus = retVal ;

			return value ;

		}

		/// <summary>
		/// Get [Int64]Value From Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Feature
		/// </param>
		/// <returns>
		/// IF No Error Occured, Value is returned.
		/// IF Error Occured, Zero(0) is returned.
		/// 
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe Int64 GetIntValue(String featureName)
		{
			// A zero return can be a real value or an error; check the parent's last status to
			// tell which.
			Int64 value = 0 ;

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetInt, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetIntValue(_parent._camHandle, pFeatureName_, out value) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetInt")) ;
			}

			_parent._lastStatus = retVal ;

			return value ;

		}

		/// <summary>
		/// Get [Float]Value From Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node
		/// </param>
		/// <returns>
		/// IF No Error Occured, Value is Returned.
		/// IF Error Occured, 0.0 is Returned.
		/// 
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe Double GetFloatValue(String featureName)
		{
			// A 0.0 return is ambiguous in the same way; the status is kept only on the parent.
			Double value = 0.0 ;

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetFloat, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetFloatValue(_parent._camHandle, pFeatureName_, out value) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetFloat")) ;
			}

			_parent._lastStatus = retVal ;

			return value ;
		}


		/// <summary>
		/// Gets a new Node Map Information for Parameter Access.
		/// CalreviaCam API's Node Map provides faster access to Camera Parameter
		/// than the ordinary method.<br/>
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <returns>
		/// IF an error is occured, null is returned.
		/// 
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		/// <remarks>
		/// It dose not allocate but returns Node Map instance.<br/>
		/// It should not be Garbage collected.</remarks>
		public unsafe GenApiNode GetNode(String featureName)
		{
			GenApiNode node = new GenApiNode();

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetNode, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetNode(_parent._camHandle, pFeatureName_, out node.nodeHandle) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetNode")) ;
			}

			_parent._lastStatus = retVal ;
			
			return (retVal == CamApiStatus.Success) ? node : null ;
		}

		/// <summary>
		/// Set [Int64]Value to the Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Paramater Name Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetIntValue(String featureName, Int64 value)
		{
			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetIntValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_SetIntValue(_parent._camHandle, pFeatureName_, value, true) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetIntValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set [Int64]Value to the Camera Node.
		/// </summary>
		/// <param name="node">Node information that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus SetIntValue(GenApiNode node, Int64 value)
		{
			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetIntValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:SetIntValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				// The node-based setters log the value written, while the name-based setters log
				// only the feature name.
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetIntValue, nodeHandle=0x{0}, value={1}",
					node.nodeHandle.ToString("X16"), value.ToString())) ;
			}


			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_SetIntValue(_parent._camHandle, node.nodeHandle, value, true);

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetIntValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;

		}


		/// <summary>
		/// Set [Float]Value to the Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter			IF Paramater Name Length is Zero.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetFloatValue(String featureName, Double value)
		{
			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetFloatValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_SetFloatValue(_parent._camHandle, pFeatureName_, value, true) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetFloatValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set [Float]Value to the Camera Node.
		/// </summary>
		/// <param name="node">Node information that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus:InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus SetFloatValue(GenApiNode node, Double value)
		{
			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetFloatValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:SetFloatValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				// F9 logs nine decimal places so that small float changes show up in the log.
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetFloatValue, nodeHandle=0x{0}, value={1}",
					node.nodeHandle.ToString("X16"), value.ToString("F9"))) ;
			}


			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_SetFloatValue(_parent._camHandle, node.nodeHandle, value, true);

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetFloatValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set Boolean Value to the Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Paramater Name Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetBoolValue(String featureName, [MarshalAs(UnmanagedType.U1)] Boolean value)
		{
			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetBoolValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_SetBoolValue(_parent._camHandle, pFeatureName_, value, true) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetBoolValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set Boolean Value to the Camera Node.
		/// </summary>
		/// <param name="node">Node information that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus SetBoolValue(GenApiNode node, [MarshalAs(UnmanagedType.U1)] Boolean value)
		{
			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetBoolValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:SetBoolValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetBoolValue, nodeHandle=0x{0}, value={1}",
					node.nodeHandle.ToString("X16"), value.ToString())) ;
			}


			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_SetBoolValue(_parent._camHandle, node.nodeHandle, value, true);

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetBoolValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set Enumeration Value(Int64) to the Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter			IF Paramater Name Length is Zero.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetEnumIntValue(String featureName, Int64 value)
		{

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetEnumIntValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_SetEnumIntValue(_parent._camHandle, pFeatureName_, value, true) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetEnumIntValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;

		}

		/// <summary>
		/// Set Enumeration Value(Int64) to the Camera Node.
		/// </summary>
		/// <param name="node">Node information that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="value">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus:InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus SetEnumIntValue(GenApiNode node, Int64 value)
		{
			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetEnumIntValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:SetEnumIntValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetEnumIntValue, nodeHandle=0x{0}, value={1}",
					node.nodeHandle.ToString("X16"), value.ToString())) ;
			}


			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_SetEnumIntValue(_parent._camHandle, node.nodeHandle, value, true);

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetEnumIntValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;

		}

		/// <summary>
		/// Set Enumeration Value(String) to the Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node</param>
		/// <param name="name">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter			IF Paramater Name Length is Zero.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetEnumStrValue(String featureName, String name)
		{
			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetEnumStrValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				// Both strings are marshalled before the try block; if the second allocation
				// throws, the first one is not freed.
				IntPtr pValue = Marshal.StringToHGlobalAnsi(name) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				SByte* pValue_ = (SByte*)pValue;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_SetEnumStrValue(_parent._camHandle, pFeatureName_, pValue_, true) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					// Both unmanaged strings are released after the call.
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
					Marshal.FreeHGlobal(new IntPtr(pValue_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetEnumStrValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set Enumeration Value(String) to the Camera Node.
		/// </summary>
		/// <param name="node">Node information that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="name">Value To Set</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus:InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetEnumStrValue(GenApiNode node, String name)
		{
			// The node overloads that take a string do not check name for emptiness; only the node
			// is validated.
			CamApiStatus retVal = CamApiStatus.Success ;

			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetEnumStrValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:SetEnumStrValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetEnumStrValue, nodeHandle=0x{0}, name={1}",
					node.nodeHandle.ToString("X16"), name)) ;
			}

			// Get a Pointer of Ansi String
			IntPtr pValue = Marshal.StringToHGlobalAnsi(name) ;
			SByte* pValue_ = (SByte*)pValue;
			try
			{
				// Call to DLL's Native API
				retVal = (CamApiStatus)Api.Nd_SetEnumStrValue(_parent._camHandle, node.nodeHandle, pValue_, true) ;
			}
			finally
			{
				// Free the Pointer of Ansi String
				Marshal.FreeHGlobal(new IntPtr(pValue_));
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetEnumStrValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		///  Execute Command Node of Camera.
		/// </summary>
		/// <param name="featureName">Name of Camera Node.</param>
		/// <returns>
		///	CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Paramater Name Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus ExecuteCommand(String featureName)
		{
			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ExecuteCommand, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_CmdExecute(_parent._camHandle, pFeatureName_, true) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:ExecuteCommand")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Execute Command Node of Camera
		/// </summary>
		/// <param name="node">Node informaion that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus:InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public CamApiStatus ExecuteCommand(GenApiNode node)
		{
			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ExecuteCommand")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:ExecuteCommand")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ExecuteCommand, nodeHandle=0x{0}",
					node.nodeHandle.ToString("X16"))) ;
			}

			//Call To DLL's Native Function
			CamApiStatus retVal = (CamApiStatus)Api.Nd_CmdExecute(_parent._camHandle, node.nodeHandle, true);
			
			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:ExecuteCommand")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set String Value to the Camera Node.
		/// </summary>
		/// <param name="featureName">Name of Camera Node.</param>
		/// <param name="name">Value to Set.</param>
		/// <returns>
		///	CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Paramater Name Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetStrValue(String featureName, String name)
		{
			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetStrValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				IntPtr pValue = Marshal.StringToHGlobalAnsi(name) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				SByte* pValue_ = (SByte*)pValue;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_SetStrValue(_parent._camHandle, pFeatureName_, pValue_, true) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
					Marshal.FreeHGlobal(new IntPtr(pValue_));
				}
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetStrValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Set String Value to the Camera Node.
		/// </summary>
		/// <param name="node">Node information that is created by CameraDevice.GetNode().
		///					If node is NULL, CamApiStatus::InvalidParameter is returned.</param>
		/// <param name="name">Value to Set.</param>
		/// <returns>
		/// CamApiStatus::Success					IF No Error Occured.
		///	CamApiStatus::InvalidParameter			IF node is NULL.
		///	CamApiStatus::Error						IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus SetStrValue(GenApiNode node, String name)
		{
			CamApiStatus retVal = CamApiStatus.Success ;

			if (node == null)
			{
				if (Api.g_bLogInit)
				{
					Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetStrValue")) ;
					Api.WriteLog(CamApiStatus.InvalidParameter, String.Format("EXIT:SetStrValue")) ;
				}
				_parent._lastStatus = CamApiStatus.InvalidParameter ;
				return CamApiStatus.InvalidParameter;
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetStrValue, nodeHandle=0x{0}, name={1}",
					node.nodeHandle.ToString("X16"), name)) ;
			}

			// Get a Pointer of Ansi String
			IntPtr pValue = Marshal.StringToHGlobalAnsi(name) ;
			SByte* pValue_ = (SByte*)pValue;
			try
			{
				// Call to DLL's Native API
				retVal = (CamApiStatus)Api.Nd_SetStrValue(_parent._camHandle, node.nodeHandle, pValue_, true) ;
			}
			finally
			{
				// Free the Pointer of Ansi String
				Marshal.FreeHGlobal(new IntPtr(pValue_));
			}

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:SetStrValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;

		}

		/// <summary>
		/// Get [String]Value From Camera Node.
		/// </summary>
		/// <param name="featureName">nName of Camera Feature</param>
		/// <param name="value">[String] Value.</param>
		/// <returns>
		/// CamApiStatus::Success				IF No Error Occured.
		///	CamApiStatus::InvalidParameter		IF Paramater Name Length is Zero.
		///	CamApiStatus::Error					IF(other) Error Occured.
		///
		/// To see Error Code,
		///		(C#)	GetLastStatus() CameraDevice Class
		///		(C++)	GetLastStatus() CameraDevice Class
		///		(C)	Cam_GetLastStatus()	
		/// </returns>
		public unsafe CamApiStatus GetStrValue(String featureName, out String value)
		{
			// The buffer holds at most 512 characters, and the same capacity is passed to the
			// native call as its size limit.
			StringBuilder buf = new StringBuilder(512) ;

			CamApiStatus retVal = CamApiStatus.Success ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetStrValue, camHandle=0x{0}, featureName={1}",
					_parent._camHandle.ToString("X16"), featureName)) ;
			}

			if (featureName == String.Empty)
			{
				retVal = CamApiStatus.InvalidParameter ;
			}
			else
			{
				// Get a Pointer of Ansi String
				IntPtr pFeatureName = Marshal.StringToHGlobalAnsi(featureName) ;
				SByte* pFeatureName_ = (SByte*)pFeatureName;
				try
				{
					// Call to DLL's Native API
					retVal = (CamApiStatus)Api.GenApi_GetStrValue(_parent._camHandle, pFeatureName_, buf, (UIntPtr)512) ;
				}
				finally
				{
					// Free the Pointer of Ansi String
					Marshal.FreeHGlobal(new IntPtr(pFeatureName_));
				}
			}

			// The out string is always assigned, so on an empty name or a failure it gets whatever
			// the buffer holds, which starts empty.
			value = buf.ToString() ;

			if (Api.g_bLogInit)
			{
				Api.WriteLog(retVal, String.Format("EXIT:GetStrValue")) ;
			}

			_parent._lastStatus = retVal ;

			return retVal ;
		}

		/// <summary>
		/// Disposal only drops the reference to the device; this wrapper owns no native resources
		/// of its own.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			_parent = null ;
		}

		/// <summary>
		/// Releases the reference to the parent device.
		/// </summary>
		public void Dispose()
		{
			Dispose(true) ;
			// Once disposed explicitly, the finalizer has nothing left to do, so it is suppressed.
			GC.SuppressFinalize(this) ;
		}
	}
}
