// Stand-in for the Embree ray-tracing kernel (embree.dll) as seen through its .NET wrapper
// (namespace Embree): the device handle. The wrapper's interfaces and flag enums are in the
// program's own tree (src/Embree); this stand-in adds the rest.
using System;
using System.Threading;

namespace Embree
{
    /// <summary>
    /// An Embree device. Errors raised by the emulated native calls are kept until the next
    /// CheckLastError, which throws them as the wrapper does.
    /// </summary>
    public class Device : IDisposable
    {
        private static long nextHandle = 0x10000;
        private string lastError;

        public Device()
        {
            this.DevicePtr = new IntPtr(Interlocked.Increment(ref nextHandle));
        }

        public IntPtr DevicePtr { get; private set; }

        internal void SetError(string error)
        {
            if (this.lastError == null)
            {
                this.lastError = error;
            }
        }

        public void CheckLastError()
        {
            string error = this.lastError;
            this.lastError = null;
            if (error != null)
            {
                throw new InvalidOperationException("Embree error: " + error);
            }
        }

        public void Dispose()
        {
            this.DevicePtr = IntPtr.Zero;
        }
    }
}
