namespace Torritix.Client.Framework.Helper.Tests
{
    using System.Collections.Generic;
    using Xunit;

    public class PinnedTests
    {
        [Fact]
        public void PinnedArray_WrapsCallersArray()
        {
            var source = new[] { 1, 2, 3 };
            using (var pinned = new PinnedArray<int>(source))
            {
                pinned[1] = 20;

                Assert.Equal(new[] { 1, 20, 3 }, source);
                Assert.Equal(3, pinned.Length);
            }
        }

        [Fact]
        public void PinnedArray_CopyConstructorCopies()
        {
            var source = new[] { 1, 2, 3 };
            using (var original = new PinnedArray<int>(source))
            using (var copy = new PinnedArray<int>(original))
            {
                copy[0] = 10;

                Assert.Equal(1, original[0]);
                Assert.Equal(new[] { 10, 2, 3 }, copy.Data);
            }
        }

        [Fact]
        public void PinnedArray_EqualsByLengthAndElements()
        {
            using (var pinned = new PinnedArray<int>(new[] { 1, 2, 3 }))
            using (var same = new PinnedArray<int>(new[] { 1, 2, 3 }))
            using (var other = new PinnedArray<int>(new[] { 1, 2, 4 }))
            using (var shorter = new PinnedArray<int>(new[] { 1, 2 }))
            {
                Assert.True(pinned.Equals(same));
                Assert.False(pinned.Equals(other));
                Assert.False(pinned.Equals(shorter));
                Assert.False(pinned.Equals(new[] { 1, 2, 3 }));
                Assert.False(pinned.Equals(null));
            }
        }

        [Fact]
        public void PinnedArray_DisposeZeroesDataOnce()
        {
            var source = new[] { 1, 2, 3 };
            var pinned = new PinnedArray<int>(source);

            pinned.Dispose();
            pinned.Dispose();

            Assert.Equal(new[] { 0, 0, 0 }, source);
            Assert.Equal(0, pinned.Length);
            Assert.Null(pinned.Data);
        }

        [Fact]
        public void PinnedString_EqualsByOrdinalContent()
        {
            using (var pinned = new PinnedString("Name"))
            using (var same = new PinnedString("Name"))
            using (var other = new PinnedString("name"))
            {
                Assert.True(pinned.Equals(same));
                Assert.Contains(same, new HashSet<PinnedString> { pinned });
                Assert.True(pinned.Equals("Name"));
                Assert.False(pinned.Equals(other));
                Assert.False(pinned.Equals("name"));
                Assert.False(pinned.Equals(new[] { 'N', 'a', 'm', 'e' }));
                Assert.Equal('a', pinned[1]);
            }
        }

        [Fact]
        public void PinnedString_DisposeTwiceDoesNothing()
        {
            var pinned = new PinnedString("Name");

            pinned.Dispose();
            pinned.Dispose();

            Assert.Equal("Name", pinned.Data);
        }
    }
}
