using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
	#region AbstractFloodFiller

	/// <summary>
	/// A custom implementetation of fill algorithms useful for painting in WPF application.
	/// It is useful for filling the cockpit card.
	/// Flood filling algorithm takes a start semi-transparent color and, depending by walking 
	/// type, it fills the control looking for pixels with the same color.
	/// This is an abstract class, containing just fields and methods useful for the fillers.
	/// </summary>
	/// @ingroup Toolbox
	/// @see BoardToolbox
	public abstract class AbstractFloodFiller
	{
		/// <summary>
		/// A buffer containing the content of the image to fill
		/// </summary>
		protected BitmapBuffer bitmap;

		/// <summary>
		/// Indicates if the filler must consider diagonal fill
		/// </summary>
		protected bool fillDiagonally;


		//code optimisation
		protected int bitmapWidth;
		/// <summary>
		/// These are snapshots of Bitmap and FillColor taken by PrepareForFloodFill, so after
		/// changing either it must be called again before filling.
		/// </summary>
		protected int bitmapHeight;
		protected int bitmapStride;
		protected int bitmapPixelFormatSize;
		protected byte[] bitmapBits;
		protected bool[] pixelsChecked;
		protected byte[] byteFillColor;
		protected byte[] startColor;

		/// <summary>
		/// Default constructor. The tollerance is set to 100.
		/// The <see cref="FillColor" /> is set to magenta.
		/// </summary>
		public AbstractFloodFiller()
		{
		}

		/// <summary>
		/// Clone constructor
		/// </summary>
		public AbstractFloodFiller(AbstractFloodFiller configSource)
		{
			// A null source keeps the defaults. Tolerance is rebuilt from its first byte, so the
			// copy gets three equal channel values.
			if (configSource != null)
			{
				this.Bitmap = configSource.Bitmap;
				this.FillColor = configSource.FillColor;
				this.FillDiagonally = configSource.FillDiagonally;
				this.Tolerance = configSource.Tolerance;
			}
		}

		/// <summary>
		/// Abstract method for filling the image content
		/// </summary>
		/// <param name="pt">Point from where flood filling starts</param>
		public abstract void FloodFill(System.Drawing.Point pt);

		/// <summary>
		/// The color which will substitute the start color. Default is the magenta
		/// <list type="table">
		/// <listheader><term>GDI+ Equivalent</term></listheader>
		/// <item>
		///		<term>ff00ff</term>
		///	</item>
		/// <item>
		///		<term>255, 0, 255, 0</term>
		///	</item>
		/// </list>
		/// </summary>
		protected Color fillColor = Colors.Magenta;

		/// <summary>
		/// See <see cref="fillColor"/>.
		/// </summary>
		public Color FillColor
		{
			get 
			{ 
				return this.fillColor; 
			}

			set 
			{ 
				this.fillColor = value; 
			}
		}

		/// <summary>
		/// See <see cref="fillDiagonally"/>
		/// </summary>
		public bool FillDiagonally
		{
			get { return this.fillDiagonally; }
			set { this.fillDiagonally =value; }
		}


		////lengthen for speed
		protected byte[] tolerance = new byte[] { 100, 100, 100 };

		/// <summary>
		/// See <see cref="tolerance"/>
		/// </summary>
		public byte Tolerance
		{
			get { return this.tolerance[0]; }
			// One value serves all three colour channels, and the getter reports only the first.
			set { tolerance = new byte[] { value, value, value }; }
		}

		/// <summary>
		/// See <see cref="bitmap"/>
		/// </summary>
		public BitmapBuffer Bitmap
		{
			get { return this.bitmap; }
			set { bitmap = value; }
		}

		/// <summary>
		///  Method to prepare data for filling
		/// </summary>
		/// <param name="pt">Point from where flood filling starts</param>
		protected void PrepareForFloodFill(System.Drawing.Point pt)
		{
			//preprocessing code for optimization
			this.byteFillColor = new byte[] { fillColor.B, fillColor.G, fillColor.R };

			// Get initial bitmap info 
			this.bitmapStride = bitmap.Stride;
			this.bitmapPixelFormatSize = bitmap.PixelFormatSize;

			this.bitmapBits = bitmap.Bits;
			this.bitmapWidth = bitmap.Width;
			this.bitmapHeight = bitmap.Height;

			// One flag per PixelFormatSize bytes of Bits: 240000 bytes with PixelFormatSize 4
			// gives 60000 flags. Each call allocates a fresh array, so all flags start cleared.
			this.pixelsChecked = new bool[this.bitmapBits.Length / this.bitmapPixelFormatSize];
		}
	}

	#endregion

	#region FloodFillRangeQueue

	/// <summary>
	/// FIFO queue used to store the <see cref="FloodFillRange"/> items still to be processed by a flood filler.
	/// </summary>
	/// @ingroup Toolbox
	/// @see BoardToolbox
	public class FloodFillRangeQueue
	{
		#region Fileds
		/// <summary>
		/// Array of ranges
		/// </summary>
		private FloodFillRange[] array;

		/// <summary>
		/// Count of ranges stored in array
		/// </summary>
		private int size;

		/// <summary>
		/// Beginning index of the queue
		/// </summary>
		private int head;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the current number of elements in the queue
		/// </summary>
		public int Count
		{
			get { return size; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Constructor, calls
		/// <see cref="FloodFillRangeQueue(int) FloodFillRangeQueue(int initialSize = 10000)" />
		/// </summary>
		public FloodFillRangeQueue()
			: this(10000)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="initialSize">Initial size of the queue</param>
		public FloodFillRangeQueue(int initialSize)
		{
			// initialSize must be at least 1. Growth doubles the length, so a zero-length array
			// would stay empty and Enqueue would throw.
			array = new FloodFillRange[initialSize];
			head = 0;
			size = 0;
		}

		/// <summary>
		/// Shows the first item in the queue without removing it.
		/// </summary>
		public FloodFillRange First
		{
			// Does not check Count. On an empty queue it returns a cleared slot, or throws once
			// head has reached the end of the array.
			get { return array[head]; }
		}

		/// <summary>
		/// Add an item to the queue.
		/// </summary>
		/// <param name="r">Object to add to the queue.</param>
		public void Enqueue(ref FloodFillRange r)
		{
			// Growth happens when the tail reaches the end of the array, even if slots before head
			// are free. The live items move to the front of a doubled array: length 4, head 3,
			// size 1 becomes length 8, head 0, size 1.
			if (size + head == array.Length)
			{
				// there's too much stuff in that queue (on one side)
				// so we need new space
				FloodFillRange[] newData = new FloodFillRange[2 * array.Length];
				Array.Copy(array, head, newData, 0, size);
				array = newData;			
				head = 0;
			}

			// r is passed by ref only to avoid copying the struct on the call; it is still copied
			// into the array.
			array[head + size++] = r;
		}

		/// <summary>
		/// returns an item from the (other) end of the queue.
		/// </summary>
		/// <returns>The item that was on top of the queue.</returns>
		public FloodFillRange Dequeue()
		{
			// An empty queue returns a default range (0, 0, 0) instead of throwing, so callers
			// must check Count first.
			FloodFillRange item = new FloodFillRange();
			
			if (size > 0)
			{
				item = array[head];
				array[head] = new FloodFillRange();
				// head only moves forward, and freed slots before it are reclaimed only when
				// Enqueue compacts.
				head++;
				size--;
			}

			return item;
		}
		#endregion
	}

	/// <summary>
	///  a horizontal range that should be filled
	/// </summary>
	/// @ingroup Toolbox
	/// @see BoardToolbox
	public struct FloodFillRange
	{
		/// <summary>
		/// Starting x (left) coordinate 
		/// </summary>
		public int StartX;

		/// <summary>
		/// Ending x (right) coordinate
		/// </summary>
		public int EndX;

		/// <summary>
		/// Y coordinate
		/// </summary>
		public int Y; 

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="startX">Sarting x (left) coordinate</param>
		/// <param name="endX">Ending x (right) coordinate</param>
		/// <param name="y">Y coordinate</param>
		public FloodFillRange(int startX, int endX, int y)
		{
			this.StartX = startX;
			this.EndX = endX;
			this.Y = y;
		}
	}

	#endregion

}
