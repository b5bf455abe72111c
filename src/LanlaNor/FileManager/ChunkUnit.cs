using System;
using System.IO;

namespace LanlaNor.FileManager
{
	/// <summary>
	/// One chunk of the scene file. A chunk starts with its two-byte chunk code, followed by an
	/// int holding the length of the whole chunk counted from the first byte of the code, then
	/// the chunk's own data. Readers use the length to tell whether optional trailing sections
	/// are present and to skip whatever a chunk holds beyond what they know.
	/// </summary>
	[Serializable]
	public class ChunkUnit
	{
		/// <summary>
		/// Stream position just after the chunk code, so the chunk starts at readerStartPos - 2.
		/// </summary>
		[NonSerialized]
		protected long readerStartPos;
		/// <summary>
		/// Length of the whole chunk, code and length field included.
		/// </summary>
		[NonSerialized]
		protected int chungLength;
		[NonSerialized]
		private long writerStartPos;

		protected virtual ushort chunkCode
		{ get{ return 0; } }

		public virtual void Write(BinaryWriter writer)
		{
			WriteChunkHead(writer);
			FinshChunkWriting(writer);
		}

		public virtual void Read(Stream stream)
		{
			ReadChunkHead(stream);
			FinishChunkReading(stream);
		}

		protected void WriteChunkHead(BinaryWriter writer)
		{
			writer.Flush();
			writerStartPos = writer.BaseStream.Position;
			writer.Write(chunkCode);
			writer.Write((int)0); // length, filled in by FinshChunkWriting
		}

		protected void FinshChunkWriting(BinaryWriter writer)
		{
			writer.Flush();
			Stream stream = writer.BaseStream;
			long endPos = stream.Position;
			stream.Position = writerStartPos + 2;
			writer.Write((int)(endPos - writerStartPos));
			writer.Flush();
			stream.Position = endPos;
		}

		protected void ReadChunkHead(Stream stream)
		{
			ushort code = FileUtil.ReadUShort(stream);
			if(code != chunkCode)
			{
				throw new InvalidDataException("Unexpected chunk code " + code + ", expected " + chunkCode + ".");
			}
			readerStartPos = stream.Position;
			chungLength = FileUtil.ReadInt(stream);
			if(chungLength < 6 || (stream.CanSeek && readerStartPos - 2 + chungLength > stream.Length))
			{
				throw new InvalidDataException("Invalid chunk length.");
			}
		}

		/// <summary>
		/// Moves the stream to the end of the chunk, skipping any data this reader doesn't know.
		/// </summary>
		protected void FinishChunkReading(Stream stream)
		{
			long endPos = readerStartPos - 2 + chungLength;
			if(stream.Position > endPos)
			{
				throw new InvalidDataException("Chunk data read past the end of the chunk.");
			}
			stream.Position = endPos;
		}
	}
}
