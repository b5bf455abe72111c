/*
 * Every reader goes through ReadBytes, which keeps calling Stream.Read until the requested count
 * has arrived, so a short read never yields a partial value and a stream that ends early raises
 * EndOfStreamException.
 */
using System;
using System.IO;
using System.Text;

namespace LanlaNor.FileManager
{
	/// <summary>
	/// Reads the little-endian values BinaryWriter writes, straight from a stream, and reads and
	/// writes the file's strings: an int byte count (-1 for null) followed by UTF-8 bytes.
	/// </summary>
	public static class FileUtil
	{
		public static void WriteString(string value, BinaryWriter writer)
		{
			if(value == null)
			{
				writer.Write(-1);
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			writer.Write(bytes.Length);
			writer.Write(bytes);
		}

		public static string ReadString(Stream stream)
		{
			int length = ReadInt(stream);
			if(length < 0)
			{
				return null;
			}
			// Only seekable streams can be checked, and there a corrupt count is rejected before a
			// buffer of that size is allocated.
			if(stream.CanSeek && length > stream.Length - stream.Position)
			{
				throw new InvalidDataException("String length exceeds the remaining data.");
			}
			return Encoding.UTF8.GetString(ReadBytes(stream, length));
		}

		public static int ReadInt(Stream stream)
		{
			byte[] b = ReadBytes(stream, 4);
			// Bytes combine low byte first, so 01 00 00 00 gives 1 and FF FF FF FF gives -1.
			return b[0] | (b[1] << 8) | (b[2] << 16) | (b[3] << 24);
		}

		public static ushort ReadUShort(Stream stream)
		{
			byte[] b = ReadBytes(stream, 2);
			return (ushort)(b[0] | (b[1] << 8));
		}

		public static float ReadFloat(Stream stream)
		{
			byte[] b = ReadBytes(stream, 4);
			// BitConverter uses the machine's byte order, so the little-endian bytes are reversed
			// first on big-endian machines.
			if(!BitConverter.IsLittleEndian)
			{
				Array.Reverse(b);
			}
			return BitConverter.ToSingle(b, 0);
		}

		public static bool ReadBoolean(Stream stream)
		{
			return ReadBytes(stream, 1)[0] != 0;
		}

		private static byte[] ReadBytes(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			int offset = 0;
			while(offset < count)
			{
				// Read may return fewer bytes than asked for, and zero means the stream has ended.
				int read = stream.Read(buffer, offset, count - offset);
				if(read <= 0)
				{
					throw new EndOfStreamException();
				}
				offset += read;
			}
			return buffer;
		}
	}
}
