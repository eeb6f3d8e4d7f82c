/*
 * Checks that Team.role maps the Owner code to "owner" and every other tested code, including
 * None, to "guest".
 */
using CtorGame;
using Xunit;

namespace CtorGame.Tests
{
    public class TeamTests
    {
        [Fact]
        public void RoleNamesThePortKeysOfEachSide()
        {
            Assert.Equal("owner", new Team { code = Team.Owner }.role);
            Assert.Equal("guest", new Team { code = Team.Guest }.role);
            Assert.Equal("guest", new Team { code = Team.None }.role);
        }
    }
}
