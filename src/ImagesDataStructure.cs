/*
 * Holds one shared, static Hashtable of images, which is null until assigned.
 */
using System.Collections;

namespace BoardToolbox
{
    public class ImagesDataStructure
    {
        public static Hashtable Images;
    }
}
