// Stand-in for ComponentOne's C1.C1Zip.C1ZStreamReader, which is not served here: a read-only
// stream that unpacks zlib data (RFC 1950: 2-byte header, deflate data, Adler-32). The deflate data
// are handed on to System.IO.Compression.DeflateStream. Input without a zlib header throws
// InvalidDataException in the constructor.
using System;
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip {

	public class C1ZStreamReader : Stream {
		Stream m_Inflater;

		public C1ZStreamReader(Stream baseStream) {
			if (baseStream == null) {
				throw new ArgumentNullException("baseStream");
			}
			int cmf = baseStream.ReadByte();
			int flg = baseStream.ReadByte();
			// CM = 8 (deflate), the header check and no preset dictionary (FDICT)
			if (cmf < 0 || flg < 0 || (cmf & 0x0F) != 8 || (cmf * 256 + flg) % 31 != 0 || (flg & 0x20) != 0) {
				throw new InvalidDataException("Data nejsou ve formátu zlib.");
			}
			m_Inflater = new DeflateStream(baseStream, CompressionMode.Decompress);
		}

		/// <summary>Returns 0 at the end of the data.</summary>
		public override int Read(byte[] buffer, int offset, int count) {
			if (m_Inflater == null) {
				throw new ObjectDisposedException(GetType().Name);
			}
			return m_Inflater.Read(buffer, offset, count);
		}

		/// <summary>Closes the base stream too; may be called more than once.</summary>
		protected override void Dispose(bool disposing) {
			if (disposing && m_Inflater != null) {
				m_Inflater.Dispose();
				m_Inflater = null;
			}
			base.Dispose(disposing);
		}

		public override bool CanRead { get { return m_Inflater != null; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position {
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		public override void Flush() {
		}
		public override long Seek(long offset, SeekOrigin origin) {
			throw new NotSupportedException();
		}
		public override void SetLength(long value) {
			throw new NotSupportedException();
		}
		public override void Write(byte[] buffer, int offset, int count) {
			throw new NotSupportedException();
		}
	}
}
