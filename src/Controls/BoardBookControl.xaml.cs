/*
 * A WPF container that shows its dropped child controls as the pages of the book element myBook,
 * treating each sheet as holding two items, so item i sits on sheet i / 2. Every added child gets
 * a double-click handler that records the child, and the handler is removed again when the child
 * is removed or the container is disposed. GetInnerControl then returns the recorded child once
 * and clears it. The sheet index is moved when children are added, when the slide show advances,
 * when a control is activated and while pages are prepared for printing. Ribbon and window
 * configuration collections are built on first access and then reused.
 */
using System;
using System.Collections;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities.Globalization;
using BoardUtilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using WPFMitsuControls;

namespace BoardToolbox.Controls
{
	public partial class BoardBookControl: BoardReorderContainerControl, IBoardSlideShowControl, IBoardGenericWrapperControl
    {
        #region Variables
        /// <summary>
        /// Set by the double-click handler and cleared by GetInnerControl, so it holds at most the
        /// last child clicked since the previous read.
        /// </summary>
        BoardToolboxControl m_selectedControl = null; //sender of event
        BoardConfigurationControlCollection _ribbonConfigurationControls;
        BoardConfigurationControlCollection _windowConfigurationControls;
        #endregion 

        #region Properties
        /// <summary>
        /// Recomputed from the current size; the SizeChanged handler raises change notifications
        /// for this and BookWidth.
        /// </summary>
        public double BookHeight
        {
            get
            {
                return ActualHeight - 20;
            }
        }

        public double BookWidth
        {
            get
            {
                return ActualWidth - 20;
            }
        }
        #endregion

        #region Constructor
        public BoardBookControl()
        {
            InitializeComponent();
            this.SizeChanged += new System.Windows.SizeChangedEventHandler(BoardBookControl_SizeChanged);
            this.SetPlaceHolderVisibility(this.placeHolder);
        }
        #endregion

        #region Overridden Methods
        protected override System.Windows.FrameworkElement GetPlaceHolder()
        {
            return this.placeHolder;
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

	   /// <summary>
	   /// Leaving Handled false lets the double-click keep routing, so the child and any outer
	   /// handlers still see it.
	   /// </summary>
	   void BoardBookControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
       {
           m_selectedControl = (BoardToolboxControl)sender;
           e.Handled = false;
       }

       /// <summary>
       /// A wrapped child is unwrapped through its own GetInnerControl. The finally block clears
       /// the stored child on every path, so a second call without a new double-click returns null.
       /// </summary>
       public IBoardToolboxControl GetInnerControl()
       {
           try
           {
               if (m_selectedControl != null)
               {
                   if (m_selectedControl is IBoardGenericWrapperControl)
                   {
                       return ((IBoardGenericWrapperControl)m_selectedControl).GetInnerControl();
                   }
                   return m_selectedControl;
               }
               else
               {
                   return null;
               }
           }
           finally
           {
               m_selectedControl = null;
           }
       }

       [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
       public override BoardConfigurationControlCollection RibbonConfigurationControls
       {
           get
           {
               // Built once on first read; later reads return the same collection.
               if (_ribbonConfigurationControls == null)
               {
                   _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                   AddDefaultConfigurationControls(_ribbonConfigurationControls);
               }
               return _ribbonConfigurationControls;
           }
       }

       [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
       public override BoardConfigurationControlCollection WindowConfigurationControls
       {
           get
           {
               // Order of additions: the shared defaults, then the window defaults, then the slide
               // show configurator.
               if (_windowConfigurationControls == null)
               {
                   _windowConfigurationControls = new BoardConfigurationControlCollection();
                   AddDefaultConfigurationControls(_windowConfigurationControls);
                   AddDefaultWindowsConfigurationControls(_windowConfigurationControls);
                   _windowConfigurationControls.Add(new SlideShowConfigurator());                
               }
               return _windowConfigurationControls;
           }
       }

       void BoardBookControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
       {
           this.NotifyPropertyChanged("BookHeight");
           this.NotifyPropertyChanged("BookWidth");
           this.SetPlaceHolderVisibility(this.placeHolder);
       }

       public override string GetObjectFriendlyName
       {
           get { return Localize.Me("Book Container"); }
       }

       public override void Dispose()
       {
           // Each item is mapped back to its dropped control so the handler added in
           // OnControlAdded can be detached before the base disposes.
           foreach (System.Windows.FrameworkElement item in this.ControlList)
           {
               var c = (BoardToolboxControl)GetUserDroppedObject(item);
               c.PreviewMouseDoubleClick -= BoardBookControl_PreviewMouseDoubleClick;
           }
           base.Dispose();
       }

       protected override void OnControlRemoved(System.Collections.IList removedControls, int startingIndex)
       {
           base.OnControlRemoved(removedControls, startingIndex);
           foreach (BoardToolboxControl c in removedControls)
           {
               c.PreviewMouseDoubleClick -= BoardBookControl_PreviewMouseDoubleClick; 
           }
       }

        protected override void OnControlAdded(IList addedControls, int startingIndex)
       {
           base.OnControlAdded(addedControls, startingIndex);

           // Subscribe each new child so double-clicks on it are recorded.
           foreach (BoardBaseClasses.BoardBaseControl c in addedControls)
           {
               c.PreviewMouseDoubleClick += BoardBookControl_PreviewMouseDoubleClick;
           }
           if (this.myBook.Items.Count > 1)
           {
               // Count / 2 is integer division before the decimal conversion, so Floor changes
               // nothing. With 5 items the limit is 2 - 1 = 1: from sheet 0 the book jumps to
               // sheet 2, otherwise it animates one page forward. With 2 or 3 items the limit is
               // 0, so it always animates.
               if (this.myBook.CurrentSheetIndex < Convert.ToInt32(Math.Floor(Convert.ToDecimal(this.myBook.Items.Count / 2))) - 1)
               {
                   myBook.CurrentSheetIndex = Convert.ToInt32(Math.Floor(Convert.ToDecimal(this.myBook.Items.Count / 2)));
               }
               else
               {
                   myBook.AnimateToNextPage(true, 200);
               }
           }
       }
       
	   public override void InitializeContentForPrinting()
        {
            // Each page is brought onto screen, laid out and given a DoEvents pass before its
            // control prepares for printing, e.g. item 3 shows sheet 1.
            for (int i = 0; i < myBook.Items.Count; i++)
            {
                myBook.CurrentSheetIndex = Convert.ToInt32(Math.Floor((decimal)i / 2));
                myBook.UpdateLayout();
                BoardBaseClasses.BoardContext.DoEvents();
                var c = GetUserDroppedObject((System.Windows.FrameworkElement)myBook.Items[i]);
                if (c is IBoardInitializeForPrinting)
                {
                    ((IBoardInitializeForPrinting)c).InitializeContentForPrinting();
                }
            }
            // Returns to the first sheet afterwards, but only when there is at least one item.
            if (myBook.Items.Count != 0)
            {
                myBook.CurrentSheetIndex = 0;
            }
        }	

		public override void ActivateControl(System.Windows.FrameworkElement control)
        {
            // The match is by reference. The loop does not stop on a match, so the last matching
            // item decides the sheet.
            for (int i = 0; i < myBook.Items.Count; i++)
            {
                BoardBaseClasses.BoardContext.DoEvents();
                var c = GetUserDroppedObject((System.Windows.FrameworkElement)myBook.Items[i]);
                if (c == control)
                {
                    myBook.CurrentSheetIndex = Convert.ToInt32(Math.Floor((decimal)i / 2));
                }
            }
        }
        #endregion 

        #region Service Methods

        /// <summary>
        /// Advances one sheet per call while below Count / 2, otherwise wraps to sheet 0. With 4
        /// items the limit is 2: sheets 0 and 1 animate forward, and sheet 2 resets to 0. Nothing
        /// happens with fewer than two items.
        /// </summary>
        public void MoveToNext()
        {
            if (this.myBook.Items.Count > 1)
            {
                if (this.myBook.CurrentSheetIndex < Convert.ToInt32(Math.Floor(Convert.ToDecimal(this.myBook.Items.Count / 2))))
                {
                    myBook.AnimateToNextPage(true, 200);
                }
                else
                {
                    myBook.CurrentSheetIndex = 0;
                }
            }
        }
        #endregion

        
    }
}
