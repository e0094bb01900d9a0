// Stands in for SlimDX.DataStream (SlimDX, the managed DirectX wrapper, can't be had here): a stream over a
// region of a real byte array (a locked buffer or texture, or its own memory), read and written as structs.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX
{
    public class DataStream : Stream
    {
        private readonly byte[] m_buffer;
        private readonly int m_offset;
        private readonly long m_length;
        private readonly bool m_canRead;
        private readonly bool m_canWrite;
        private long m_position;

        // The stream sees buffer[offset .. offset + length); writes go into the buffer itself.
        internal DataStream(byte[] buffer, int offset, int length, bool canRead, bool canWrite)
        {
            m_buffer = buffer;
            m_offset = offset;
            m_length = length;
            m_canRead = canRead;
            m_canWrite = canWrite;
        }

        public override bool CanRead
        {
            get { return m_canRead; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return m_canWrite; }
        }

        public override long Length
        {
            get { return m_length; }
        }

        public override long Position
        {
            get { return m_position; }
            set { Seek(value, SeekOrigin.Begin); }
        }

        /// <summary>
        /// Does nothing here, while SlimDX's DataStream throws NotSupportedException.
        /// </summary>
        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            long target;
            switch (origin)
            {
                case SeekOrigin.Begin:
                    target = offset;
                    break;
                case SeekOrigin.Current:
                    target = m_position + offset;
                    break;
                default:
                    target = m_length - offset;
                    break;
            }
            if (target < 0 || target > m_length)
            {
                throw new InvalidOperationException("Cannot seek beyond the end of the stream.");
            }
            m_position = target;
            return m_position;
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// CanRead is not checked here, unlike SlimDX, which throws NotSupportedException on a
        /// write-only stream.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int n = (int)Math.Min(count, m_length - m_position);
            Buffer.BlockCopy(m_buffer, m_offset + (int)m_position, buffer, offset, n);
            m_position += n;
            return n;
        }

        /// <summary>
        /// CanWrite is not checked here, unlike SlimDX, which throws NotSupportedException on a
        /// read-only stream.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            CheckRoom(count);
            Buffer.BlockCopy(buffer, offset, m_buffer, m_offset + (int)m_position, count);
            m_position += count;
        }

        public T[] ReadRange<T>(int count) where T : struct
        {
            T[] result = new T[count];
            ReadRange(result, 0, count);
            return result;
        }

        public int ReadRange<T>(T[] buffer, int offset, int count) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            int n = (int)Math.Min(count, (m_length - m_position) / size);
            if (n > 0)
            {
                GCHandle h = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                try
                {
                    Marshal.Copy(m_buffer, m_offset + (int)m_position, IntPtr.Add(h.AddrOfPinnedObject(), offset * size), n * size);
                }
                finally
                {
                    h.Free();
                }
                m_position += n * size;
            }
            return n;
        }

        public void WriteRange<T>(T[] data) where T : struct
        {
            WriteRange(data, 0, data.Length);
        }

        public void WriteRange<T>(T[] data, int offset, int count) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            CheckRoom(count * size);
            if (count > 0)
            {
                GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                try
                {
                    Marshal.Copy(IntPtr.Add(h.AddrOfPinnedObject(), offset * size), m_buffer, m_offset + (int)m_position, count * size);
                }
                finally
                {
                    h.Free();
                }
            }
            m_position += count * size;
        }

        private void CheckRoom(long count)
        {
            if (m_position + count > m_length)
            {
                throw new EndOfStreamException("Not enough space in the stream.");
            }
        }
    }
}
