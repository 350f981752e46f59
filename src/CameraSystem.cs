using System;
using System.Collections;
using System.Text;
using Calrevia.CalreviaCamAPI.NET.Debug;

namespace Calrevia.CalreviaCamAPI.NET
{
	/// <summary>
	/// Camera system object that searches for the connected cameras and creates their device objects.
	/// </summary>
	public partial class CameraSystem : IDisposable
	{
		CamApiStatus			_lastStatus;				// 最後に呼ばれたAPIメソッドのステータス
		Int32					_cameraCount = 0;			// 接続されているカメラの数
		bool					_disposed = false;			// 解放済みならtrue

        /// <summary>
        /// Holds the devices opened through this system. ArrayList compares with reference equality
        /// here, so each device object is stored at most once.
        /// </summary>
        internal readonly ArrayList	_createCamList = new ArrayList();    //アプリケーション側で生成されたカメラ

		//-----------------------------------------------------------------
		//
		//	CameraSystem（カメラシステムクラスのコンストラクタ）
		//
		// <summary>
		//	CameraSystemクラスのコンストラクタです。
		// </summary>
		//
		// <returns>
		//	API method execution was successful	：Success
		//	Failed                             	：ErorName
		//-----------------------------------------------------------------
		/// <summary>
		/// Constructor of CameraSystem class.
		/// </summary>
        public CameraSystem()
        {
			// The list is already empty on construction; clearing it again has no effect.
			_createCamList.Clear();

			// Instances are counted process-wide; the native system and the debug log are shared
			// and torn down only when the count returns to zero. The increment is not atomic.
			Api.g_CameraSystemCount = Api.g_CameraSystemCount + 1;
			CalreviaLog.OpenDebugLog();
		}

        //クリーンアップ
		private void ReleaseOnFinalize()
        {
			// Each instance must decrement only once, or the count reaches zero while other
			// instances still use the shared system.
			Api.g_CameraSystemCount = Api.g_CameraSystemCount -1;
			if (Api.g_CameraSystemCount == 0)
			{ 
				// Terminate runs before the log closes, so its own logging still has somewhere to
				// go.
				Terminate();
				CalreviaLog.CloseDebugLog();
			}
        }
        private void ReleaseOnDispose()
        {
            Api.g_CameraSystemCount = Api.g_CameraSystemCount -1;
            if (Api.g_CameraSystemCount == 0)
            { 
                Terminate();
                CalreviaLog.CloseDebugLog();
            }
		}

		/// <summary>
		/// Adds a device only if the same object is not already listed, so reopening a device does
		/// not create duplicate entries.
		/// </summary>
		internal void AnnounceOpenCamera(CameraDevice device)
		{
			int	i;
			bool isExist = false;
			// Check for existing entries
			for( i = 0; i < _createCamList.Count; i++ )
			{
				if (_createCamList[i] == device) {isExist = true;}
			}

			/* When not registered */
			if( isExist == false ) { _createCamList.Add( device ); }
		}
		/// <summary>
		/// Removes only the first match and stops; a device that is not listed is silently ignored.
		/// </summary>
		internal void AnnounceCloseCamera(CameraDevice device)
		{
			// Check for existing entries
			for( int i = 0; i < _createCamList.Count; i++ )
			{
				if (_createCamList[i] == device)
				{
					this._createCamList.RemoveAt(i);
					break;
				}
			}
		}

		//-----------------------------------------------------------------
		//
		//	Initialize（初期化）
		//
		// <summary>
		//	Initialize CameraSystem object using the specified camera type. (Recommend using this method.)
		// </summary>
		//
		// <param name="cameraType">
		//	Camera type　You can choose from "CameraType" enumeration below.
		//	CameraType.TypeAll  : No type specified
		//	CameraType.TypeU3v  : Specify cameras which compliant with the U3V standard
		//  CameraType.TypeGev  : Camera of the Gigabit Ethernet Vision type
		//	You can also use the "OR" operator to build your own specification.
		//	Exp. To search the U3V and GEV camera, set the "CameraType.TypeU3v | CameraType.TypeGev".
		// </param>
		//
		// <returns>
		//	API method execution was successful	：CamApiStatus.Success(=0)
		//	Failed                             	：Error code
		//-----------------------------------------------------------------
		/// <summary>
		/// Initialize CameraSystem object using the specified camera type. (Recommend using this method)
		/// </summary>
		/// <param name="cameraType">
		/// Camera type You can select from the "CameraType" enumeration below.
		/// 'CameraType.TypeAll'	: No type specified
		/// 'CameraType.TypeU3v'	: Camera of the U3V type
		/// 'CameraType.TypeGev'	: Camera of the GEV type
		/// Alternatively, You can make the setting by OR combination.
		/// e.g., 'CameraType.TypeU3v | CameraType.TypeGev' → It is possible to search only for U3V and GEV.
		/// </param>
		/// <returns>
		/// API method execution was successful : 'CamApiStatus.Success' (= 0)
		/// Failed : error code
		/// </returns>
        public CamApiStatus Initialize(CameraType cameraType)
		{
            // Unlike the device wrappers, this log call is not guarded by g_bLogInit.
            Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraSystem.Initialize, cameraType={0}", cameraType));

            CamApiStatus res;

			// The native DLL is loaded on demand, and zero means it loaded. If loading fails, no
			// native call is attempted.
			if (Api.CalreviaCamApiDLL_Load() == 0)
			{
				// The enum value is passed unchanged, so an ORed mask such as TypeU3v | TypeGev (3) reaches the
				// native side as it stands.
				res = (CamApiStatus)Api._Sys_Initialize((CAM_TYPE)cameraType);
			}
			else
			{
				res = CamApiStatus.DLL_LoadError;
			}

			Api.WriteLog(res, "EXIT:CameraSystem.Initialize");

			_lastStatus = res;
			return res;
		}

		//-----------------------------------------------------------------
		//
		//	Initialize（初期化）
		//
		// <summary>
		//　Initialize CameraSystem object. (<font color="Red">This type of function will be discontinued. Please use the other overloaded function instead.</font>)
		// </summary>
		//
		// <returns>
		//	API method execution was successful	：CamApiStatus.Success(=0)
		//	Failed                             	：ErrorCode
		//-----------------------------------------------------------------
		/// <summary>
		/// Initialize CameraSystem object.(<font color="Red">This type of function will be discontinued. Please use the other overloaded function instead.</font>)
        /// Exp. Search for all camera.
		/// </summary> 
		/// <returns>
		/// API method execution was successful : 'CamApiStatus.Success' (= 0)
		/// Failed : error code
		/// </returns>
        public CamApiStatus Initialize()
		{
			// TypeAll (65535) means every camera type is searched.
			return Initialize(CameraType.TypeAll);
		}

		//-----------------------------------------------------------------
        //
        //	CreateDeviceObjectFromInfo（指定情報からのカメラの指定）
        //
        // <summary>
        // Select the target camera(s) to control from searched camera list with the specified information of the target.
		// </summary>
		//
		// <param name="serialNo">
		// Serial No. of the camera (To disable, set null)
		// </param>
        // <param name="modelName">
		// Model name of the camera (To disable, set null)
		// </param>
        // <param name="userDefinedName">
		// User defined name of the camera (To disable, set null)
		// </param>
		//           
		// <param name="camera">Object for operating camera acquired</param>
        //
        // <returns>
		//	API method execution was successful	：CamApiStatus.Success(=0)
		//	Failed                             	：Error code
        //-----------------------------------------------------------------
		/// <summary>
		/// Select the target camera(s) to control from searched camera list with the specified information of the target.
		/// </summary>
		/// <param name="serialNo">
		/// Serial No. of the camera (To disable, set null)
		/// </param>
        /// <param name="modelName">
		/// Model name of the camera (To disable, set null)
		/// </param>
        /// <param name="userDefinedName">
		/// User defined name of the camera (To disable, set null)
		/// </param>
		/// <param name="camera">Object for operating camera acquired</param>
		/// <returns>
        /// API method execution was successful : 'CamApiStatus.Success'(=0)
		/// Failed : error code
		/// </returns>
		public CamApiStatus CreateDeviceObjectFromInfo(String serialNo, String modelName, String userDefinedName, ref CameraDevice camera)
		{
            Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraSystem.CreateDeviceObjectFromInfo, serialNo={0}, modelName={1}, userDefinedName={2})", serialNo, modelName, userDefinedName));

			// At least one filter must be given; otherwise any camera would match.
			if((null==serialNo) && (null==modelName) && (null==userDefinedName))
			{
                Api.WriteLog(CamApiStatus.InvalidParameter, string.Format("EXIT:CameraSystem.CreateDeviceObjectFromInfo"));
                return CamApiStatus.InvalidParameter;	// 条件指定無し
			}

            int	i;
			int			camCount;
            CameraInfo  camInfo = null;					// カメラ情報をもらう構造体

			// Any failure to count the cameras is reported as Unsuccessful; the actual status is
			// discarded.
			if(CamApiStatus.Success != GetNumOfCameras(out camCount))
            {
                Api.WriteLog(CamApiStatus.Unsuccessful, string.Format("EXIT:CameraSystem.CreateDeviceObjectFromInfo"));
                return CamApiStatus.Unsuccessful;
            }

			// We will search from all the cameras.
			for(i=0; i<camCount; ++i)
			{
				// The previous camera's information is released before the next query, so at most
				// one is held at a time.
				if(null != camInfo)
				{
					IDisposable d	= camInfo as IDisposable;
					if(null != d)
					{
						d.Dispose();
					}
					camInfo	= null;
				}

				// Cameras whose information cannot be read are skipped, not treated as an error.
				if(CamApiStatus.Success == GetCameraInformation(i, ref camInfo))
				{
					if(null != serialNo)
					{
						String serial	= camInfo.serialNumber;
						// String.Compare is case-sensitive and culture-aware, so "abc" does not
						// match "ABC". A null value on the camera never equals a non-null filter.
						if(   0 != String.Compare(serialNo, serial)) {continue;}
					}
					if(null != modelName)
					{
						String model	= camInfo.modelName;
						if( 0 != String.Compare(modelName, model)) {continue;}
					}
					if(null != userDefinedName)
					{
						String userName	= camInfo.userDefinedName;
						if( 0 != String.Compare(userDefinedName, userName)) {continue;}
					}

					// Target camera is found!
					Api.WriteLog(CamApiStatus.Success, string.Format("EXIT:CameraSystem.CreateDeviceObjectFromInfo, camIndex={0}", i.ToString()));
					// The first camera in index order that passes every given filter wins; later
					// cameras that would also match are never examined.
					return CreateDeviceObject(i, ref camera);
				}
			}
			// Running through to all of the cameras, target is not found. 
            Api.WriteLog(CamApiStatus.InvalidParameter, string.Format("EXIT:CameraSystem.CreateDeviceObjectFromInfo(NotFound)"));
            // A failed search returns InvalidParameter rather than NotFound.
            return CamApiStatus.InvalidParameter;
        }


		/// <summary>
		/// Gets the number of cameras found by Initialize.
		/// </summary>
		/// <param name="count">[OUT]Number of cameras</param>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus GetNumOfCameras(out int count)
		{
			Api.WriteLog(CamApiStatus.Success, "ENTER:CameraSystem.GetNumOfCameras");
			UInt32 num;
			CamApiStatus res = (CamApiStatus)Api._Sys_GetNumOfCameras(out num);
			count = (res == CamApiStatus.Success) ? (int)num : 0;
			_cameraCount = count;
			Api.WriteLog(res, string.Format("EXIT:CameraSystem.GetNumOfCameras, count={0}", count));
			_lastStatus = res;
			return res;
		}

		/// <summary>
		/// Gets the information of the camera at the index; a null camInfo gets a new object.
		/// </summary>
		/// <param name="camIndex">Index of the camera</param>
		/// <param name="camInfo">[IN/OUT]Camera information</param>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus GetCameraInformation(int camIndex, ref CameraInfo camInfo)
		{
			Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraSystem.GetCameraInformation, camIndex={0}", camIndex));
			CAM_TYPE camType;
			StringBuilder manufacturer = new StringBuilder(256), modelName = new StringBuilder(256);
			StringBuilder serialNumber = new StringBuilder(256), userDefinedName = new StringBuilder(256);
			CamApiStatus res = (CamApiStatus)Api._Sys_GetCameraInfo((uint)camIndex, out camType, manufacturer, modelName, serialNumber, userDefinedName, (UIntPtr)256);
			if (res == CamApiStatus.Success)
			{
				if (camInfo == null) { camInfo = new CameraInfo(); }
				camInfo.camType			= (CameraType)camType;
				camInfo.manufacturer	= manufacturer.ToString();
				camInfo.modelName		= modelName.ToString();
				camInfo.serialNumber	= serialNumber.ToString();
				camInfo.userDefinedName	= userDefinedName.ToString();
			}
			Api.WriteLog(res, "EXIT:CameraSystem.GetCameraInformation");
			_lastStatus = res;
			return res;
		}

		/// <summary>
		/// Creates the device object of the camera at the index.
		/// </summary>
		/// <param name="camIndex">Index of the camera</param>
		/// <param name="camera">[OUT]Object for operating the camera</param>
		/// <returns>Success or ErrorCode</returns>
		public CamApiStatus CreateDeviceObject(int camIndex, ref CameraDevice camera)
		{
			Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:CameraSystem.CreateDeviceObject, camIndex={0}", camIndex));
			CameraInfo camInfo = null;
			CamApiStatus res = GetCameraInformation(camIndex, ref camInfo);
			if (res == CamApiStatus.Success)
			{
				camera = new CameraDevice(this, camIndex);
			}
			Api.WriteLog(res, "EXIT:CameraSystem.CreateDeviceObject");
			_lastStatus = res;
			return res;
		}

		/// <summary>
		/// Closes the devices still open through this system and ends the native system.
		/// </summary>
		private void Terminate()
		{
			Api.WriteLog(CamApiStatus.Success, "ENTER:CameraSystem.Terminate");
			foreach (CameraDevice device in _createCamList.ToArray())
			{
				device.Close();
			}
			CamApiStatus res = (CamApiStatus)Api._Sys_Terminate();
			Api.WriteLog(res, "EXIT:CameraSystem.Terminate");
			_lastStatus = res;
		}

		//-----------------------------------------------------------------
		//
		//	Dispose（後始末）
		//
		// <summary>
		// Clean up the CameraSystem object.   
		// </summary>
		//
		//-----------------------------------------------------------------
        #region IDisposable メンバ

		/// <summary>
        /// Implementation of the IDisposable interface
		/// </summary>
        /// <param name="disposing">
        /// 'true' : Dispose from Dispose method
        /// 'false' : Dispose from Destructor
        /// </param>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{

			// Both paths lower the shared instance count, once per instance: a repeated Dispose
			// does nothing, and Dispose suppresses finalization.
			if (_disposed) { return; }
			_disposed = true;
			if (disposing)
			{
				/* Release managed resources */
				ReleaseOnDispose();
			}
			else
			{
				/* Release native resources */
				ReleaseOnFinalize();
			}
		}


		/// <summary>
        /// Clean up of resources (object is only here when dispose)
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		#endregion
	}
}
