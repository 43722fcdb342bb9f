using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using System.ComponentModel;
using BoardBaseClasses;


namespace BoardToolbox.Controls
{
	/// <summary>
	/// An <strong>InkCanvas</strong> representing the cockpit of an aircraft.
	/// The user is allowed to drop on top of the control callouts for the monitors or other equipment.
	/// 
	/// @ingroup Toolbox
	/// @see BoardToolbox
	/// </summary> 
	public class CockpitCanvas : InkCanvas
	{
		#region Attributes

		/// <summary>
		/// Grid step for snapping after a mouse move or resize: a value is rounded to the nearest
		/// multiple of 10.
		/// </summary>
		const int rounder = 10;
		/// <summary>
		/// Distance, in canvas units, that one Ctrl+arrow press moves each selected element.
		/// </summary>
		const int deltaMove = 1;
		/// <summary>
		/// Extra size added after snapping, and half the minimum size. At 0 the canvas has no
		/// minimum size and snapped sizes are exact multiples of rounder.
		/// </summary>
		const int adorner = 0;
		/// <summary>
		/// contains background image
		/// </summary>
		BitmapImage m_BackgroundImage;

		/// <summary>
		/// determines if filling of background is done or not
		/// </summary>
		bool filled;

		/// <summary>
		/// tollarence used for filling
		/// </summary>
		int m_fillingTollerance;

		/// <summary>
		/// alert, card selection flag
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowAlert { get; set; }

		/// <summary>
		/// Flag used so as not to do background filling
		/// when inserting the canvas in the sorting card utlity
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisableBackgroundFilling { get; set; }

		/// <summary>
		/// contains does image representation of background image
		/// </summary>
		string m_SerializedString = string.Empty;

		/// <summary>
		/// Used to correctly move selected element using canvay keys
		/// </summary>
		InkCanvasSelectionEditingEventArgs m_sizeChangingEvent;

		#endregion

		#region Methods

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CockpitCanvas()
		{
			// With EditingMode None the InkCanvas takes no ink or selection gestures of its own.
			// The background starts transparent and empty.
			this.EditingMode = InkCanvasEditingMode.None;
			ClearBackground();

			MinHeight = adorner * 2;
			MinWidth = adorner * 2;
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			// The Moving and Resizing handlers capture the rectangles that the Moved and Resized
			// handlers later snap to the grid, so the four are attached together.
			SelectionMoved += CoordinatesPageDesigner_SelectionMoved;
			SelectionMoving += CoordinatesPageDesigner_SelectionMoving;
			SelectionResized += CoordinatesPageDesigner_SelectionResized;
			SelectionResizing += CoordinatesPageDesigner_SelectionResizing;
			KeyDown += CockpitCanvas_KeyDown;
		}

		void CockpitCanvas_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Ctrl+arrow nudges, and plain arrows go on to the InkCanvas. Keyboard nudges are
			// not snapped to the grid.
			if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) > 0)
			{
				if (e.Key == Key.Left | e.Key == Key.Right | e.Key == Key.Up | e.Key == Key.Down)
				{
					var selectedElements = GetSelectedElements();
					if (selectedElements.Count == 1)
					{
						switch (e.Key)
						{
							case Key.Left:
								MoveElement(selectedElements[0], BoardUtilities.Directions.Left, deltaMove);
								break;
							case Key.Right:
								MoveElement(selectedElements[0], BoardUtilities.Directions.Right, deltaMove);
								break;
							case Key.Up:
								MoveElement(selectedElements[0], BoardUtilities.Directions.Up, deltaMove);
								break;
							case Key.Down:
								MoveElement(selectedElements[0], BoardUtilities.Directions.Down, deltaMove);
								break;
							default:
								break;
						}
					}
					else if (selectedElements.Count > 1)
					{
						foreach (var element in selectedElements)
						{

							switch (e.Key)
							{
								case Key.Left:
									MoveElement(element, BoardUtilities.Directions.Left, deltaMove);
									break;
								case Key.Right:
									MoveElement(element, BoardUtilities.Directions.Right, deltaMove);
									break;
								case Key.Up:
									MoveElement(element, BoardUtilities.Directions.Up, deltaMove);
									break;
								case Key.Down:
									MoveElement(element, BoardUtilities.Directions.Down, deltaMove);
									break;
							}
						}
					}
					// Marked handled whatever the selection count, even with nothing selected, so
					// the key goes no further.
					e.Handled = true;
				}
			}
		}

		private static void MoveElement(UIElement element, BoardUtilities.Directions direction, double delta)
		{
			// If Left or Top was never set on the element, it reads as NaN and the nudge leaves it
			// NaN.
			double left = GetLeft(element);
			double top = GetTop(element);

			switch (direction)
			{
				case BoardUtilities.Directions.Left:
					element.SetValue(LeftProperty, left - delta);
					break;
				case BoardUtilities.Directions.Right:
					element.SetValue(LeftProperty, left + delta);
					break;
				case BoardUtilities.Directions.Up:
					element.SetValue(TopProperty, top - delta);
					break;
				case BoardUtilities.Directions.Down:
					element.SetValue(TopProperty, top + delta);
					break;
				default:
					break;
			}
		}

		private static void CoercePosition(DependencyObject element, double left, double oldleft, double top, double oldtop)
		{
			// A negative Left or Top skips snapping on both axes, leaving the element where it was
			// dropped.
			if (left < 0 || top < 0)
			{
				return;
			}

			// Only an axis that actually changed is snapped. Math.Round rounds midpoints to even,
			// so 37 becomes 40, 35 becomes 40 and 25 becomes 20.
			if (left != oldleft)
			{
				element.SetValue(LeftProperty, Math.Round(left / rounder) * rounder);
			}
			
			if (top != oldtop)
			{
				element.SetValue(TopProperty, Math.Round(top / rounder) * rounder);
			}
		}

		private void CoercePosition(double left, double oldleft, double top, double oldtop)
		{
			var selectedElements = GetSelectedElements();
			// The values describe the whole selection rectangle, so with several elements each
			// would land on the same spot. Snapping is done for a single element only, and for
			// none when nothing is selected.
			if (selectedElements.Count > 1)
			{
				return;
			}

			foreach (UIElement element in selectedElements)
			{
				CoercePosition(element, left, oldleft, top, oldtop);
			}
		}

		private void CoerceSize(double width, double oldwidth, double height, double oldheight)
		{
			var selectedElements = GetSelectedElements();
			if (selectedElements.Count > 1)
			{
				return;
			}

			foreach (UIElement element in selectedElements)
			{
				if (width != oldwidth)
				{
					// Same rounding as positions, plus adorner: a width of 47 becomes 50 and 44
					// becomes 40.
					element.SetValue(WidthProperty, Math.Round(width / rounder) * rounder + adorner);
				}
				
				if (height != oldheight)
				{
					element.SetValue(HeightProperty, Math.Round(height / rounder) * rounder + adorner);
				}
			}
		}

		private void CoordinatesPageDesigner_SelectionMoved(object sender, EventArgs e)
		{
			// Uses the rectangles captured in SelectionMoving. They are cleared afterwards so a
			// later Moved event without a new Moving does not reapply stale values.
			if (m_sizeChangingEvent != null)
			{
				CoercePosition(m_sizeChangingEvent.NewRectangle.Left, m_sizeChangingEvent.OldRectangle.Left, m_sizeChangingEvent.NewRectangle.Top, m_sizeChangingEvent.OldRectangle.Top);
				m_sizeChangingEvent = null;
			}
		}

		private void CoordinatesPageDesigner_SelectionResized(object sender, EventArgs e)
		{
			if (m_sizeChangingEvent != null)
			{
				CoerceSize(m_sizeChangingEvent.NewRectangle.Width, m_sizeChangingEvent.OldRectangle.Width, m_sizeChangingEvent.NewRectangle.Height, m_sizeChangingEvent.OldRectangle.Height);
				m_sizeChangingEvent = null;
			}
		}

		private void CoordinatesPageDesigner_SelectionMoving(object sender, InkCanvasSelectionEditingEventArgs e)
		{
			// Moving and Resizing share this field, and only the last arguments are kept.
			m_sizeChangingEvent = e;
		}

		private void CoordinatesPageDesigner_SelectionResizing(object sender, InkCanvasSelectionEditingEventArgs e)
		{
			m_sizeChangingEvent = e;
		}

		protected override bool ShouldSerializeProperty(DependencyProperty dp)
		{
			// Background is rebuilt from SerializedString and EditingMode is set in the
			// constructor, so neither is written with the control.
			if (dp == BackgroundProperty || dp == EditingModeProperty)
			{
				return false;
			}

			return base.ShouldSerializeProperty(dp);
		}

		/// <summary>
		/// Serialization for this canvas.
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SerializedString
		{
			get
			{
				return m_SerializedString;
			}

			set
			{
				// The text is kept as given and Image rebuilds the brush from it. The picture is
				// then filled outside design mode and unfilled in it.
				m_SerializedString = value;
				Image = m_SerializedString;
				CheckIfFillingIsNeeded();
			}
		}

		/// <summary>
		/// returns bitmap buffer representation if needed otherwise
		/// does empty string representation
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Image
		{
			get
			{
				if (m_BackgroundImage == null)
				{
					return string.Empty;
				}
				
				// The base64 text always holds the unfilled picture, so a filled canvas is
				// unfilled and unstretched before encoding.
				if (filled)
				{
					UnFillBackground();
					// UnFillBackground clears the flag. It is set back so the check after encoding
					// still sees the canvas as filled.
					filled = true;
				}
				
				string result = Convert.ToBase64String(BoardUtilities.SerializationHelper.SerializeImageToBytes(m_BackgroundImage));
				if (filled)
				{
					filled = false;
					FillBackground();
				}

				return result;
			}

			set
			{
				// Null or empty drops the picture but leaves the current Background brush in
				// place.
				if (string.IsNullOrEmpty(value))
				{
					m_BackgroundImage = null;
				}
				else
				{
					m_BackgroundImage = BoardUtilities.SerializationHelper.DeserializeFromBytesToImage(Convert.FromBase64String(value));
					ImageBrush imgBrush;
					
					// With no stretch and top-left alignment, one image DIP lines up with one
					// canvas unit. The fill code relies on this when it maps alert positions to
					// pixels.
					imgBrush = new ImageBrush(m_BackgroundImage) 
					{
						Stretch = Stretch.None, 
						TileMode = TileMode.None, 
						AlignmentX = AlignmentX.Left, 
						AlignmentY = AlignmentY.Top
					};
					
					Background = imgBrush;
				}
			}
		}

		/// <summary>
		/// removes original background from cockpit canvas card
		/// </summary>
		public void UnFillBackground()
		{
			try
			{
				// Unfilling is skipped when not filled, but the finally block still unstretches.
				if (!filled)
				{
					return;
				}

				//first of all remove card selection from every alert
				foreach (var alert in Children.OfType<AbstractAlert>())
				{
					// Each alert gives back its own background before the picture is reloaded from
					// the saved text.
					alert.RestoreBackground();
				}

				if (!m_SerializedString.Equals(string.Empty))
				{
					Image = m_SerializedString;
				}

				filled = false;
			}
			finally
			{
				UnstretchCanvas();
			}
		}

		/// <summary>
		/// fills background with alert images using flood filling
		/// </summary>
		public void FillBackground()
		{
			try
			{
				// Filling runs at most once until UnFillBackground clears the flag. StretchCanvas
				// in the finally block still runs on every early return.
				if (filled)
				{
					return;
				}
				
				if (DisableBackgroundFilling)
				{
					return;
				}

				// A fresh picture is decoded from the saved text each time, so every fill starts
				// from the stored picture.
				if (!string.IsNullOrEmpty(SerializedString))
				{
					m_BackgroundImage = BoardUtilities.SerializationHelper.DeserializeFromBytesToImage(Convert.FromBase64String(SerializedString));
				}

				if (m_BackgroundImage == null)
				{
					Image = SerializedString;
				}

				// Without a picture the canvas is left transparent and the flag stays false, so a
				// later call tries again.
				if (m_BackgroundImage == null)
				{
					Background = Brushes.Transparent;
					return;
				}

				double x, y, width, height;
				foreach (var alert in Children.OfType<AbstractAlert>())
				{
					try
					{
						width = alert.Width;
						if (double.IsNaN(width))
						{
							width = alert.ActualWidth;
						}

						height = alert.Height;
						if (double.IsNaN(height))
						{
							height = alert.ActualHeight;
						}

						// The seed point is the centre of the alert, converted from DIPs to
						// pixels. Example: PixelWidth 800 with Width 400 maps centre x 100 to
						// pixel 200.
						x = GetLeft(alert) + width / 2D;

						// resize the x to the effective image size of the backgound image (it can differ from image resolution!)

						x = x * m_BackgroundImage.PixelWidth / m_BackgroundImage.Width;
						y = GetTop(alert) + height / 2D;

						// resize the y to the effective image size of the backgound image (it can differ from image resolution!)

						y = y * m_BackgroundImage.PixelHeight / m_BackgroundImage.Height;

						// Alerts whose centre falls right of or below the picture are not filled.
						if (y < m_BackgroundImage.PixelHeight && x < m_BackgroundImage.PixelWidth)
						{
							// Each alert gets its own BitmapBuffer of the picture. The tolerance
							// is 0 until SetFillTollerance is called.
							alert.FillBackground(new BitmapBuffer(m_BackgroundImage), m_fillingTollerance, x, y, ShowAlert);
						}
					}
					catch (Exception)
					{
						// The first failing alert shows the message and stops the loop. Alerts
						// after it stay unfilled, yet the canvas is still marked filled.
						ServiceLocator.MessageBoxService.Show("An error occurred while filling the map. \nPlease check your image file and try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
						break;
					}
				}

				// The brush is rebuilt at original size. StretchCanvas below replaces it with the
				// resized one when stretching applies.
				filled = true;
				Background = new ImageBrush(m_BackgroundImage)
				{
					Stretch = Stretch.None,
					TileMode = TileMode.None,
					AlignmentX = AlignmentX.Left,
					AlignmentY = AlignmentY.Top
				};
			}
			finally
			{
				StretchCanvas();
			}
		}

		/// <summary>
		/// sets new background for panels
		/// </summary>
		/// <param name="bitmapBuffer">new background</param>
		internal void SetNewBackground(BitmapImage bitmapBuffer)
		{
			// Alerts are restored against the old picture before it is replaced.
			UnFillBackground();
			m_BackgroundImage = bitmapBuffer;
			// filled is false here, so Image encodes the new bitmap, and setting it back rebuilds
			// the brush from that text. This method does not fill the new picture.
			m_SerializedString = Image;
			Image = m_SerializedString;
		}

		/// <summary>
		/// Clears the background of the cockpit canvas.
		/// </summary>
		internal void ClearBackground()
		{
			Background = Brushes.Transparent;
			m_SerializedString = string.Empty;
			m_BackgroundImage = null;
		}

		/// <summary>
		/// sets filling tollerance
		/// </summary>
		/// <param name="FillTollerance">tollerance for flood filling</param>
		public void SetFillTollerance(int FillTollerance)
		{
			this.m_fillingTollerance = FillTollerance;
		}

		/// <summary>
		/// Tests if fill background is necessary or it must be unfilled
		/// </summary>
		public void CheckIfFillingIsNeeded()
		{
			// Design mode shows the plain picture so callouts can be placed; otherwise the regions
			// are filled.
			if (!BoardContext.Current.IsDesignMode)
			{
				FillBackground();
			}
			else if ((BoardContext.Current.IsDesignMode))
			{
				UnFillBackground();
			}
		}		


		#region Stretching and unstretching

		/// <summary>
		/// Gets or sets a value indicating whether or not this canvas
		/// must be stretched when added into a <see cref="SortingCardUtility">SortingCardUtility</see>
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanvasStretch { get; set; }

		/// <summary>
		/// Gets if this canvas has been stretched actually.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		private bool CanvasStretched { get; set; }

		/// <summary>
		/// Gets the ratio between the background image size
		/// and the size of the control before stretching.
		/// to correctly stretch the background image.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		private double LastStretchingRatio { get; set; }
		
		/// <summary>
		/// Stretch this canvas so that it fits control size.
		/// </summary>
		private void StretchCanvas()
		{
			if (!CanvasStretch)
			{
				return;
			}

			if (CanvasStretched)
			{
				return;
			}

			// A canvas not yet laid out, with zero size, is not stretched and CanvasStretched
			// stays false, so a later call can still stretch it.
			if (m_BackgroundImage != null && this.ActualWidth > 0 && this.ActualHeight > 0)
			{
				// The control width is converted into the image's DPI before it is compared with
				// the image's Width.
				double wActual = this.ActualWidth * m_BackgroundImage.DpiY / BoardClientUtils.DPI;
				double m_ratio = wActual / m_BackgroundImage.Width;

				double wPref = wActual;
				double hPref = m_BackgroundImage.Height * m_ratio;

				double th = BoardClientUtils.DPI * hPref / m_BackgroundImage.DpiY;
				// Fit by width first, and if the scaled height overflows, fit by height instead,
				// keeping the aspect ratio. Example, with DpiY equal to BoardClientUtils.DPI and a
				// 600 by 400 control: an 800 by 400 image gets ratio 0.75 (600 by 300). A 400 by
				// 400 image would be 600 high, so it gets ratio 1.0 (400 by 400).
				if (th > this.ActualHeight)
				{
					double hActual = this.ActualHeight * m_BackgroundImage.DpiY / BoardClientUtils.DPI;
					double m_ratioH = hActual / m_BackgroundImage.Height;
					m_ratio = m_ratioH;

					wPref = m_BackgroundImage.Width * m_ratioH;
					hPref = hActual;
				}

				// The ratio is kept so UnstretchCanvas can divide it back out.
				this.LastStretchingRatio = m_ratio;

				ImageSource img = BoardClientUtils.CreateResizedImage(m_BackgroundImage, wPref, hPref);
				ImageBrush imgBrush;

				imgBrush = new ImageBrush(img)
				{
					Stretch = Stretch.None,
					TileMode = TileMode.None,
					AlignmentX = AlignmentX.Left,
					AlignmentY = AlignmentY.Top
				};

					Background = imgBrush;
				
				//still don't support different sized on x and y axis 
				foreach (FrameworkElement fe in this.Children)
				{
					// One ratio scales both axes of every child's position and size. Each child
					// must be a FrameworkElement or the cast throws, and an unset Width or Height
					// stays NaN.
					InkCanvas.SetLeft(fe, InkCanvas.GetLeft(fe) * LastStretchingRatio);
					InkCanvas.SetTop(fe,  InkCanvas.GetTop(fe) * LastStretchingRatio);

					fe.Width = fe.Width * LastStretchingRatio;
					fe.Height = fe.Height * LastStretchingRatio;			
				}

				// The flag stops a second call from scaling the children twice.
				CanvasStretched = true;
			}
		}
		/// <summary>
		/// Restores original size for this cockpit canvas.
		/// </summary>
		private void UnstretchCanvas()
		{
			if (!CanvasStretched)
			{
				return;
			}
			
			// With a non-image Background or no picture, the children stay scaled and
			// CanvasStretched stays true.
			if (!(this.Background is ImageBrush))
			{
				return;
			}

			if (m_BackgroundImage == null)
			{
				return;
			}

			ImageBrush imgBrush;

			imgBrush = new ImageBrush(m_BackgroundImage)
			{
				Stretch = Stretch.None,
				TileMode = TileMode.None,
				AlignmentX = AlignmentX.Left,
				AlignmentY = AlignmentY.Top
			};

			Background = imgBrush;

			// Dividing by the stored ratio undoes the last stretch; repeated cycles may drift by
			// floating-point rounding.
			double ratio = 1.0 / LastStretchingRatio;
			foreach (FrameworkElement fe in this.Children)
			{
				InkCanvas.SetLeft(fe, InkCanvas.GetLeft(fe) * ratio);
				InkCanvas.SetTop(fe, InkCanvas.GetTop(fe) * ratio);

				fe.Width = fe.Width * ratio;
				fe.Height = fe.Height * ratio;
			}

			CanvasStretched = false;
		}

		public void CheckStretchSize()
		{
			// Rescales to the current control size by undoing the old ratio first. It does nothing
			// unless the canvas is currently stretched.
			if (CanvasStretched)
			{
				UnstretchCanvas();
				StretchCanvas();
			}
		}
		#endregion //Stretching and unstretching
		#endregion Methods
	}
}
