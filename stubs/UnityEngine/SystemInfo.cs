// Stand-in for UnityEngine.SystemInfo: describes this machine as a desktop device.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// Fixed here, whereas Unity reports the device's actual model.
        /// </summary>
        public static string deviceModel => "Desktop";
        public static string deviceName => Environment.MachineName;
        /// <summary>
        /// Always Desktop, even where Unity would report Handheld.
        /// </summary>
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceUniqueIdentifier => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVendor => "None";
        public static int graphicsMemorySize => 0;
        public static int maxTextureSize => 16384;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
}
