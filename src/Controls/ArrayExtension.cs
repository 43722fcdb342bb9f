/*
 * Copies every element of a double array, in order, into a new WPF DoubleCollection; passing a
 * null array throws when the loop starts.
 */
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    public static class ArrayExtension
    {
        public static DoubleCollection ToDoubleCollection(double[] array)
        {
            var collection = new DoubleCollection();
            foreach (var number in array)
            {
                var tmp = number;
                collection.Add(tmp);
            }
            return collection;
        }

    }
}
