/*
 * Declares the entry points of TestEngine.dll for managed code; every import is stdcall and passes
 * strings as ANSI. openTestEngine returns the handle that closeTestEngine, the config-cache calls
 * and teChipReset all take as their first argument, and only teGetVersion and
 * teGetAvailableDebugPorts work without one.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace TestEngineAPI
{
    /// <summary>
    /// TestEngine.dll, the chip's test and config-cache library. Every function but
    /// openTestEngine returns TE_OK (1) on success; openTestEngine returns 0 when the port cannot
    /// be opened.
    /// </summary>
    public static class TestEngine
    {
        /// <summary>
        /// Every import below binds to this one name. The library is loaded at the first call, so a
        /// missing DLL throws DllNotFoundException there rather than at startup.
        /// </summary>
        const string DLL = "TestEngine.dll";

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern uint openTestEngine(int transport, string port, uint dataRate, int retryTimeOut, int usbTimeOut);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int closeTestEngine(uint handle);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teConfigCacheInit(uint handle, string metadataList);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teConfigCacheRead(uint handle, string filename, ushort subsystemId);

        /// <summary>
        /// value is a buffer that the native side fills, so its capacity must be set before the
        /// call; maxLen only comes back out.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teConfigCacheReadItem(uint handle, string key, StringBuilder value, out uint maxLen);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teConfigCacheWriteItem(uint handle, string key, string value);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teConfigCacheWrite(uint handle, string filename, ushort subsystemId);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teChipReset(uint handle, ushort method);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teGetVersion(StringBuilder version);

        /// <summary>
        /// portsStr and transStr are both caller-sized buffers; maxLen and count only come back
        /// out.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int teGetAvailableDebugPorts(out ushort maxLen, StringBuilder portsStr, StringBuilder transStr, out ushort count);
    }
}
