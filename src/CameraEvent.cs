using System;

namespace Calrevia.CalreviaCamAPI.NET
{
	/// <summary>
	/// CameraDevice.CameraEvent operates the event of the camera device.
	/// </summary>
	public partial class CameraEvent : IDisposable
	{
		private CameraDevice	_parent = null;		// Device object that CameraEvent belongs to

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

		#region こわす
		#region IDisposable メンバ

		/// <summary>
		/// Lets a corrupted-state exception from native code reach this method.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] 
		protected virtual void Dispose(bool disposing)
		{

			// Only references are cleared here; the owning device must not be used through this
			// object after disposal.
			if (disposing)
			{
				/* Release managed resources */
                if (_eventThread != null) _eventThread = null;
				// Drops the back reference to the owning device so it is not held alive through
				// this object.
				_parent = null;
			}
			else
			{
				/* Release native resources */
                if (_eventThread != null) _eventThread = null;
                _parent = null;
			}
		}


		public void Dispose()
		{
			// Finalization is suppressed so the references are not cleared twice.
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		#endregion 
		#endregion
	}
}
