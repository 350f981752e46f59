using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    //for U3V
    /// <summary>
    /// U3V-specific system information
    /// </summary>
    public class U3vSystemInfo
    {
        /// <summary>
        /// The U3V and GEV classes have the same shape but are kept as separate types.
        /// </summary>
        private String driverVersion;       // Driver version
        private String dllVersion;          // DLL version
        private String dllExVersion;        // Extended DLL version

        /// <summary>
        /// Driver version
        /// </summary>
        public String DriverVersion         { get { return driverVersion; } }

        /// <summary>
        /// DLL version
        /// </summary>
        public String DllVersion            { get { return dllVersion; } }

        /// <summary>
        /// Extended DLL version
        /// </summary>
        public String DllExVersion          { get { return dllExVersion; } }
    }

    //for GEV
    /// <summary>
    /// GEV-specific system information
    /// </summary>
    public class GevSystemInfo
    {
        private String driverVersion;       // Driver version
        private String dllVersion;          // DLL version
        private String dllExVersion;        // Extended DLL version

        /// <summary>
        /// Driver version
        /// </summary>
        public String DriverVersion         { get { return driverVersion; } }

        /// <summary>
        /// DLL version
        /// </summary>
        public String DllVersion            { get { return dllVersion; } }

        /// <summary>
        /// Extended DLL version
        /// </summary>
        public String DllExVersion          { get { return dllExVersion; } }
    }

    //U3V and GEV
    /// <summary>
    /// System information (common to U3V and GEV)
    /// </summary>
    public class CamSystemInfo
    {
        /// <summary>
        /// The native API version and the managed wrapper version are reported separately, so a
        /// mismatch between them can be seen.
        /// </summary>
        private String apiDllVersion;       // Version of the API DLL
        private String dnetDllVersion;      // Version of the .NET API DLL

        /// <summary>
        /// Version of the API DLL
        /// </summary>
        public String APIDllVersion         { get { return apiDllVersion; } }

        /// <summary>
        /// Version of the .NET API DLL
        /// </summary>
        public String APIDNetDllVersion     { get { return dnetDllVersion; } }

        /// <summary>
        /// U3V-specific system information
        /// </summary>
        public U3vSystemInfo u3vInfo;
        /// <summary>
        /// GEV-specific system information
        /// </summary>
        public GevSystemInfo gevInfo;
    }
}
