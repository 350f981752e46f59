using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// Class that is the Feature Name and value of the GenApi.
    /// </summary>
    public class AdvancedControl : IDisposable
    {
        /// <summary>
        /// The back reference leads through CameraControl to the device, whose handle and status
        /// every call here uses.
        /// </summary>
        internal CameraControl _parent;
        internal AdvancedControl(CameraControl sender)
        {
            _parent = sender;
        }

        #region
        #region IDisposable メンバ

		/// <summary>
        /// Overridden to release unmanaged resources.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] 
		protected virtual void Dispose(bool disposing)
		{
			// Disposal only clears the back reference; any later call then fails with a
			// NullReferenceException.
			if (disposing)
			{
				/* Release managed resources */
				_parent = null;
			}
			else
			{
				/* Release native resources */
				_parent = null;
			}
		}


		/// <summary>
        /// Release unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        #endregion
        #endregion

        #region Advanced controls

        /// <summary>
        /// Restart sensor clock of the camera for BG205.
        /// </summary>
        /// <returns>
        /// API method execution was successful : 'CamApiStatus.Success'(=0)
        /// Failed : error code
        /// </returns>
        public CamApiStatus RestartSensorClockForBG205()
        {
            CamApiStatus status;
            // The handle is reached through two parent references, so the control object and its
            // device must both still be in place.
            if (Api.g_bLogInit) { Api.WriteLog(CamApiStatus.Success, string.Format("ENTER:RestartSensorClockForBG205, camHandle=0x{0}", _parent._parent._camHandle.ToString("X16"))); }
            status = (CamApiStatus)Api._RestartCamSensorClockForBG205(_parent._parent._camHandle);
			if (Api.g_bLogInit) {Api.WriteLog(status, "EXIT:RestartSensorClockForBG205");}
            // The result is stored on the device, so it shows up in the device's last status and
            // not in this object's.
            _parent._parent._lastStatus = status;

            return status;
        }

        #endregion
    }
}
