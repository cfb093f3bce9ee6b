// Stand-in for the Windows Runtime, which can't run here: only the members that the client's
// Member (UserGroupAttendanceClientLib) and SearchResult (UserGroupAttendanceClient) call. The
// streams and the writer really move the bytes; BitmapImage reads the image from its stream and
// draws nothing.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Windows.Storage.Streams
{
    public class InMemoryRandomAccessStream
    {
        internal readonly MemoryStream Stream = new MemoryStream();

        public void Seek(ulong position)
        {
            Stream.Position = (long)position;
        }
    }

    public class DataWriter
    {
        private readonly InMemoryRandomAccessStream _stream;
        private readonly MemoryStream _buffer = new MemoryStream();

        public DataWriter(InMemoryRandomAccessStream stream)
        {
            _stream = stream;
        }

        public void WriteBytes(byte[] value)
        {
            _buffer.Write(value, 0, value.Length);
        }

        public Task<uint> StoreAsync()
        {
            var length = (uint)_buffer.Length;
            _buffer.WriteTo(_stream.Stream);
            _buffer.SetLength(0);
            return Task.FromResult(length);
        }
    }
}

namespace Windows.UI.Xaml.Media
{
    public class ImageSource
    {
    }
}

namespace Windows.UI.Xaml.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }

        /// <summary>
        /// Reads the image from the stream's position on; takes the size from a PNG header.
        /// </summary>
        public void SetSource(Windows.Storage.Streams.InMemoryRandomAccessStream streamSource)
        {
            var header = new byte[24];
            if (streamSource.Stream.Read(header, 0, header.Length) < header.Length
                || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                throw new ArgumentException("The stream holds no PNG image.");
            PixelWidth = ReadBigEndian(header, 16);
            PixelHeight = ReadBigEndian(header, 20);
        }

        private static int ReadBigEndian(byte[] bytes, int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }
}
