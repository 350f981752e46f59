using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    //for U3V
    /// <summary>
    /// U3V-specific information
    /// </summary>
    public class U3vCameraInfo
    {
        /// <summary>
        /// The lengths count characters before the terminating null of the fixed native buffer,
        /// e.g. 27 characters plus '\0' fills 28 slots.
        /// </summary>
        private String familyName;           //< 27chr limit + '\0'
		private String deviceVersion;        //< 7chr limit + '\0'
		private String manufacturerInfo;		//< 47chr limit + '\0'
		/// <summary>
		/// These identify the USB host controller the camera is attached to, not the camera itself.
		/// </summary>
		private UInt32 adapterVendorID;		//< Vendor ID of USB3.0 host controller 
		private UInt32 adapterDeviceID;		//< Product ID of USB3.0 host controller 
		private Int32  adapterDfltMaxPacketSize; //< USB3 MaxPacketSize

        public String FamilyName            { get { return familyName; } }
		public String DeviceVersion         { get { return deviceVersion; } }
		public String ManufacturerInfo		{ get { return manufacturerInfo; } }
		public UInt32 AdapterVendorID		{ get { return adapterVendorID; } }// USB3.0ホストコントローラのベンダーID
		public UInt32 AdapterDeviceID		{ get { return adapterDeviceID; } }// USB3.0ホストコントローラのプロダクトID
		public Int32 AdapterDfltMaxPacketSize { get { return adapterDfltMaxPacketSize; } }// USB3のMaxPacketSize
	};

    //for GEV
    /// <summary>
    /// GEV-specific information
    /// </summary>
    public class GevCameraInfo
	{
		private String	displayName;						//Display of the family name + serial No. of camera
		/// <summary>
		/// Byte arrays are returned by reference, so a caller that modifies one changes what every
		/// later reader sees.
		/// </summary>
		private byte[]	macAddress;							//MAC address of the camera
		private bool	supportIP_LLA;						//Where the IP address of the camera supports LLA
		/// <summary>
		/// Boolean flags: false means DHCP is not supported.
		/// </summary>
		private bool	supportIP_DHCP;						//0=IP address of DHCP camera is not supported
		private bool	supportIP_Persistent;				//Where the IP address of the camera supports Persistent
		private bool	currentIP_LLA;						//Where the IP address of the camera is in the LLA
		/// <summary>
		/// The existing note reads false as DHCP being in effect, the reverse of the flag's name.
		/// Check this against the filling code before relying on either meaning.
		/// </summary>
		private bool	currentIP_DHCP;						//0=DHCP is effective for IP address of camera
		private bool	currentIP_Persistent;				//Whether the IP address of the camera is Persistent IP
		/// <summary>
		/// IPv4 values are held as byte arrays rather than strings or IPAddress objects.
		/// </summary>
		private byte[]	ipAddress;							//IP address of the camera
		private byte[]	subnet;								//Camera subnet mask
		private byte[]	gateway;							//Camera gateway address
		/// <summary>
		/// These describe the host network adapter through which the camera was found.
		/// </summary>
		private byte[]	adapterMACAddress;					//Adapter MAC address
		private byte[]	adapterIPAddress;					//Adapter IP address
		private byte[]	adapterSubnet;						//Adapter subnet mask
		private byte[]	adapterGateway;						//Adapter gateway address
		private String	adapterDisplayName;					//Description of the adapter

        //====================================================================
        /* camera attribute */
        //====================================================================
        /// <summary>
        /// Display of the family name + serial No. of camera
        /// </summary>
        public String DisplayName	{ get { return displayName; } }

        /// <summary>
        /// The MAC address of the camera
        /// </summary>
        public byte[] MACAddress	{ get { return macAddress; } }

        /// <summary>
        /// Where the IP address of the camera supports LLA
        /// </summary>
        public bool SupportIP_LLA	{ get { return supportIP_LLA; } }

        /// <summary>
        /// 0=IP address of DHCP camera is not supported.	1=supported
        /// </summary>
        public bool SupportIP_DHCP	{ get { return supportIP_DHCP; } }

        /// <summary>
        /// Where the IP address of the camera supports Persistent
        /// </summary>
        public bool SupportIP_Persistent	{ get { return supportIP_Persistent; } }

        /// <summary>
        /// Where the IP address of the camera is in the LLA
        /// </summary>
        public bool CurrentIP_LLA	{ get { return currentIP_LLA; } }

        /// <summary>
        /// 0=DHCP is effective for IP address of camera
        /// </summary>
        public bool CurrentIP_DHCP	{ get { return currentIP_DHCP; } }

        /// <summary>
        /// Whether the IP address of the camera is Persistent IP
        /// </summary>
        public bool CurrentIP_Persistent	{ get { return currentIP_Persistent; } }

        /// <summary>
        /// IP address of the camera
        /// </summary>
        public byte[] IPAddress	{ get { return ipAddress; } }

        /// <summary>
        /// Camera subnet mask
        /// </summary>
        public byte[] Subnet	{ get { return subnet; } }

        /// <summary>
        /// Camera gateway address
        /// </summary>
        public byte[] Gateway	{ get { return gateway; } }

        //====================================================================
        /* adapter attribute */
        //====================================================================

        /// <summary>
        /// Adapter MAC address
        /// </summary>
        public byte[] AdapterMACAddress	{ get { return adapterMACAddress; } }

        /// <summary>
        /// Adapter IP address
        /// </summary>
        public byte[] AdapterIPAddress	{ get { return adapterIPAddress; } }

        /// <summary>
        /// Adapter subnet mask
        /// </summary>
        public byte[] AdapterSubnet	{ get { return adapterSubnet; } }

        /// <summary>
        /// Adapter gateway address
        /// </summary>
        public byte[] AdapterGateway	{ get { return adapterGateway; } }

        /// <summary>
        /// Description of the adapter
        /// </summary>
        public String AdapterDisplayName	{ get { return adapterDisplayName; } }
	};

    //U3V and GEV
    /// <summary>
    /// Camera information (common to U3V and GEV)
    /// </summary>
    public class CameraInfo
    {
        /// <summary>
        /// Fields are internal so only the library fills them. CreateDeviceObjectFromInfo compares
        /// the string fields directly.
        /// </summary>
        internal CameraType	camType;				// Camera type ( U3V or GEV )
        internal String		manufacturer	;		// Manufacturers of the camera
        internal String		modelName		;		// Model name of the camera
        internal String		serialNumber	;		// Serial number of the camera
        internal String		userDefinedName	;		// User defined camera name

        /// <summary>
        /// Camera type ( U3V or GEV )
        /// </summary>
        public CameraType CamType					{ get { return camType; } }

        /// <summary>
        /// Manufacturers of the camera
        /// </summary>
        public String Manufacturer					{ get { return manufacturer; } }

        /// <summary>
        /// Model name of the camera
        /// </summary>
        public String ModelName						{ get { return modelName; } }

        /// <summary>
        /// Serial number of the camera
        /// </summary>
        public String SerialNumber					{ get { return serialNumber; } }

        /// <summary>
        /// User defined name of the camera
        /// </summary>
        public String UserDefinedName				{ get { return userDefinedName; } }

        /// <summary>
        /// Camera-specific information for U3V
        /// </summary>
        public U3vCameraInfo u3vCamInfo;
        /// <summary>
        /// GEV-specific information
        /// </summary>
        public GevCameraInfo gevCamInfo;
    }

    /// <summary>
    /// U3V devices detailed information
    /// </summary>
    public class U3vCameraInfoEx
    {
        /// <summary>
        /// Location within the USB topology, useful to tell apart identical cameras by where they
        /// are plugged in.
        /// </summary>
        internal Int32  portNumber        ;	// Device connection port number
        internal Int32  hubNumber         ;	// Device connection hub number
        internal String deviceLocationPaths;	// Node name of device connection point

        /// <summary>
        /// Device connection port number
        /// </summary>
        public Int32 PortNumber						{ get { return portNumber; } }

        /// <summary>
        /// Device connection hub number
        /// </summary>
        public Int32 HubNumber						{ get { return hubNumber; } }

        /// <summary>
        /// Node name of device connection point
        /// </summary>
        public String DeviceLocationPaths				{ get { return deviceLocationPaths; } }
    }
}
