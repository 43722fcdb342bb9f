/*
 * Supports a WPF page designer: static helpers render a visual into a small GIF thumbnail, dispose
 * and clear child lists, switch layout rendering on or off, and pass layout invalidation on to the
 * designer's listeners, tuners and string-substitution controls. BoardInkCanvas is an InkCanvas
 * that snaps a single moved or resized element to a 10-unit grid. Its Moving and Resizing handlers
 * store the event arguments, and the matching Moved and Resized handlers read them and then clear
 * them, so each pair depends on that order. Ctrl+arrow nudges the selection, and z-order helpers
 * reorder Children. A converter maps a bool to an editing mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BoardSharedStructures;
using System.Xml.Serialization;
using BoardServerInterface;
using BoardClientLibrary;
using System.Collections.ObjectModel;
using BoardUILibrary;
using System.Linq.Expressions;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    /// <summary>
    /// Added to handle designer thumbnail 
    /// </summary>
    public static class BoardDesignersUtilities
    {

         /// <summary>
         /// Renders the visual at 96 DPI into a bitmap of the given size, encodes it as GIF in
         /// memory, and reloads it through System.Drawing so it can be scaled down. The result is
         /// written to strFileName plus ".gif". A null visual writes nothing.
         /// </summary>
         public static void CreatePageThumb(System.Windows.Media.Visual visual, System.Windows.Size size, string strFileName)
        {

            if (visual != null)
            {

                MemoryStream ms = new MemoryStream();

                // The casts truncate fractional sizes, so a width of 800.7 becomes a bitmap 800
                // pixels wide.
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

                rtb.Render(visual);


                GifBitmapEncoder enc = new GifBitmapEncoder();



                enc.Frames.Add(BitmapFrame.Create(rtb));
                enc.Save(ms);

                System.Drawing.Bitmap bm = new System.Drawing.Bitmap(ms);
                try
                {
                    // Any existing thumbnail is removed first, and any exception is swallowed, so
                    // a missing or locked file does not stop the save that follows.
                    System.IO.File.Delete(strFileName + ".gif");
                }
                catch
                {

                }



                // The width is fixed at 100 and the height keeps the aspect ratio; for an 800x600
                // size, 600 / 800 * 100 gives a 100x75 thumbnail.
                bm.GetThumbnailImage(100, (int)(size.Height / size.Width * 100), null, IntPtr.Zero)
                    .Save(strFileName + ".gif");


                ms.Close();
            }
        }


        /// <summary>
        /// Disposes every IDisposable item and then clears the whole list, so items that are not
        /// disposable are also removed.
        /// </summary>
        public static void DisposeChildren(System.Collections.IList list)
        {
            foreach (var item in list.OfType<IDisposable>())
            {
                item.Dispose();
            }
            list.Clear();
        }

        /// <summary>
        /// Sets IsLayoutRendered to val on controls in AllChildren that have a layout. A null or
        /// empty DBName matches every such control; otherwise only controls whose non-null Layout
        /// has a CoreLayout.DatabaseName equal to DBName match. CanExecute must also return true.
        /// </summary>
        public static void MarkAllLayoutsCore(bool val, string DBName,IBoardPageDesigner designer)
        {
            foreach (var element in designer.AllChildren)
            {
                if (element is IBoardToolboxControlWithLayout)
                {
                    if (String.IsNullOrEmpty(DBName) || (((IBoardToolboxControlWithLayout)element).Layout != null && ((IBoardToolboxControlWithLayout)element).Layout.CoreLayout.DatabaseName == DBName))
                    {
                        if (((IBoardToolboxControlWithLayout)element).CanExecute())
                        {
                            ((IBoardToolboxControlWithLayout)element).IsLayoutRendered = val;

                        }
                    }



                }
            }
        }
        /// <summary>
        /// Does nothing unless the designer enables refresh, and reaches only direct Children, not
        /// AllChildren.
        /// </summary>
        public static void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout,string invalidateOnlyThisDb,IBoardPageDesigner designer)
        {
            if (designer.EnablesRefresh)
            foreach (var listener in designer.Children.OfType<ILayoutListener>())
            {
                listener.PreviewLayoutInvalidated(doNotInvalidateThisLayout,invalidateOnlyThisDb);
            }
        }

        /// <summary>
        /// Convenience overload that always refreshes tuners.
        /// </summary>
        public static void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb, IBoardPageDesigner designer)
        {
            LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb, true, designer);
        }
        /// <summary>
        /// Only the layout listeners depend on EnablesRefresh. The tuner refresh and the
        /// string-substitution refresh run even when refresh is disabled. Listeners come from
        /// direct Children, while tuners are searched in AllChildren.
        /// </summary>
        public static void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb, bool refreshTuners,IBoardPageDesigner designer)
        {
            if (designer.EnablesRefresh)
            {
                foreach (var listener in designer.Children.OfType<ILayoutListener>())
                {
                    listener.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb);
                }
            }

            if (refreshTuners)
            {
                foreach (var listener in designer.AllChildren.OfType<ITunerControl>())
                {

                    listener.RefreshTuner(null);
                }
            }
            RefreshStringSubstitutionControls(designer);

        }
        /// <summary>
        /// Re-parses substituted strings in both page controls and screen-template controls. A
        /// control found in both collections is refreshed twice.
        /// </summary>
        public static void RefreshStringSubstitutionControls(IBoardPageDesigner designer)
        {
            foreach (var listener in designer.AllChildren.OfType<IStringSubstitution>())
            {
                listener.DisplayParsedString();
            }
            foreach (var listener in designer.ScreenTemplateControls.OfType<IStringSubstitution>())
            {
                listener.DisplayParsedString();
            }

        }
    }

    /// <summary>
    /// Designer canvas that snaps a single selected element to a grid after a move or resize. It
    /// can cancel edits on anchored controls and offers keyboard nudging and z-order changes.
    /// </summary>
    public class BoardInkCanvas : InkCanvas, IDisposable
    {
        /// <summary>
        /// Grid step used for snapping. Math.Round rounds midpoints to even, so 37 snaps to 40 and
        /// 25 snaps to 20.
        /// </summary>
        const int rounder = 10;
        /// <summary>
        /// Distance passed to MoveElement for each Ctrl+arrow press.
        /// </summary>
        const int deltaMove = 1;
        /// <summary>
        /// Holds the arguments of the last Moving or Resizing event until the matching Moved or
        /// Resized handler consumes them. Null means no edit is pending.
        /// </summary>
        InkCanvasSelectionEditingEventArgs m_sizeChangingEvent;



        /// <summary>
        /// Calls GetSelectedElements on every access. It is excluded from XML and designer
        /// serialization because it is derived state.
        /// </summary>
        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<UIElement>  SelectedControls
        {
            get
            {
                return GetSelectedElements();
            }
        }


        /// <summary>
        /// Construct a new BoardInkCanvas
        /// </summary>
        public BoardInkCanvas()
        {

            // These subscriptions are removed again in Dispose.
            this.SelectionMoving += new InkCanvasSelectionEditingEventHandler(CoordinatesPageDesigner_SelectionMoving);
            this.SelectionMoved += new EventHandler(CoordinatesPageDesigner_SelectionMoved);
            this.SelectionResized += new EventHandler(CoordinatesPageDesigner_SelectionResized);
            this.SelectionResizing += new InkCanvasSelectionEditingEventHandler(CoordinatesPageDesigner_SelectionResizing);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(CoordinatesPageDesigner_KeyDown);

        }
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

        }
        /// <summary>
        /// If either the new left or the new top is negative, nothing is snapped on either axis.
        /// Otherwise only the axes whose value changed are rounded to the grid, through the
        /// InkCanvas.Left and InkCanvas.Top attached properties.
        /// </summary>
        protected static void CoercePosition(DependencyObject element, double left, double oldleft, double top, double oldtop)
        {
            if (left < 0 || top < 0)
            {
                return;
            }
            if (left != oldleft)
            {
                element.SetValue(InkCanvas.LeftProperty, Math.Round(left / rounder) * rounder);
            }
            if (top != oldtop)
            {

                element.SetValue(InkCanvas.TopProperty, Math.Round(top / rounder) * rounder);
            }

        }

        /// <summary>
        /// Snapping applies only when exactly one element is selected. An empty selection does
        /// nothing, and a multiple selection is left where the user dropped it.
        /// </summary>
        void CoercePosition(double approxToPixel,double left, double oldleft, double top, double oldtop)
        {
            ReadOnlyCollection<UIElement>  selected = GetSelectedElements();
            if (selected.Count > 1)
            {
                return;
            }
            foreach (var element in selected)
            {
                CoercePosition(element, left, oldleft, top, oldtop);
 
            }
        }
        /// <summary>
        /// Like the position snap, this applies only to a single selection and rounds only the
        /// dimensions that changed. There is no guard against negative values here.
        /// </summary>
        void CoerceSize(double width, double oldwidth, double height, double oldheight)
        {
            ReadOnlyCollection<UIElement>  selected = GetSelectedElements();
            if (selected.Count > 1)
            {
                return;
            }
            foreach (var element in selected)
            {
                if (width!=oldwidth)
                {

                    element.SetValue(FrameworkElement.WidthProperty,Math.Round(width/rounder)*rounder);

                }
                if (height!=oldheight)
                {


                    element.SetValue(FrameworkElement.HeightProperty,Math.Round(height/rounder)*rounder);
                }
 
            }
 

        }
        /// <summary>
        /// Uses the rectangles captured in the Moving handler, then clears them so a later event
        /// cannot reuse stale values.
        /// </summary>
        void CoordinatesPageDesigner_SelectionMoved(object sender, EventArgs e)
        {
            if (m_sizeChangingEvent != null)
            {
                this.CoercePosition(10, m_sizeChangingEvent.NewRectangle.Left, m_sizeChangingEvent.OldRectangle.Left, m_sizeChangingEvent.NewRectangle.Top, m_sizeChangingEvent.OldRectangle.Top);

                m_sizeChangingEvent = null;
            }
        }
    
         /// <summary>
         /// The arguments are stored before the anchor check. If any selected BoardToolboxControl
         /// has AnchorScreenSize set, the whole move is cancelled, including for the other selected
         /// elements.
         /// </summary>
         void CoordinatesPageDesigner_SelectionMoving(object sender, InkCanvasSelectionEditingEventArgs e)
        {

            m_sizeChangingEvent = e;


            foreach (var element in SelectedControls.OfType<BoardToolboxControl>())
            {
                if (element.ConfigurationProperties.AnchorScreenSize)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Snaps the size from the rectangles captured in the Resizing handler, then clears them.
        /// </summary>
        void CoordinatesPageDesigner_SelectionResized(object sender, EventArgs e)
        {

            if (m_sizeChangingEvent != null)
            {

                CoerceSize(m_sizeChangingEvent.NewRectangle.Width, m_sizeChangingEvent.OldRectangle.Width, m_sizeChangingEvent.NewRectangle.Height, m_sizeChangingEvent.OldRectangle.Height);

                m_sizeChangingEvent = null;

            }
        }
        /// <summary>
        /// Same anchor rule as moving: one anchored control cancels the resize for the whole
        /// selection.
        /// </summary>
        void CoordinatesPageDesigner_SelectionResizing(object sender, InkCanvasSelectionEditingEventArgs e)
        {

            m_sizeChangingEvent = e;



            foreach (var element in SelectedControls.OfType<BoardToolboxControl>())
            {
                if (element.ConfigurationProperties.AnchorScreenSize)
                {
                    e.Cancel = true;
                    return;
                }
            }
             

        }
        /// <summary>
        /// The bitwise test accepts Ctrl together with other modifiers. Only arrow keys are marked
        /// handled, so other Ctrl shortcuts still pass through.
        /// </summary>
        void CoordinatesPageDesigner_KeyDown(object sender, KeyEventArgs e)
        {

            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0)
            {
                if ((e.Key == Key.Left) || (e.Key == Key.Right) || (e.Key == Key.Up) || (e.Key == Key.Down))
                {
                    var selected = GetSelectedElements();
                    foreach (var item in selected)
                    {

                        switch (e.Key)
                        {
                            case Key.Left:
                                item.MoveElement (Directions.Left, deltaMove);
                                break;
                            case Key.Right:

                                item.MoveElement(Directions.Right, deltaMove);
                                break;
                            case Key.Up:

                                item.MoveElement(Directions.Up, deltaMove);
                                break;
                            case Key.Down:
                                item.MoveElement(Directions.Down, deltaMove);
                                break;
                            default:
                                break;
                        }
                    }
                    e.Handled = true;
                }
            }
        }
          /// <summary>
          /// Removing a newly built delegate works because delegates compare equal by target and
          /// method.
          /// </summary>
          public  virtual void Dispose()
        {
            this.SelectionMoved -= new EventHandler(CoordinatesPageDesigner_SelectionMoved);
            this.SelectionMoving -= new InkCanvasSelectionEditingEventHandler(CoordinatesPageDesigner_SelectionMoving);
            this.SelectionResized -= new EventHandler(CoordinatesPageDesigner_SelectionResized);
            this.SelectionResizing -= new InkCanvasSelectionEditingEventHandler(CoordinatesPageDesigner_SelectionResizing);
            this.KeyDown -= new System.Windows.Input.KeyEventHandler(CoordinatesPageDesigner_KeyDown);


        }

          /// <summary>
          /// Stepwise reordering is not offered; it raises a localized BoardClientException.
          /// </summary>
          public  void BringForward()
          {
              throw new BoardClientException(Localize.Me("Operation not supported"), ExceptionTypeEnum.Ok);
          }

          public void  BringToFront()
          {
              ReadOnlyCollection<UIElement> list = GetSelectedElements();
              BringToFront(list);
          }
          /// <summary>
          /// Iterates over a copy so that changing Children cannot disturb the enumeration. Remove
          /// followed by Add moves each element to the end of Children, which draws on top. Moved
          /// elements keep their relative order, so [A, B] ends as ..., A, B. Elements that are not
          /// children are skipped. The same elements are selected again at the end.
          /// </summary>
          public  void BringToFront(IEnumerable<UIElement> list)
          {
              foreach (var item in new List<UIElement>(list))
              {
                  if (this.Children.Contains(item))
                  {
                      this.Children.Remove(item);
                      this.Children.Add(item);
                      UpdateLayout();
                      


                  }
              }
              Select(list);
          }
          public void  SendBackward()
          {
              throw new BoardClientException(Localize.Me("Operation not supported"), ExceptionTypeEnum.Ok);
          }
          public void  SendToBack()
          {
              ReadOnlyCollection<UIElement>  list = GetSelectedElements();
              SendToBack(list);
          }
          /// <summary>
          /// Each element is inserted at index 0 in turn, which reverses their relative order: [A,
          /// B] ends as B, A, ... Non-children are skipped, and the list is selected again at the
          /// end.
          /// </summary>
          public void  SendToBack(IEnumerable<UIElement> list)
          {


              foreach (var item in new List<UIElement>(list))
              {
                  if (this.Children.Contains(item))
                  {
                      this.Children.Remove(item);
                      this.Children.Insert(0, item);
                      UpdateLayout();
                  }
              }
              Select(list);
          }
    }
    /// <summary>
    /// converts value to mode
    /// </summary>
    [ValueConversion(typeof(bool), typeof(InkCanvasEditingMode))]
    public class DesignModeConverter : IValueConverter
    {
        #region IValueConverter Members

          /// <summary>
          /// The value must be a bool, because the cast throws otherwise. True enables selection
          /// editing, and false disables editing.
          /// </summary>
          public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
            {
            return InkCanvasEditingMode.Select;
            }
            return InkCanvasEditingMode.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }

        #endregion
    }

    public class PageDesignerConfigurationProperties:ControlConfigurationProperties 
    {
        /// <summary>
        /// Makes the page designer's default background transparent instead of the inherited
        /// default.
        /// </summary>
        protected override string GetDefaultBackground()
        {
            return System.Windows.Media.Brushes.Transparent.ToString();
        }
 
    }
}
