/*
 * Bindable row-header group holding a header, an element count and a first flag. Only Size raises
 * change notification, and each constructor starts it at 1.0.
 */
using GalaSoft.MvvmLight;

namespace BoardToolbox.Controls
{
 public class RowHeaderGroup : ViewModelBase
 {
  private double _size;

  public RowHeaderGroup()
  {
   IsFirst = false;
   _size = 1.0;
  }

  public RowHeaderGroup(string header)
  {
   Header = header;
   IsFirst = false;
   _size = 1.0;
  }

  public RowHeaderGroup(string header, int numberOfElements)
  {
   Header = header;
   IsFirst = false;
   NumberOfElements = numberOfElements;
   _size = 1.0;
  }

  public string Header { get; set; }

  public bool IsFirst { get; set; }

  public int NumberOfElements { get; set; }

  public double Size
  {
   get { return _size; }

   set
   {
    _size = value;
    RaisePropertyChanged( "Size" );
   }
  }
 }
}
