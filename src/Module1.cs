using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// Camera type specification (used in the parameter of the function in the CameraSystem Class for initialization of the system)
    /// </summary>
    public enum CameraType
    {
        /// <summary>
        /// Zero means no filter. The other types are separate bits that can be ORed, e.g. U3V | GEV
        /// = 0x0300.
        /// </summary>
        TypeAll = 0x0000,			// No type specified
        U3V = 0x0100,			// Camera of the USB 3.0 Vision type
        GEV = 0x0200,			// Camera of the Gigabit Ethernet Vision type
        /// <summary>
        /// 0xFFFF is the value a device holds before Open sets its type; it has every type bit set,
        /// so test U3V and GEV with equality, not as bit flags.
        /// </summary>
        Unknown = 0xFFFF
    };

    /// <summary>
    /// Enumeration definition of the return value
    /// </summary>
    public enum CamApiStatus
    {
        /// <summary>
        /// Zero is the only success value; every error code is negative.
        /// </summary>
        Success = 0x00000000,
        /// <summary>
        /// The error codes are counted up from int.MinValue; e.g. -2147483647 is 0x80000001.
        /// </summary>
        SystemNotInitialized = -2147483647,
        SystemAlreadyInitialized = -2147483646,
        CameraNotFound = -2147483645,
        CameraAlreadyOpen = -2147483642,
        CameraNotOpen = -2147483641,
        CameraAlreadyClosed = -2147483640,
        StreamNotOpen = -2147483638,
        StreamAlreadyOpen = -2147483637,
        StreamAlreadyStarted = -2147483636,
        StreamNotStarted = -2147483635,
        ResourceAllocationError = -2147483633,
        EventNotRegistered = -2147483632,
        EventAlreadyRegistered = -2147483631,
        EventNotSignaled = -2147483629,
        ProcessingAlreadyInProgress = -2147483628,
        TimeoutError = -2147483627,
        FocusProcessingError = -2147483626,
        SaveAlreadyInProgress = -2147483625,
        LoadAlreadyInProgress = -2147483624,
        InvalidParameterValue = -2147483623,
        InvalidParameterSize = -2147483622,
        InvalidParameterPointer = -2147483621,
        DataNotAvailable = -2147483615,
        IncompleteData = -2147483614,
        IncompatibleDataType = -2147483613,
        BufferTooSmall = -2147483610,
        UnknownReagent = -2147483609,
        InvalidReagent = -2147483608,
        AlgorithmNotEnoughImages = -2147483607,
        AlgorithmNotEnoughPixel = -2147483606,
        AlgorithmDataSizeNotEnough = -2147483605,
        AlgorithmDataNotExists = -2147483604,
        AlgorithmParameterError = -2147483603,
        OldDeviceDetected = -2147483602,
        WriteAccessLockError = -2147483601,
        BusVersionError = -2147483600,
        FileAccessError = -2147483599,
        InvalidFileFormat = -2147483598,
        FileFormatVersionTooOld = -2147483597,
        FileFormatVersionTooNew = -2147483596,
        FileFormatCorrupt = -2147483595,
        ResourceDuplicationError = -2147483594,
        DLL_LoadError = -2147483584,
        DLL_VersionError = -2147483583,
        FunctionNotExists = -2147483582,
        ProcCallFail = -2147483581,
        FirmwareReplaceCheckFail = -2147483580,
        ConvergeError = -2147483579,
        ConCat_DLL_LoadError = -2147483578,
        ConCat_DLL_VersionError = -2147483577,
        ConCat_FunctionNotExists = -2147483576,
        ConCat_ProcCallFail = -2147483575,
        ConCat_AlgorithmParameterError = -2147483574,
        U3V_ProtocolError = -2147483568,
        U3V_DataDevideCountMismatch = -2147483567,
        U3V_GetLeaderSizeMismatch = -2147483566,
        U3V_GetTrailerSizeMismatch = -2147483565,
        U3V_GetPayloadSizeMismatch = -2147483564,
        AccessDenied = -2147483558,
        BootstrapRegisterNotFound = -2147483557,
        FeatureRegisterNotFound = -2147483556,
        BootstrapRegisterWriteError = -2147483555,
        BootstrapRegisterReadError = -2147483554,
        FeatureRegisterWriteError = -2147483553,
        FeatureRegisterReadError = -2147483552,
        AbortStreamError = -2147483551,
        InvalidOperationForCamera = -2147483550,
        DataConvertError = -2147483549,
        InvalidParameter = -2147483548,
        IncompleteImageDataError = -2147483547,
        GevFailPacketResend = -2147483546,
        GevOutOfOrderPacket = -2147483545,
        RebootFailed = -2147483544,
        BandWidthSetFailed = -2147483543,
        InvalidArgument = -2147483542,
        GevCmd_Resend = -2147483541,
        GevCmd_Timeout = -2147483540,
        GevCmd_Rejected = -2147483539,
        GevCmd_Unsuccess = -2147483538,
        GevCmd_PacketSizeError = -2147483537,
        GevCmd_WriteMemUnsuccess = -2147483536,
        GevCmd_ReadMemUnsuccess = -2147483535,
        NotSupportedFunction = -2147483534,
        CameraAlreadyInit = -2147483533,
        MulticastDefaultIPInvalid = -2147483525,
        AlreadyCapturePlayback = -2147483524,
        ForceIPPersistentIPSame = -2147483523,
        NotFoundAdapter = -2147483522,
        NotSetPersistentIP = -2147483521,
        PFSLoadError = -2147483520,
        DHCPSetupFailed = -2147483519,
        GetGencpRejectTimeout = -2147483518,
        GevCmd_PendingAck = -2147483517,
        TriggerInvalidError = -2147483516,
        TriggerRejected = -2147483515,
        ProcessingAlreadyStarted = -2147483514,
        AcquisitionStartError = -2147483513,
        AlreadyCaptureSingle = -2147483512,
        AlreadyCaptureContinuous = -2147483511,
        AlreadyCaptureTriggered = -2147483510,
        BufferNotRegistered = -2147483509,
        AlreadyRecordingProcessing = -2147483508,
        RecordingFileError = -2147483507,
        FrameRateTooHigh = -2147483506,
		/// <summary>
		/// These two lie outside the 0x80000000 range. Unchecked is needed because 0xF0000001 does
		/// not fit in a positive int.
		/// </summary>
		PersistentIPRegisterNotFound = unchecked((int)0xF0000001),
		Unsuccessful = unchecked((int)0xF1000001)
	};

    /// <summary>
    /// Enumeration definition to set U3V camera pipes
    /// </summary>
    public enum U3vCameraPipe
    {
        ControlPipe = 1,
        EventPipe = 2,
        StreamingPipe = 4,
        /// <summary>
        /// 1 | 2 | 4 = 7 selects all three pipes in one call.
        /// </summary>
        AllAsynchronousPipes = (ControlPipe | EventPipe | StreamingPipe)
    }

    /// <summary>
    /// Camera pixel format
    /// </summary>
    public enum CameraPixelFormat
    {
        //Type of MONO format
        Mono1People = 1,
        Mono8none	= 2,
        Mono10none	= 3,
        Mono12none	= 4,
        Mono16none  = 5,
        Mono12people= 6,
        Mono12p16	= 7,
        Mono16		= 8,

        //Type of BAYER (single plate color) format
        SingleBayerRG8	  = 1 << 16,
        SingleBayerGR8	  = 2 << 16,
        SingleBayerGB8	  = 3 << 16,
        SingleBayerBG8	  = 4 << 16,

        /// <summary>
        /// Each bit-depth group starts at a new block of 16 codes: 10-bit at 17 &lt;&lt; 16
        /// (0x110000), 12-bit at 33 &lt;&lt; 16 (0x210000).
        /// </summary>
        SingleBayerRG10	  = 17 << 16,
        SingleBayerGR10	  = 18 << 16,
        SingleBayerGB10	  = 19 << 16,
        SingleBayerBG10	  = 20 << 16,

        SingleBayerRG12	  = 33 << 16,
        SingleBayerGR12	  = 34 << 16,
        SingleBayerGB12	  = 35 << 16,
        SingleBayerBG12	  = 36 << 16,

        SingleBayerRG12p  = 49 << 16,
        SingleBayerGR12p  = 50 << 16,
        SingleBayerGB12p  = 51 << 16,
        SingleBayerBG12p  = 52 << 16,

        SingleBayerRG16	  = 53 << 16,
        SingleBayerGR16	  = 54 << 16,
        SingleBayerGB16	  = 55 << 16,
        SingleBayerBG16	  = 56 << 16,

        //Type of RGB format
        RGB8	= 1 << 24,
        /// <summary>
        /// RGB codes use bits 24 and up; e.g. 2 &lt;&lt; 24 = 33554432.
        /// </summary>
        BGR8	= 2 << 24,
        RGB16	= 3 << 24,
        BGR16	= 4 << 24,

        //Type of YUV format
        YUV422People	= 1 << 24,
        YCrCb422People	= 2 << 24,

        //Unknown pixelformat
        Unknown		= unchecked((int)0xFFFFFFFF)
    }


    /// <summary>
    /// Image Information at the time of Acquisition
    /// </summary>
    public class CameraImageInfo
    {
        /// <summary>
        /// Fields are internal and filled inside the library; the public properties expose them
        /// read-only.
        /// </summary>
        internal UInt64	timestamp;		// 画像の時刻(niu)
        internal CameraPixelFormat	pixelFormat;	// 画像のピクセルフォーマット
        internal Int32		sizeX;			// 画像のサイズ(Width)
        internal Int32		sizeY;			// 画像のサイズ(Height)
        internal Int32		offsetX;		// 画像のオフセット(Wdth方向)
        internal Int32		offsetY;		// 画像のオフセット(Height方向)
        internal Int32		paddingX;		// APIで取り出した画像データに付加されているパディング部分のバイト数
        internal UInt64		blockID;		// 画像のブロックID
        /// <summary>
        /// Points at a buffer the library owns; the image info object only holds the address.
        /// </summary>
        internal IntPtr		bufferPtr;		// 格納されたバッファのポインタ
        internal Int32		size;			// 格納された画像のバイトサイズ
        internal UInt64		imageID;		// 画像のイメージID
        internal CamApiStatus		status;			// 画像のステータス
        /// <summary>
        /// The internal constructor means callers can only receive these objects from the library,
        /// never create them.
        /// </summary>
        internal CameraImageInfo() {}
        public UInt64 Timestamp				{ get { return timestamp ; } }

        /// <summary>
        /// Pixel format
        /// </summary>
        public CameraPixelFormat PixelFormat		{ get { return pixelFormat; } }

        /// <summary>
        /// Image width
        /// </summary>
        public Int32 SizeX					{ get { return sizeX; } }

        /// <summary>
        /// Image height
        /// </summary>
        public Int32 SizeY					{ get { return sizeY; } }

        /// <summary>
        /// 画像のオフセットX
        /// </summary>
        public Int32 OffsetX					{ get { return offsetX; } }

        /// <summary>
        /// 画像のオフセットY
        /// </summary>
        public Int32 OffsetY					{ get { return offsetY; } }

        /// <summary>
        /// APIで取り出した画像データに付加されているパディング部分のバイト数
        /// </summary>
        public Int32 PaddingX					{ get { return paddingX; } }

        /// <summary>
        /// 画像のブロックID
        /// </summary>
        public UInt64 BlockID				{ get { return blockID; } }

        /// <summary>
        /// 格納されたバッファのポインタ
        /// </summary>
        public IntPtr BufferPointer				{ get { return bufferPtr; } }

        /// <summary>
        /// 格納された画像のバイトサイズ
        /// </summary>
        public Int32 Size					{ get { return size; } }

        /// <summary>
        /// 画像のイメージID
        /// </summary>
        public UInt64 ImageID					{ get { return imageID; } }

        /// <summary>
        /// 画像のステータス
        /// </summary>
        public CamApiStatus Status				{ get { return status; } }
    }
}
