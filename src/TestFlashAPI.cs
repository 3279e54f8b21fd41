/*
 * Declares the entry points of TestFlash.dll, stdcall with ANSI strings. Unlike TestEngine, no
 * function here takes or returns a handle, so the connection that flOpen makes is never passed to
 * any later call.
 */
using System.Runtime.InteropServices;

namespace TestFlashAPI
{
    /// <summary>
    /// TestFlash.dll, the chip's flash programming library. Every function returns TFL_OK (0) on
    /// success, except flGetProgress (0 to 100) and flClose.
    /// </summary>
    public static class TestFlash
    {
        const string DLL = "TestFlash.dll";

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flOpen(int port, int xtal, int delays, int transport);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flReadProgramFiles(string filename);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flSetFlashType(int flashType);

        /// <summary>
        /// ushort parameters marshal as 16-bit values, so a subsys or bank number above 65535 does
        /// not fit.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flSetSubsysBank(ushort subsys, ushort bank);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flSetSubsysChipSel(ushort subsys, ushort chipSel);

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flProgramSpawn();

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flGetProgress();

        /// <summary>
        /// Returns a plain int error code, and nothing here maps its numbers to messages.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int flGetLastError();

        /// <summary>
        /// Returns void, so the caller cannot see a failed close.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void flClose();
    }
}
