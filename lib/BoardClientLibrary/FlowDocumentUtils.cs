/*
 * Walks the block tree of a WPF flow document in two ways. ParseBlocks and ParseInlines recurse
 * through paragraphs, sections, list items, table cells and spans, and append each text run they
 * find to a list the caller owns, without clearing it first. ManageRTFImages uses the two
 * FindImages overloads, which follow the same tree lazily, and ImagesOf to reach images hosted in
 * UI containers, then gives each in-memory bitmap a file in the media folder. The methods keep no
 * state of their own; each call works only on the blocks it is handed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace BoardClientLibrary
{
    /// <summary>
    /// Helpers for the rich-text documents of the text controls.
    /// </summary>
    public static class FlowDocumentUtils
    {
        /// <summary>
        /// Adds to <paramref name="runs"/> every text run of the blocks, in document order
        /// (paragraphs, sections, lists, tables and the spans inside them).
        /// </summary>
        public static void ParseBlocks(List<Run> runs, IEnumerable<Block> blocks)
        {
            // Blocks of any other kind, such as a BlockUIContainer, add no runs and are passed
            // over.
            foreach (var block in blocks)
            {
                var paragraph = block as Paragraph;
                if (paragraph != null)
                {
                    ParseInlines(runs, paragraph.Inlines);
                    continue;
                }
                var section = block as Section;
                if (section != null)
                {
                    ParseBlocks(runs, section.Blocks);
                    continue;
                }
                var list = block as List;
                if (list != null)
                {
                    // Each list item holds its own blocks, so a list nested inside an item is
                    // reached by the same recursion.
                    foreach (var item in list.ListItems)
                    {
                        ParseBlocks(runs, item.Blocks);
                    }
                    continue;
                }
                var table = block as Table;
                if (table != null)
                {
                    // Cells are read row group by row group and row by row, so a table's runs come
                    // out row after row, in cell order within each row.
                    foreach (var cell in table.RowGroups.SelectMany(g => g.Rows).SelectMany(r => r.Cells))
                    {
                        ParseBlocks(runs, cell.Blocks);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the images of the blocks storable: an image that exists only in memory is written
        /// as a PNG file into the media folder and shown from that file, so the document can be
        /// saved as XAML.
        /// </summary>
        public static void ManageRTFImages(IEnumerable<Block> blocks)
        {
            // ToList finishes the lazy walk before any source is replaced, so the tree is not
            // changed while it is still being enumerated.
            foreach (var image in FindImages(blocks).ToList())
            {
                var source = image.Source as BitmapSource;
                var bitmap = source as BitmapImage;
                // Sources that are not bitmaps, such as drawings, and bitmap images already loaded
                // from a URI stay as they are; only the other bitmaps get a file.
                if (source == null || (bitmap != null && bitmap.UriSource != null))
                {
                    continue;
                }
                var folder = BoardCapsuleManager.BoardCapsuleManager.TMP_MEDIA_DIRECTORY;
                // CreateDirectory does nothing when the folder already exists, so calling it for
                // every image raises no error.
                Directory.CreateDirectory(folder);
                // A new GUID for each image keeps two images, of one document or of two, from
                // writing to the same file name.
                var path = Path.Combine(folder, Guid.NewGuid().ToString() + ".png");
                using (var file = File.Create(path))
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(source));
                    encoder.Save(file);
                }
                var stored = new BitmapImage();
                stored.BeginInit();
                // OnLoad reads the whole file during EndInit and then closes it, so the new PNG is
                // not held open while the image is shown.
                stored.CacheOption = BitmapCacheOption.OnLoad;
                stored.UriSource = new Uri(path, UriKind.Absolute);
                stored.EndInit();
                image.Source = stored;
            }
        }

        private static void ParseInlines(List<Run> runs, IEnumerable<Inline> inlines)
        {
            foreach (var inline in inlines)
            {
                // Inlines that are neither runs nor spans, such as line breaks or UI containers,
                // add no text.
                var run = inline as Run;
                if (run != null)
                {
                    runs.Add(run);
                    continue;
                }
                var span = inline as Span;
                if (span != null)
                {
                    // Bold, Italic, Hyperlink and the other span kinds derive from Span, so the
                    // runs nested inside them are collected too.
                    ParseInlines(runs, span.Inlines);
                }
            }
        }

        private static IEnumerable<Image> FindImages(IEnumerable<Block> blocks)
        {
            foreach (var block in blocks)
            {
                var container = block as BlockUIContainer;
                if (container != null)
                {
                    // Only a container whose direct child is an Image yields it; an image placed
                    // inside a panel in the container is not found.
                    foreach (var image in ImagesOf(container.Child))
                    {
                        yield return image;
                    }
                    continue;
                }
                IEnumerable<Block> children = null;
                var paragraph = block as Paragraph;
                if (paragraph != null)
                {
                    // A paragraph's content is inline, so the search moves to the inline overload.
                    foreach (var image in FindImages(paragraph.Inlines))
                    {
                        yield return image;
                    }
                    continue;
                }
                var section = block as Section;
                if (section != null)
                {
                    children = section.Blocks;
                }
                var list = block as List;
                if (list != null)
                {
                    children = list.ListItems.SelectMany(i => i.Blocks);
                }
                var table = block as Table;
                if (table != null)
                {
                    children = table.RowGroups.SelectMany(g => g.Rows).SelectMany(r => r.Cells).SelectMany(c => c.Blocks);
                }
                // Blocks of any other kind leave children null and are skipped.
                if (children != null)
                {
                    foreach (var image in FindImages(children))
                    {
                        yield return image;
                    }
                }
            }
        }

        private static IEnumerable<Image> FindImages(IEnumerable<Inline> inlines)
        {
            foreach (var inline in inlines)
            {
                // An InlineUIContainer is not a Span, so at most one of the two checks in this
                // loop matches a given inline.
                var container = inline as InlineUIContainer;
                if (container != null)
                {
                    foreach (var image in ImagesOf(container.Child))
                    {
                        yield return image;
                    }
                }
                var span = inline as Span;
                if (span != null)
                {
                    foreach (var image in FindImages(span.Inlines))
                    {
                        yield return image;
                    }
                }
            }
        }

        private static IEnumerable<Image> ImagesOf(UIElement element)
        {
            // An element that is not itself an Image yields an empty sequence rather than null, so
            // callers can loop over the result without a check.
            var image = element as Image;
            if (image != null)
            {
                yield return image;
            }
        }
    }
}
