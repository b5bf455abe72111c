// Stand-in for SlimDX.DirectSound: the sound device and buffers keep their settings and written data;
// Play/Stop only change the reported status, no sound is played.
using System;

namespace SlimDX.DirectSound
{
    [Flags]
    public enum BufferFlags
    {
        None = 0, PrimaryBuffer = 0x1, Static = 0x2, ControlPan = 0x40, ControlFrequency = 0x20, ControlVolume = 0x80,
        ControlPositionNotify = 0x100, ControlEffects = 0x200, GlobalFocus = 0x8000, StickyFocus = 0x4000, GetCurrentPosition2 = 0x10000
    }

    [Flags]
    public enum PlayFlags { None = 0, Looping = 1 }

    [Flags]
    public enum LockFlags { None = 0, FromWriteCursor = 1, EntireBuffer = 2 }

    [Flags]
    public enum BufferStatus { None = 0, Playing = 1, BufferLost = 2, Looping = 4 }

    public enum CooperativeLevel { Normal = 1, Priority = 2, WritePrimary = 4 }

    public class DirectSound : IDisposable
    {
        public DirectSound() { }
        public DirectSound(Guid device) { }
        public Result SetCooperativeLevel(IntPtr windowHandle, CooperativeLevel level) { return new Result(0); }
        public void Dispose() { }
    }

    public class WaveFormat
    {
        public short FormatTag { get; set; } = 1;
        public short Channels { get; set; } = 2;
        public int SamplesPerSecond { get; set; } = 44100;
        public int AverageBytesPerSecond { get; set; } = 176400;
        public short BlockAlignment { get; set; } = 4;
        public short BitsPerSample { get; set; } = 16;
    }

    public class SoundBufferDescription
    {
        public int SizeInBytes { get; set; }
        public BufferFlags Flags { get; set; }
        public WaveFormat Format { get; set; }
        public Guid AlgorithmFor3D { get; set; }
    }

    public class SoundBuffer : IDisposable
    {
        protected byte[] data;

        /// <summary>
        /// Volume, Pan and Frequency are settable here whatever the flags; DirectSound refuses them
        /// unless the buffer has ControlVolume, ControlPan or ControlFrequency.
        /// </summary>
        public int Volume { get; set; }
        public int Pan { get; set; }
        public int Frequency { get; set; }
        public int CurrentPlayPosition { get; set; }
        /// <summary>
        /// Neither cursor moves while playing, and the write cursor is the play cursor; in
        /// DirectSound both advance, the write cursor ahead.
        /// </summary>
        public int CurrentWritePosition { get { return this.CurrentPlayPosition; } }
        public BufferStatus Status { get; private set; }
        public bool Disposed { get; private set; }
        public int SizeInBytes { get { return this.data.Length; } }

        public Result Play(int priority, PlayFlags flags)
        {
            this.Status = BufferStatus.Playing | ((flags & PlayFlags.Looping) != 0 ? BufferStatus.Looping : BufferStatus.None);
            return new Result(0);
        }

        public Result Stop()
        {
            this.Status = BufferStatus.None;
            return new Result(0);
        }

        public Result Restore() { return new Result(0); }

        /// <summary>Copies the samples into the buffer's memory at the given byte offset.</summary>
        public Result Write<T>(T[] data, int bufferOffset, LockFlags flags) where T : struct
        {
            // Bytes past the end are dropped and flags ignored, where a DirectSound lock wraps the
            // write to the buffer's start.
            int bytes = Math.Min(System.Runtime.InteropServices.Marshal.SizeOf(typeof(T)) * data.Length, Math.Max(0, this.data.Length - bufferOffset));
            Buffer.BlockCopy(data, 0, this.data, bufferOffset, bytes);
            return new Result(0);
        }

        public void Dispose()
        {
            this.Status = BufferStatus.None;
            this.Disposed = true;
        }
    }

    public class PrimarySoundBuffer : SoundBuffer
    {
        public PrimarySoundBuffer(DirectSound device, SoundBufferDescription description)
        {
            this.data = new byte[Math.Max(0, description.SizeInBytes)];
        }
    }

    public class SecondarySoundBuffer : SoundBuffer
    {
        public SecondarySoundBuffer(DirectSound device, SoundBufferDescription description)
        {
            this.data = new byte[Math.Max(0, description.SizeInBytes)];
        }
    }
}
