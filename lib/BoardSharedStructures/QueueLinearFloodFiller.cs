using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// Paints, from a start pixel, the connected area of pixels whose colour is close to the start
    /// pixel's (within the tolerance on each of blue, green and red), a row stretch at a time: each
    /// filled stretch is queued and the rows above and below it are searched for more.
    /// </summary>
    public class QueueLinearFloodFiller
    {
        private byte[] _tolerance = { 100, 100, 100 };
        private Color _fillColor = Colors.Magenta;

        /// <summary>
        /// Creates a filler with the settings of another one; with none, magenta and a tolerance of
        /// 100.
        /// </summary>
        public QueueLinearFloodFiller(QueueLinearFloodFiller configSource)
        {
            if (configSource != null)
            {
                Bitmap = configSource.Bitmap;
                FillColor = configSource.FillColor;
                Tolerance = configSource.Tolerance;
            }
        }

        /// <summary>
        /// The picture to paint on.
        /// </summary>
        public BitmapBuffer Bitmap { get; set; }

        /// <summary>
        /// The colour painted; its alpha is not used.
        /// </summary>
        public Color FillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; }
        }

        /// <summary>
        /// How far each colour channel may be from the start pixel's.
        /// </summary>
        public byte Tolerance
        {
            get { return _tolerance[0]; }
            set { _tolerance = new[] { value, value, value }; }
        }

        /// <summary>
        /// Paints the area around the point and writes the picture back. A point outside the
        /// picture paints nothing.
        /// </summary>
        public void FloodFill(System.Drawing.Point pt)
        {
            BitmapBuffer bitmap = Bitmap;
            if (bitmap == null || bitmap.Bits == null || pt.X < 0 || pt.Y < 0 || pt.X >= bitmap.Width || pt.Y >= bitmap.Height)
            {
                return;
            }
            var fill = new Filler(bitmap, new[] { _fillColor.B, _fillColor.G, _fillColor.R }, _tolerance);
            fill.Run(pt.X, pt.Y);
            bitmap.Commit();
        }

        private struct Range
        {
            public int StartX;
            public int EndX;
            public int Y;
        }

        /// <summary>
        /// One fill: the buffer, the start colour and the pixels already looked at.
        /// </summary>
        private sealed class Filler
        {
            private readonly byte[] _bits;
            private readonly int _width;
            private readonly int _height;
            private readonly int _stride;
            private readonly int _pixelSize;
            private readonly byte[] _fillColor;
            private readonly byte[] _tolerance;
            private readonly bool[] _checked;
            private readonly Queue<Range> _ranges = new Queue<Range>();
            private byte[] _startColor;

            public Filler(BitmapBuffer bitmap, byte[] fillColor, byte[] tolerance)
            {
                _bits = bitmap.Bits;
                _width = bitmap.Width;
                _height = bitmap.Height;
                _stride = bitmap.Stride;
                _pixelSize = bitmap.PixelFormatSize;
                _fillColor = fillColor;
                _tolerance = tolerance;
                _checked = new bool[_width * _height];
            }

            public void Run(int x, int y)
            {
                int start = Offset(x, y);
                _startColor = new[] { _bits[start], _bits[start + 1], _bits[start + 2] };
                FillRow(x, y);
                while (_ranges.Count > 0)
                {
                    Range range = _ranges.Dequeue();
                    for (int i = range.StartX; i <= range.EndX; i++)
                    {
                        if (range.Y > 0 && Matches(i, range.Y - 1))
                        {
                            FillRow(i, range.Y - 1);
                        }
                        if (range.Y < _height - 1 && Matches(i, range.Y + 1))
                        {
                            FillRow(i, range.Y + 1);
                        }
                    }
                }
            }

            /// <summary>
            /// Paints the stretch of matching pixels of row y around x and queues it.
            /// </summary>
            private void FillRow(int x, int y)
            {
                int left = x;
                while (left >= 0 && Matches(left, y))
                {
                    Paint(left, y);
                    left--;
                }
                int right = x + 1;
                while (right < _width && Matches(right, y))
                {
                    Paint(right, y);
                    right++;
                }
                if (right - 1 >= left + 1)
                {
                    _ranges.Enqueue(new Range { StartX = left + 1, EndX = right - 1, Y = y });
                }
            }

            private bool Matches(int x, int y)
            {
                if (_checked[y * _width + x])
                {
                    return false;
                }
                int offset = Offset(x, y);
                for (int channel = 0; channel < 3; channel++)
                {
                    if (Math.Abs(_bits[offset + channel] - _startColor[channel]) > _tolerance[channel])
                    {
                        return false;
                    }
                }
                return true;
            }

            private void Paint(int x, int y)
            {
                _checked[y * _width + x] = true;
                int offset = Offset(x, y);
                _bits[offset] = _fillColor[0];
                _bits[offset + 1] = _fillColor[1];
                _bits[offset + 2] = _fillColor[2];
            }

            private int Offset(int x, int y)
            {
                return y * _stride + x * _pixelSize;
            }
        }
    }
}
