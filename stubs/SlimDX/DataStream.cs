// Stand-in for SlimDX (root namespace): DataStream, a seekable stream over a byte buffer that
// reads and writes blittable structs. Locking a Direct3D buffer hands one out over the buffer's
// own storage, so what is written stays there.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX
{
    public class DataStream : Stream
    {
        private byte[] buffer;
        private readonly int size;
        private long position;
        private readonly bool canRead;
        private readonly bool canWrite;

        /// <summary>A view over the whole of buffer (not copied).</summary>
        public DataStream(byte[] buffer, bool canRead, bool canWrite)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            this.buffer = buffer;
            this.size = buffer.Length;
            this.canRead = canRead;
            this.canWrite = canWrite;
        }

        public override bool CanRead { get { return buffer != null && canRead; } }
        public override bool CanWrite { get { return buffer != null && canWrite; } }
        public override bool CanSeek { get { return buffer != null; } }
        public override long Length { get { return size; } }

        public override long Position
        {
            get { return position; }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override long Seek(long offset, SeekOrigin seekOrigin)
        {
            CheckOpen();
            long target;
            switch (seekOrigin)
            {
                case SeekOrigin.Begin: target = offset; break;
                case SeekOrigin.Current: target = position + offset; break;
                case SeekOrigin.End: target = size + offset; break;
                default: throw new ArgumentException("Invalid seek origin.", "seekOrigin");
            }
            if (target < 0 || target > size) throw new InvalidOperationException("Cannot seek beyond the end of the stream.");
            position = target;
            return position;
        }

        /// <summary>
        /// Does nothing in this stub, unlike SlimDX, whose DataStream.Flush throws
        /// NotSupportedException.
        /// </summary>
        public override void Flush() { }

        public override void SetLength(long value) { throw new NotSupportedException("DataStream objects cannot be resized."); }

        public override int Read(byte[] destination, int offset, int count)
        {
            CheckRead();
            if (destination == null) throw new ArgumentNullException("destination");
            int n = (int)Math.Min(count, size - position);
            if (n <= 0) return 0;
            Buffer.BlockCopy(buffer, (int)position, destination, offset, n);
            position += n;
            return n;
        }

        public override void Write(byte[] source, int offset, int count)
        {
            WriteRange(source, offset, count);
        }

        public T Read<T>() where T : struct
        {
            T[] one = new T[1];
            if (ReadRange(one, 0, 1) != 1) throw new EndOfStreamException();
            return one[0];
        }

        public void Write<T>(T value) where T : struct
        {
            WriteRange(new T[] { value }, 0, 1);
        }

        public T[] ReadRange<T>(int count) where T : struct
        {
            T[] result = new T[count];
            int read = ReadRange(result, 0, count);
            if (read != count) Array.Resize(ref result, read);
            return result;
        }

        /// <summary>Reads as many whole elements as remain, up to count; returns how many were read.</summary>
        public int ReadRange<T>(T[] destination, int offset, int count) where T : struct
        {
            CheckRead();
            if (destination == null) throw new ArgumentNullException("destination");
            if (offset < 0 || count < 0 || offset + count > destination.Length) throw new ArgumentOutOfRangeException("count");
            int elementSize = Marshal.SizeOf(typeof(T));
            int n = (int)Math.Min(count, (size - position) / elementSize);
            if (n <= 0) return 0;
            GCHandle handle = GCHandle.Alloc(destination, GCHandleType.Pinned);
            try
            {
                IntPtr target = Marshal.UnsafeAddrOfPinnedArrayElement(destination, offset);
                Marshal.Copy(buffer, (int)position, target, n * elementSize);
            }
            finally
            {
                handle.Free();
            }
            position += (long)n * elementSize;
            return n;
        }

        public void WriteRange<T>(T[] data) where T : struct
        {
            if (data == null) throw new ArgumentNullException("data");
            WriteRange(data, 0, data.Length);
        }

        public void WriteRange<T>(T[] data, int offset, int count) where T : struct
        {
            CheckWrite();
            if (data == null) throw new ArgumentNullException("data");
            if (offset < 0 || count < 0 || offset + count > data.Length) throw new ArgumentOutOfRangeException("count");
            int elementSize = Marshal.SizeOf(typeof(T));
            long bytes = (long)count * elementSize;
            if (position + bytes > size) throw new EndOfStreamException("Cannot write beyond the end of the stream.");
            if (bytes == 0) return;
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                IntPtr source = Marshal.UnsafeAddrOfPinnedArrayElement(data, offset);
                Marshal.Copy(source, buffer, (int)position, (int)bytes);
            }
            finally
            {
                handle.Free();
            }
            position += bytes;
        }

        private void CheckOpen()
        {
            if (buffer == null) throw new ObjectDisposedException("DataStream");
        }

        private void CheckRead()
        {
            CheckOpen();
            if (!canRead) throw new NotSupportedException("This stream does not support reading.");
        }

        private void CheckWrite()
        {
            CheckOpen();
            if (!canWrite) throw new NotSupportedException("This stream does not support writing.");
        }

        protected override void Dispose(bool disposing)
        {
            buffer = null;
            base.Dispose(disposing);
        }
    }
}
