/*
 * Checks a value list whose Add returns the index of an equal stored value, or appends the value
 * (null included) and returns its new index; AddAll appends every value, repeats included.
 */
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class DistinctValuesDictionaryTests
    {
        [Fact]
        public void AddKeepsEachValueOnceAndAnswersItsIndex()
        {
            var values = new DistinctValuesDictionary<string>();

            Assert.Equal(0, values.Add("red"));
            Assert.Equal(1, values.Add("blue"));
            Assert.Equal(0, values.Add("red"));
            Assert.Equal(2, values.Add(null));
            Assert.Equal(2, values.Add(null));
            Assert.Equal(new[] { "red", "blue", null }, values.ToArray());
        }

        [Fact]
        public void AddAllKeepsDuplicatesButAddFindsTheFirstPosition()
        {
            var values = new DistinctValuesDictionary<string>();
            values.AddAll(new[] { "a", "b", "a" });

            Assert.Equal(new[] { "a", "b", "a" }, values.ToArray());
            // Add finds the first of the two stored "a" entries, at 0, and a new value goes after
            // all three stored ones, at 3.
            Assert.Equal(0, values.Add("a"));
            Assert.Equal(3, values.Add("c"));
        }
    }
}
