using System;
using System.IO;

namespace LibCore
{
	public static class StreamExtensions
	{
		/// <summary>
		/// Reads all the bytes of the stream, from its start when it can seek, to its end.
		/// </summary>
		/// <param name="stream">The extended stream</param>
		/// <returns>A byte array</returns>
		public static byte[] ReadToEnd (this Stream stream)
		{
			long originalPosition = 0;

			// Seekable streams are read from position 0, not the current position, and their
			// position is restored in finally.
			if (stream.CanSeek) {
				originalPosition = stream.Position;
				stream.Position = 0;
			}

			try {
				byte[] readBuffer = new byte[4096];

				int totalBytesRead = 0;
				int bytesRead;

				while ((bytesRead = stream.Read (readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0) {
					totalBytesRead += bytesRead;

					// When the buffer is full, one probe byte tells the end from more data. For
					// example, a full 4096 buffer plus a probe byte becomes an 8192 buffer holding
					// 4097 bytes.
					if (totalBytesRead == readBuffer.Length) {
						int nextByte = stream.ReadByte ();
						if (nextByte != -1) {
							byte[] temp = new byte[readBuffer.Length * 2];
							Buffer.BlockCopy (readBuffer, 0, temp, 0, readBuffer.Length);
							Buffer.SetByte (temp, totalBytesRead, (byte)nextByte);
							readBuffer = temp;
							totalBytesRead++;
						}
					}
				}

				byte[] buffer = readBuffer;
				// Trims to the exact length. An empty stream returns an empty array.
				if (readBuffer.Length != totalBytesRead) {
					buffer = new byte[totalBytesRead];
					Buffer.BlockCopy (readBuffer, 0, buffer, 0, totalBytesRead);
				}
				return buffer;
			} finally {
				if (stream.CanSeek) {
					stream.Position = originalPosition;
				}
			}
		}
	}
}
