/*
 * Checks that Chip's derived touch code and its untouch reset behave as expected, and that copy
 * returns a separate Chip whose field values stay fixed after the live Chip is edited.
 */
using CtorGame;
using Xunit;

namespace CtorGame.Tests
{
    public class ChipTests
    {
        [Fact]
        public void TouchCodesTheReplayIconAndUntouchClearsIt()
        {
            Assert.Equal(0, new Chip().touch);
            Assert.Equal(1, new Chip { added = true }.touch);
            Assert.Equal(2, new Chip { moved = true }.touch);
            var both = new Chip { added = true, moved = true };
            // With both flags set, touch reads 1, so added takes precedence over moved.
            Assert.Equal(1, both.touch);

            both.untouch();
            Assert.False(both.added);
            Assert.False(both.moved);
            Assert.Equal(0, both.touch);
        }

        [Fact]
        public void CopyKeepsRecordedValuesWhenTheLiveChipChanges()
        {
            var live = new Chip { team = Team.Guest, life = 0.5f, duration = 60f, moved = true };
            var recorded = live.copy();

            live.team = Team.Owner;
            live.life = 0.25f;
            live.duration = 30f;
            live.added = true;
            live.moved = false;

            Assert.NotSame(live, recorded);
            Assert.Equal(Team.Guest, recorded.team);
            Assert.Equal(0.5f, recorded.life);
            Assert.Equal(60f, recorded.duration);
            // added was false when copied, so the later true on live must not carry over.
            Assert.False(recorded.added);
            Assert.True(recorded.moved);
        }
    }
}
