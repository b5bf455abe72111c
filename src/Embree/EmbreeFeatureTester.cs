/*
 * Checks whether embree.dll exports rtcNewLineSegments by loading the library through kernel32 and
 * looking the symbol up by name, without calling it. The direct binding to that function below
 * resolves only when it is first called, so a caller can run the probe first.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace Embree
{
    public static class EmbreeFeatureTester
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// ExactSpelling stops the marshaller from trying A- or W-suffixed names, because
        /// GetProcAddress has a single export that takes an ANSI procedure name.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);


        [DllImport("embree.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint rtcNewLineSegments(IntPtr scene, RTCGeometryFlags flags, UIntPtr numSegments, UIntPtr numVertices);

        /// <summary>
        /// Attempts to detect if the loaded embree.dll supports line geometry.
        /// </summary>
        /// <returns>True if rtcNewLineSegments exists; otherwise false.</returns>
        public static bool DoesLineGeometryExist()
        {
            IntPtr lib = LoadLibrary("embree.dll");
            if (lib == IntPtr.Zero)
            {
                MessageBox.Show("Could not locate or load embree.dll");
                return false;
            }

            // The address is only compared with zero and never called, so the library can be freed
            // before returning. A missing export gives IntPtr.Zero and so false.
            IntPtr procAddress = GetProcAddress(lib, "rtcNewLineSegments");
            FreeLibrary(lib);

            return procAddress != IntPtr.Zero;
        }
    }
}
