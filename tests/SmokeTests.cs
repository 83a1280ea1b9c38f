/*
 * Starts mission one, checks its title and kill counter, shoots an enemy, waits, then expects the
 * counter to rise by one.
 */
using Xunit;

namespace Tests
{
    public class SmokeTests
    {
        [Fact]
        public void MissionOneStartsAndItsFirstEnemyCanBeShotDead()
        {
            // The using block disposes play even when an assertion throws.
            using (Play play = new Play())
            {
                Assert.Equal("Mission 1", play.Text("Mission1Title"));
                play.StartMission("Mission1");
                Assert.Equal("0 / 2", play.Text("Kills"));
                play.Do("shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal("1 / 2", play.Text("Kills"));
            }
        }
    }
}
