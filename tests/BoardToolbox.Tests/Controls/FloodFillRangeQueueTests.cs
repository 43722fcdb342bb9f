/*
 * Exercises a first-in first-out queue of horizontal fill ranges. Enqueue takes each range by
 * reference, First peeks at the head, Dequeue removes it, and Count follows both. A starting
 * capacity of two forces the storage to grow while ranges are still queued. Dequeue on an empty
 * queue is expected to give back a default range rather than throw.
 */
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class FloodFillRangeQueueTests
    {
        /// <summary>
        /// Makes a range on row y that spans x from y to y + 10, so each range can be told apart by
        /// its row and its ends; for y = 3 that is StartX 3, EndX 13.
        /// </summary>
        private static FloodFillRange Range(int y)
        {
            return new FloodFillRange(y, y + 10, y);
        }

        [Fact]
        public void GivesTheRangesBackInTheOrderTheyWereAdded()
        {
            var queue = new FloodFillRangeQueue();
            for (var y = 1; y <= 3; y++)
            {
                var range = Range(y);
                queue.Enqueue(ref range);
            }

            Assert.Equal(3, queue.Count);
            Assert.Equal(1, queue.First.Y);
            Assert.Equal(1, queue.Dequeue().Y);
            Assert.Equal(2, queue.Dequeue().Y);
            var last = queue.Dequeue();
            Assert.Equal(3, last.StartX);
            Assert.Equal(13, last.EndX);
            Assert.Equal(0, queue.Count);
        }

        [Fact]
        public void GrowingKeepsTheRangesStillQueuedAndTheirOrder()
        {
            var queue = new FloodFillRangeQueue(2);
            var a = Range(1);
            var b = Range(2);
            var c = Range(3);
            var d = Range(4);
            queue.Enqueue(ref a);
            queue.Enqueue(ref b);
            Assert.Equal(1, queue.Dequeue().Y);

            // The tail is at the end of the array: the queue grows, the range already taken out
            // does not come back.
            queue.Enqueue(ref c);
            queue.Enqueue(ref d);

            // Three ranges remain, one left from before the dequeue plus the two added, and they
            // come out in the order they went in.
            Assert.Equal(3, queue.Count);
            Assert.Equal(2, queue.Dequeue().Y);
            Assert.Equal(3, queue.Dequeue().Y);
            Assert.Equal(4, queue.Dequeue().Y);
        }

        [Fact]
        public void AnEmptyQueueGivesAnEmptyRange()
        {
            var queue = new FloodFillRangeQueue(1);
            var a = Range(5);
            queue.Enqueue(ref a);
            queue.Dequeue();

            // The queue is already empty here, so this call returns a range with every field zero
            // and Count stays at zero.
            var none = queue.Dequeue();

            Assert.Equal(0, queue.Count);
            Assert.Equal(0, none.StartX);
            Assert.Equal(0, none.EndX);
            Assert.Equal(0, none.Y);
        }
    }
}
