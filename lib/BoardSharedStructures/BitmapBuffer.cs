using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BoardSharedStructures
{
    /// <summary>
    /// The pixels of a picture as bytes (blue, green, red and, for 32-bit pictures, alpha), for
    /// painting on it. When the picture keeps its pixels in memory that can be written, the
    /// changes made to <see cref="Bits"/> go back into the picture itself on
    /// <see cref="Commit"/>; otherwise they stay in the buffer.
    /// </summary>
    public class BitmapBuffer
    {
        private const uint LockRead = 1;
        private const uint LockWrite = 2;

        private readonly BitmapSource _source;
        private readonly bool _writable;

        /// <summary>
        /// Reads the pixels of a picture.
        /// </summary>
        public BitmapBuffer(BitmapSource source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            _source = source;
            Width = source.PixelWidth;
            Height = source.PixelHeight;
            _writable = TryReadInPlace();
            if (!_writable)
            {
                // A copy in 32-bit blue-green-red-alpha order.
                var converted = source.Format == PixelFormats.Bgra32 ? source : new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
                PixelFormatSize = 4;
                Stride = Width * PixelFormatSize;
                Bits = new byte[Stride * Height];
                converted.CopyPixels(Bits, Stride, 0);
            }
        }

        /// <summary>
        /// Bytes from the start of one row of pixels to the start of the next.
        /// </summary>
        public int Stride { get; private set; }

        /// <summary>
        /// Bytes per pixel (3 or 4).
        /// </summary>
        public int PixelFormatSize { get; private set; }

        /// <summary>
        /// The pixels, row after row.
        /// </summary>
        public byte[] Bits { get; private set; }

        /// <summary>
        /// Width of the picture in pixels.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Height of the picture in pixels.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Writes the changed pixels back into the picture, when it keeps them in writable
        /// memory; returns whether it did.
        /// </summary>
        public bool Commit()
        {
            if (!_writable)
            {
                return false;
            }
            return WithLock(LockWrite, (data, stride, size) =>
            {
                Marshal.Copy(Bits, 0, data, Math.Min(Bits.Length, (int)size));
                return true;
            });
        }

        /// <summary>
        /// Reads the pixels straight from the memory of the picture, for 24- and 32-bit pictures
        /// that keep them.
        /// </summary>
        private bool TryReadInPlace()
        {
            int bytesPerPixel;
            if (_source.Format == PixelFormats.Bgra32 || _source.Format == PixelFormats.Bgr32 || _source.Format == PixelFormats.Pbgra32)
            {
                bytesPerPixel = 4;
            }
            else if (_source.Format == PixelFormats.Bgr24)
            {
                bytesPerPixel = 3;
            }
            else
            {
                return false;
            }
            return WithLock(LockRead, (data, stride, size) =>
            {
                PixelFormatSize = bytesPerPixel;
                Stride = (int)stride;
                Bits = new byte[size];
                Marshal.Copy(data, Bits, 0, (int)size);
                return true;
            });
        }

        private bool WithLock(uint flags, Func<IntPtr, uint, uint, bool> action)
        {
            IWICBitmapLock bitmapLock = null;
            try
            {
                PropertyInfo handleProperty = typeof(BitmapSource).GetProperty("WicSourceHandle", BindingFlags.Instance | BindingFlags.NonPublic);
                var handle = handleProperty == null ? null : handleProperty.GetValue(_source, null) as SafeHandle;
                if (handle == null || handle.IsInvalid)
                {
                    return false;
                }
                var bitmap = Marshal.GetObjectForIUnknown(handle.DangerousGetHandle()) as IWICBitmap;
                if (bitmap == null)
                {
                    return false;
                }
                var rect = new WICRect { X = 0, Y = 0, Width = Width, Height = Height };
                bitmap.Lock(ref rect, flags, out bitmapLock);
                uint stride;
                uint size;
                IntPtr data;
                bitmapLock.GetStride(out stride);
                bitmapLock.GetDataPointer(out size, out data);
                if (data == IntPtr.Zero || size == 0)
                {
                    return false;
                }
                return action(data, stride, size);
            }
            catch (COMException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            catch (MemberAccessException)
            {
                return false;
            }
            catch (TargetInvocationException)
            {
                return false;
            }
            finally
            {
                if (bitmapLock != null)
                {
                    Marshal.ReleaseComObject(bitmapLock);
                }
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WICRect
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;
        }

        [ComImport]
        [Guid("00000121-a8f2-4877-ba0a-fd2b6645fb94")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IWICBitmap
        {
            void GetSize(out uint width, out uint height);

            void GetPixelFormat(out Guid format);

            void GetResolution(out double dpiX, out double dpiY);

            void CopyPalette(IntPtr palette);

            void CopyPixels(IntPtr rect, uint stride, uint bufferSize, IntPtr buffer);

            void Lock(ref WICRect rect, uint flags, out IWICBitmapLock bitmapLock);

            void SetPalette(IntPtr palette);

            void SetResolution(double dpiX, double dpiY);
        }

        [ComImport]
        [Guid("00000123-a8f2-4877-ba0a-fd2b6645fb94")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IWICBitmapLock
        {
            void GetSize(out uint width, out uint height);

            void GetStride(out uint stride);

            void GetDataPointer(out uint bufferSize, out IntPtr data);

            void GetPixelFormat(out Guid format);
        }
    }
}
