/*
 * Plays whole missions in a Play session: it shoots, walks to and clicks named objects and waits
 * simulated seconds, then checks HUD text, spawned objects, cash and saved PlayerPrefs. Begin
 * prepares saved state and can start a mission. Won builds on Begin to reach a completed Mission
 * 1, which the result-screen tests start from. Waits are placed around timed events such as
 * intros, message auto-hide, the rescue vehicle, the bomb timer and revives. Each test checks just
 * before and just after the moment an event is due. Tutorial flags saved in PlayerPrefs change
 * which hints and steps appear on later runs.
 */
using System.Linq;
using Belderix;
using Belderix.Enum;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MissionTests
    {
        /// <summary>
        /// Resumes each named key as saved data: UnlockedMission gets 3 and every other key gets 1,
        /// so purchase and tutorial flags are set and assault progress reaches mission 3. With a
        /// null card no mission is started and the session stays in the menu. The caller owns the
        /// returned session and disposes it.
        /// </summary>
        static Play Begin(string card, params string[] saved)
        {
            Play play = new Play();
            play.Resume(saved.Select(key => (key, key == "UnlockedMission" ? 3 : 1)).ToArray());
            if (card != null) play.StartMission(card);
            return play;
        }

        /// <summary>
        /// Starts Mission 1 with SniperTutorial saved, so the tutorial steps are skipped. It kills
        /// both enemies and waits 17 seconds, past the completion delay, leaving the session on the
        /// Mission Complete screen.
        /// </summary>
        static Play Won()
        {
            Play play = Begin("Mission1", "SniperTutorial");
            play.Do("shoot Enemy(Clone) 100", "shoot Enemy(Clone) 100", "wait 17");
            return play;
        }

        [Fact]
        public void SniperMissionOneStartsWithItsIntroThenTheTutorial()
        {
            using (Play play = Begin(null, "AWPPurchased"))
            {
                play.Do("click SniperTab", "click Sniper1");
                // The sniper card loads the sniper handler instead of the mission one and puts the
                // player on that handler's start point, with a demo camera running.
                Assert.Equal(21, GameController.Instance.missionNo);
                Assert.NotNull(GameObject.Find("Sniper1Handler"));
                Assert.Null(GameObject.Find("Mission1Handler"));
                Assert.Equal(GameObject.Find("Sniper1HandlerStart").transform.position, GameObject.Find("Player").transform.position);
                Assert.NotNull(GameObject.Find("DemoCamera"));
                Assert.Null(play.Text("StartTitle"));
                // After five seconds the start panel replaces the demo camera, but the kill
                // counter and the first tutorial hint appear only after StartButton.
                play.Do("wait 5");
                Assert.Equal("Sniper Mission", play.Text("StartTitle"));
                Assert.Equal("Take out the guard, the sniper and the rocket launcher", play.Text("StartDetail"));
                Assert.NotNull(GameObject.Find("MainCamera"));
                Assert.Null(GameObject.Find("DemoCamera"));
                Assert.Null(play.Text("Kills"));
                play.Do("click StartButton", "wait 1");
                Assert.Equal("0 / 3", play.Text("Kills"));
                Assert.Equal("Which shoulder?", play.Text("ControlsText"));
                Assert.Equal("Controls", play.Text("HintHeading"));
                Assert.Null(play.Text("StartTitle"));
            }
        }

        [Fact]
        public void MissionOneTutorialRunsOnceThenKillsAloneOpenTheWaves()
        {
            using (Play play = Begin("Mission1"))
            {
                // Picking the left shoulder stores it on InputControl and moves the hint on to
                // Fire. The tutorial flag is saved only after the second kill, which follows the
                // walk to the Indicator. After Restart the saved flag skips the controls hint, and
                // kills alone finish the waves.
                play.Do("click LeftShoulder", "wait 1");
                Assert.Equal(CameraRig.Shoulder.Left, Play.Find<InputControl>("Player").shoulder);
                Assert.Equal("Fire", play.Text("HintHeading"));
                play.Do("shoot Enemy(Clone) 100", "wait 1", "shoot Enemy(Clone) 100");
                Assert.Equal("1 / 2", play.Text("Kills"));
                Assert.Equal("move to target point", play.Text("MessageText"));
                Assert.Equal("Next", play.Text("HintHeading"));
                Assert.Equal(0, PlayerPrefs.GetInt("SniperTutorial"));
                play.Do("walk Indicator", "shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal("2 / 2", play.Text("Kills"));
                Assert.Equal(1, PlayerPrefs.GetInt("SniperTutorial"));
                play.Restart();
                play.StartMission("Mission1");
                Assert.Null(play.Text("ControlsText"));
                play.Do("shoot Enemy(Clone) 100", "wait 1", "shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal("2 / 2", play.Text("Kills"));
            }
        }

        [Fact]
        public void MissionOneLastWaveSendsTheRescueVehicleAndCompletesTenSecondsLater()
        {
            using (Play play = Begin("Mission1", "SniperTutorial"))
            {
                play.Do("shoot Enemy(Clone) 100");
                // After the first kill exactly one living enemy must remain, or Single throws.
                // That enemy must have spawned near M1Spawn1 and be heading to M1Points0.
                TDKAI_Brain next = Object.FindObjectsOfType<TDKAI_Brain>().Single(b => b.health.health > 0);
                Assert.True(Vector3.Distance(next.transform.position, GameObject.Find("M1Spawn1").transform.position) < 0.5f);
                Assert.Equal("M1Points0", next.waypoint.name);
                Assert.Equal("1 / 2", play.Text("Kills"));
                Assert.Equal("move to target point", play.Text("MessageText"));
                play.Do("shoot Enemy(Clone) 100");
                // The last kill shows Well Done and sends the rescue vehicle from VehicleStart.
                // Six seconds later it is near VehicleStop with its marker shown. At 9.5 seconds
                // the mission is not complete and at 11.5 it is, so completion comes about ten
                // seconds after the last kill.
                Assert.Equal("2 / 2", play.Text("Kills"));
                Assert.Equal("Well Done", play.Text("MessageTitle"));
                Assert.True(Play.Distance("RescueVehicle", "VehicleStart") < 1);
                play.Do("wait 6");
                Assert.True(Play.Distance("RescueVehicle", "VehicleStop") < 2);
                Assert.Equal("Your ride", play.Text("VehicleMarkerText"));
                play.Do("wait 3.5");
                Assert.Null(play.Text("CompleteHeading"));
                play.Do("wait 2");
                Assert.Equal("Mission Complete", play.Text("CompleteHeading"));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MissionTwoOpensTheHeliAtTheRunningTotalThenTheBombTimerDecides(bool planted)
        {
            // The player is made invincible so that only the bomb timer can end the mission. The
            // second kill opens the rocket launcher pick and spawns the heli. Shooting the heli
            // with the RPG equipped gives the third kill, so the heli counts toward the same
            // running total.
            using (Play play = Begin("Mission2", "AK47Purchased", "UnlockedMission"))
            {
                Play.Find<Health>("Player").Invincible = true;
                play.Do("shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal("1 / 3", play.Text("Kills"));
                Assert.Null(GameObject.Find("Heli"));
                play.Do("shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal("PICK ROCKET LAUNCHER", play.Text("BoxTitle"));
                Assert.NotNull(GameObject.Find("Heli"));
                // The weapon type is set directly so that the shot at the heli is made with the
                // RPG.
                GameController.Instance.iv_Type = InventoryType.RPG;
                play.Do("shoot Heli 100");
                Assert.Equal("3 / 3", play.Text("Kills"));
                Assert.Equal("Bomb Plant", play.Text("BoxTopBar"));
                play.Do("wait 0.5");
                // The bomb timer shows 00 : 59 half a second in and 00 : 29 thirty seconds later.
                // With planted true, one more enemy is shot before it runs out, and the mission
                // completes; otherwise it fails.
                Assert.Equal("00 : 59", play.Text("TimerText"));
                play.Do("wait 30");
                Assert.Equal("00 : 29", play.Text("TimerText"));
                if (planted) play.Do("shoot Enemy(Clone) 100");
                play.Do("wait 9");
                // Nine seconds later neither row shows Well Done and the vehicle has not arrived,
                // so only the longer wait settles the outcome.
                Assert.NotEqual("Well Done", play.Text("MessageTitle"));
                Assert.True(Play.Distance("RescueVehicle", "VehicleStart") > 1);
                play.Do("wait 25");
                Assert.Equal(planted ? "Mission Complete" : null, play.Text("CompleteHeading"));
                Assert.Equal(planted ? null : "Mission Failed", play.Text("FailHeading"));
                Assert.Empty(UnityEngine.Engine.Errors);
                if (planted) return;
                // Replaying from the fail screen restarts mission 2 with its demo camera intro.
                play.Do("click FailReplay", "wait 1");
                Assert.Equal(2, GameController.Instance.missionNo);
                Assert.NotNull(GameObject.Find("DemoCamera"));
            }
        }

        [Fact]
        public void SniperMissionOneWavesBringTheDefuseBoxTheSniperTheRocketThenTheEscape()
        {
            using (Play play = Begin("Sniper1", "AWPPurchased"))
            {
                // Sniper mission 1 opens with the defuse box, and each enemy appears only after
                // the previous target is down. The guard kill plus the walk to the Indicator bring
                // SniperEnemy, and that kill brings RpgEnemy. The third kill saves the
                // AssualtTutorial flag.
                Assert.Equal("Defuse Enemy Bomb", play.Text("BoxTopBar"));
                Assert.Null(GameObject.Find("SniperEnemy"));
                play.Do("click RightShoulder", "shoot Guard 100", "wait 1", "walk Indicator");
                Assert.Equal("Sniper", play.Text("MessageTitle"));
                Assert.Null(GameObject.Find("RpgEnemy"));
                play.Do("shoot SniperEnemy 100", "wait 1");
                Assert.Equal("Rocket", play.Text("MessageTitle"));
                play.Do("shoot RpgEnemy 100", "wait 1");
                Assert.Equal("3 / 3", play.Text("Kills"));
                Assert.Equal(1, PlayerPrefs.GetInt("AssualtTutorial"));
                play.Do("wait 6");
                Assert.Equal("Your ride", play.Text("VehicleMarkerText"));
                // Twelve seconds after the last kill the mission is still open. It completes only
                // after the player walks to the vehicle and clicks GenericButton, which advances
                // SniperMission to 2 and leaves assault progress unset.
                play.Do("wait 6");
                Assert.Null(play.Text("CompleteHeading"));
                play.Do("walk RescueVehicle", "click GenericButton", "wait 1.1");
                Assert.Equal("Mission Complete", play.Text("CompleteHeading"));
                Assert.Equal(2, PlayerPrefs.GetInt("SniperMission"));
                Assert.Equal(1, PlayerPrefs.GetInt("UnlockedMission", 1));
            }
        }

        [Fact]
        public void MissionThreeHostageWaveAndItsBonusDividedByTheMissionNumber()
        {
            using (Play play = Begin("Mission3", "M4Purchased", "UnlockedMission"))
            {
                // Mission 3 starts the player at 100 health, where mission 1 starts at 300. One
                // kill brings the hostage wave. Rescuing the hostage completes the mission with a
                // 433 bonus, added to the 1000 reward and the 1000 starting cash.
                Assert.Equal("100", play.Text("Health"));
                play.Do("shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal("Hostage", play.Text("MessageTitle"));
                Assert.Equal("Rescue civilian before time out..", play.Text("MessageText"));
                play.Do("walk Hostage", "wait 9");
                Assert.Equal("433", play.Text("CompleteBonus"));
                Assert.Equal(1000 + 1000 + 433, Generic.Instance.Cash);
            }
        }

        [Fact]
        public void MissionCompleteShowsTheResultPaysUnlocksAndGoesHome()
        {
            using (Play play = Won())
            {
                // The result screen pads the number and enemy count to two digits and shows the
                // 05:00 limit and a completion time under a minute. Cash grows by the 500 reward
                // and the 600 bonus and XP by 100. Mission 2 unlocks, the first stat counts the
                // two kills, and the second is above 10 after the run.
                Assert.Equal("01", play.Text("CompleteNo"));
                Assert.Equal("Clear the yard and learn the controls", play.Text("CompleteDetail"));
                Assert.Equal("02", play.Text("CompleteEnemies"));
                Assert.Equal("100", play.Text("CompleteXp"));
                Assert.Equal("500", play.Text("CompleteCash"));
                Assert.Equal("600", play.Text("CompleteBonus"));
                Assert.Equal("05:00", play.Text("CompleteTime"));
                Assert.Matches("^00:[0-5][0-9]$", play.Text("CompleteCompletionTime"));
                Assert.Equal(1000 + 500 + 600, Generic.Instance.Cash);
                Assert.Equal(100, Generic.Instance.Xp);
                Assert.Equal(2, PlayerPrefs.GetInt("UnlockedMission"));
                Assert.Equal(2, Generic.Instance.gameData.gameStats[0].value);
                Assert.True(Generic.Instance.gameData.gameStats[1].value > 10);
                Assert.Empty(UnityEngine.Engine.Errors);
                // Going home shows the menu with mission 2 unlocked.
                play.Do("click CompleteHome");
                Assert.Equal("Mission 2", play.Text("Mission2Title"));
                Assert.Null(play.Text("Mission2LockText"));
            }
        }

        [Fact]
        public void DoubleRewardPaysTheMissionCashAgainOnYesOnly()
        {
            using (Play play = Won())
            {
                // Only BoxPositive pays. Declining or exiting leaves the 2100 from Won, while
                // accepting adds the 500 reward again for 2600 and doubles the shown cash to 1000.
                play.Do("click DoubleReward");
                Assert.Equal("Double Reward", play.Text("BoxTitle"));
                Assert.Equal("Yes", play.Text("BoxPositiveLabel"));
                play.Do("click BoxNegative");
                Assert.Null(play.Text("BoxTitle"));
                play.Do("click DoubleReward", "click BoxExit");
                Assert.Null(play.Text("BoxTitle"));
                Assert.Equal(2100, Generic.Instance.Cash);
                play.Do("click DoubleReward", "click BoxPositive");
                Assert.Null(play.Text("BoxTitle"));
                Assert.Equal(2600, Generic.Instance.Cash);
                Assert.Equal("1000", play.Text("CompleteCash"));
                // Replay restarts the mission, and after five seconds its start panel is showing.
                play.Do("click CompleteReplay", "wait 5");
                Assert.Equal("Mission", play.Text("StartTitle"));
            }
        }

        [Fact]
        public void MissionFailsWhenTheReviveRunsOut()
        {
            using (Play play = Begin("Mission1"))
            {
                // Dying starts a revive countdown. The fail screen is not shown nine seconds later
                // but is shown by fourteen; it repeats the mission details and adds no cash.
                play.Do("shoot Player 1000", "wait 9");
                Assert.Null(play.Text("FailHeading"));
                play.Do("wait 5");
                Assert.Equal("Mission Failed", play.Text("FailHeading"));
                Assert.Equal("01", play.Text("FailNo"));
                Assert.Equal("Clear the yard and learn the controls", play.Text("FailDetail"));
                Assert.Equal("02", play.Text("FailEnemies"));
                Assert.Equal("05:00", play.Text("FailTime"));
                Assert.Matches("^00:[0-5][0-9]$", play.Text("FailCompletionTime"));
                Assert.Equal(1000, Generic.Instance.Cash);
                play.Do("click FailHome");
                Assert.Equal("Mission 1", play.Text("Mission1Title"));
            }
        }

        [Fact]
        public void WatchingTheVideoRevivesThePlayerAtFullHealth()
        {
            using (Play play = Begin("Mission1"))
            {
                // The revive timer starts at 10 and counts down in whole seconds, reaching 7 after
                // three. Watching the video removes it, and twelve seconds later the player is
                // back at 300 health with no failure.
                play.Do("shoot Player 1000");
                Assert.Equal("0", play.Text("Health"));
                Assert.Equal("10", play.Text("ReviveTimer"));
                play.Do("wait 3");
                Assert.Equal("7", play.Text("ReviveTimer"));
                play.Do("click WatchVideo");
                Assert.Null(play.Text("ReviveTimer"));
                play.Do("wait 12");
                Assert.Equal("300", play.Text("Health"));
                Assert.Null(play.Text("FailHeading"));
            }
        }

        [Fact]
        public void HealthPackRefillsHealthOnceAtAQuarterOrLess()
        {
            using (Play play = Begin("Mission1"))
            {
                // From 300, a hit of 100 leaves 200 and fills the bar to two thirds. A further 125
                // leaves 75, a quarter of 300, and the single health pack refills to 300 within
                // 1.1 seconds and leaves none. A second drop to 75 stays at 75 because the pack is
                // used up.
                Assert.Equal("300", play.Text("Health"));
                play.Do("shoot Player 100");
                Assert.Equal("200", play.Text("Health"));
                Assert.Equal(2f / 3, Play.Find<UnityEngine.UI.Image>("HealthBar").fillAmount, 3);
                play.Do("shoot Player 125");
                Assert.Equal("75", play.Text("Health"));
                play.Do("wait 1.1");
                Assert.Equal("300", play.Text("Health"));
                Assert.Equal(0, Generic.Instance.ivDetail.getCurrentDetail(InventoryType.HealthPack).amount);
                play.Do("shoot Player 225", "wait 2");
                Assert.Equal("75", play.Text("Health"));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheFirstOfFailAndCompleteWins(bool dieFirst)
        {
            // Whichever comes first of death and the last kill decides the outcome. Dying first
            // fails the mission even though both enemies die afterwards, and killing both first
            // completes it despite the later death.
            using (Play play = Begin("Mission1", "SniperTutorial"))
            {
                if (dieFirst) play.Do("shoot Player 1000");
                play.Do("shoot Enemy(Clone) 100", "wait 1", "shoot Enemy(Clone) 100", "wait 1");
                if (!dieFirst) play.Do("shoot Player 1000");
                play.Do("wait 14");
                Assert.Equal(dieFirst ? null : "Mission Complete", play.Text("CompleteHeading"));
                Assert.Equal(dieFirst ? "Mission Failed" : null, play.Text("FailHeading"));
            }
        }
    }
}
