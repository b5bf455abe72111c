// Stand-in for SlimDX (root namespace): Result (an HRESULT-like code returned by calls such as
// BeginScene/EndScene), SlimDXException, and Configuration with its result watches.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SlimDX
{
    [Serializable]
    public struct Result : IEquatable<Result>
    {
        private readonly int code;

        public Result(int code) { this.code = code; }

        public int Code { get { return code; } }
        public bool IsSuccess { get { return code >= 0; } }
        public bool IsFailure { get { return code < 0; } }

        public static bool operator ==(Result a, Result b) { return a.code == b.code; }
        public static bool operator !=(Result a, Result b) { return a.code != b.code; }

        public bool Equals(Result other) { return code == other.code; }
        public override bool Equals(object obj) { return obj is Result && ((Result)obj).code == code; }
        public override int GetHashCode() { return code; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "HRESULT: [0x{0:X8}]", code);
        }
    }

    [Serializable]
    public class SlimDXException : Exception
    {
        public SlimDXException() { }
        public SlimDXException(string message) : base(message) { }
        public SlimDXException(Result result) : base(result.ToString()) { ResultCode = result; }

        public Result ResultCode { get; private set; }
    }

    public enum ResultWatchFlags
    {
        AlwaysIgnore = 1,
        Assert = 2,
        Throw = 4
    }

    public static class Configuration
    {
        private static readonly Dictionary<Result, ResultWatchFlags> watches = new Dictionary<Result, ResultWatchFlags>();

        /// <summary>Records how a failing result is to be treated (the last call for a code wins).</summary>
        public static void AddResultWatch(Result result, ResultWatchFlags flags)
        {
            lock (watches) watches[result] = flags;
        }
    }
}
