using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Renvavex.SmartCard.MiFare.Desktop;
using Xunit;

namespace Renvavex.SmartCard.Tests
{
    // The reader is the winscard stand-in: a card lies on it while the file named by WINSCARD_STANDIN_CARD exists.
    public class SmartCardTests : IDisposable
    {
        /// <summary>
        /// The Guid makes a fresh card file per run, so a file left over from an earlier run cannot
        /// put a card on the reader.
        /// </summary>
        private static readonly string _card = Path.Combine(Path.GetTempPath(), "card-" + Guid.NewGuid().ToString("N"));
        private readonly BlockingCollection<string> _tags = new BlockingCollection<string>();

        /// <summary>
        /// The static constructor runs before any instance, so the variable is set before the first
        /// reader is created.
        /// </summary>
        static SmartCardTests() => Environment.SetEnvironmentVariable("WINSCARD_STANDIN_CARD", _card);

        public SmartCardTests()
        {
            // xUnit builds a new instance for each test, so each test subscribes anew.
            SmartCardFactory.Create().OnCardReaded += (sender, e) => _tags.Add(e.Tag);
        }

        public void Dispose() => File.Delete(_card);

        private void Present(string uid)
        {
            File.WriteAllText(_card + ".tmp", uid);
            File.Move(_card + ".tmp", _card);
        }

        [Fact]
        public void EachPresentedCardIsReadOnce()
        {
            Present("04A1B2C3D4E5F6");
            Assert.True(_tags.TryTake(out var tag, 5000));
            Assert.Equal("04A1B2C3D4E5F6", tag);
            // A card that stays on the reader must not raise a second event.
            Assert.False(_tags.TryTake(out tag, 700));

            // Lifting the card and waiting lets the reader see it gone, so the same UID counts as
            // a new presentation.
            File.Delete(_card);
            Thread.Sleep(200);
            Present("04A1B2C3D4E5F6");
            Assert.True(_tags.TryTake(out tag, 5000));
            Assert.Equal("04A1B2C3D4E5F6", tag);
        }

        [Fact]
        public void NoCardNoEvent()
        {
            Assert.False(_tags.TryTake(out _, 1200));
        }
    }
}
