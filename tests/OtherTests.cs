/*
 * Checks single gameplay systems inside a started Mission 1 or 3. It covers cover, tutorial hints,
 * the Dialog pop-up and mission call, HUD messages and timers, the reload indicator, crates,
 * reward items, audio settings, rotation, hand IK and achievements. Most tests call component
 * methods directly and count calls through the static events Dialog.YesButton, Dialog.NoButton,
 * GamePlayUI.TimerEvent and GamePlayUI.onClick. Because those events are static, each test removes
 * its handler at the end so that later tests' counts are not affected. Timed behaviour is pinned
 * by checking just before and just after each expected moment.
 */
using System.Collections.Generic;
using Belderix;
using Belderix.Controller;
using UnityEngine;
using Xunit;
using TimerState = Belderix.GamePlayUI.TimerState;

namespace Tests
{
    public class OtherTests
    {
        [Fact]
        public void CoverTakenAtAWallLeftOnMovingFullUnderHighWallAndSetByTrigger()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                CoverSystemControl cover = Play.Find<CoverSystemControl>("Player");
                // The low wall gives partial cover, walking to Rotator drops it, and the high wall
                // gives full cover.
                play.Do("walk LowWallSpot", "wait 0.5");
                Assert.True(cover.Cover && !cover.CoverFull);
                play.Do("walk Rotator", "wait 0.5");
                Assert.False(cover.Cover);
                play.Do("walk HighWallSpot", "wait 0.5");
                Assert.True(cover.Cover && cover.CoverFull);
                // Entering CoverTrigger gives cover with CloseCall some time between 0.3 and 0.6
                // seconds later, and the trigger object is removed.
                play.Do("walk Rotator", "walk CoverTrigger", "wait 0.3");
                Assert.False(cover.Cover || cover.CloseCall);
                play.Do("wait 0.3");
                Assert.True(cover.Cover && cover.CloseCall);
                Assert.Null(GameObject.Find("CoverTrigger"));
            }
        }

        [Fact]
        public void TutorialHintDropsInAndLeavesAfterTenSeconds()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // The controls hint is up one second in. It is still there at 9.8 seconds and gone
                // by 10.3, so it leaves about ten seconds after the mission starts.
                play.Do("wait 1");
                Assert.Equal("Controls", play.Text("HintHeading"));
                Assert.Equal("Choose the shoulder your camera looks over", play.Text("HintText"));
                play.Do("wait 8.8");
                Assert.Equal("Controls", play.Text("HintHeading"));
                play.Do("wait 0.5");
                Assert.Null(play.Text("HintHeading"));
            }
        }

        [Fact]
        public void LargePopUpShowsOnlyTheGivenPartsAndItsYesAndNoFireTheirEvents()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // Show here takes heading, yes label, no label and text, and a null no label hides
                // the No button. Yes fires once and leaves the pop-up open. The second Show keeps
                // the old heading but hides the text and Yes, and its No fires once and closes the
                // pop-up.
                int yes = 0, no = 0;
                Dialog.ButtonClick onYes = () => yes++, onNo = () => no++;
                Dialog.YesButton += onYes;
                Dialog.NoButton += onNo;
                Dialog.Instance.Show("Ammo", "Buy", null, "Out of ammo");
                play.Do("wait 0.1");
                Assert.Equal("Ammo", play.Text("PopUpHeading"));
                Assert.Equal("Out of ammo", play.Text("PopUpText"));
                Assert.Equal("Buy", play.Text("PopUpYesLabel"));
                Assert.Null(play.Text("PopUpNoLabel"));
                play.Do("click PopUpYes");
                Assert.Equal(1, yes);
                Assert.Equal("Ammo", play.Text("PopUpHeading"));
                Dialog.Instance.Show(null, null, "Later");
                Assert.Equal("Ammo", play.Text("PopUpHeading"));
                Assert.Null(play.Text("PopUpText"));
                Assert.Null(play.Text("PopUpYesLabel"));
                play.Do("click PopUpNo");
                Assert.Equal(1, no);
                Assert.Null(play.Text("PopUpHeading"));
                Dialog.YesButton -= onYes;
                Dialog.NoButton -= onNo;
            }
        }

        [Fact]
        public void MissionCallEndsWithNoAfterItsTimeRestartsOnNewCallEndsOnHangUp()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // A 3-second call ends by itself, firing No once between 2.9 and 3.1 seconds, and
                // its object is gone two seconds later.
                int no = 0;
                Dialog.ButtonClick onNo = () => no++;
                Dialog.NoButton += onNo;
                Dialog.Instance.ShowMissionCall("Call", "Meet the contact", 3);
                play.Do("wait 1.5");
                Assert.Equal("Call", play.Text("MissionCallHeading"));
                Assert.Equal("Meet the contact", play.Text("MissionCallText"));
                play.Do("wait 1.4");
                Assert.Equal(0, no);
                play.Do("wait 0.2");
                Assert.Equal(1, no);
                play.Do("wait 2");
                Assert.Null(GameObject.Find("MissionCall"));
                // Showing the call again after two seconds restarts its count, so four seconds
                // over two calls fires no second No. EndPhoneCall ends the call at once with the
                // second No.
                Dialog.Instance.ShowMissionCall("Call", "Again", 3);
                play.Do("wait 2");
                Dialog.Instance.ShowMissionCall("Call", "Again", 3);
                play.Do("wait 2");
                Assert.Equal(1, no);
                Dialog.Instance.EndPhoneCall();
                play.Do("wait 0.1");
                Assert.Equal(2, no);
                play.Do("wait 2");
                Assert.Null(GameObject.Find("MissionCall"));
                Dialog.NoButton -= onNo;
            }
        }

        [Fact]
        public void HudPausesAndResumesAndFirstKillsMessageHidesAfterTenSeconds()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // Pausing hides the kill counter and resuming brings it back. The message raised
                // by the first kill hides between 9.8 and 10.1 seconds after it appears.
                play.Do("click PauseButton");
                Assert.Equal("Paused", play.Text("PausedText"));
                Assert.Null(play.Text("Kills"));
                play.Do("click ResumeButton");
                Assert.Null(play.Text("PausedText"));
                Assert.Equal("0 / 2", play.Text("Kills"));
                play.Do("click RightShoulder", "shoot Enemy(Clone) 100");
                Assert.Equal("next", play.Text("MessageTitle"));
                play.Do("wait 9.8");
                Assert.Equal("next", play.Text("MessageTitle"));
                play.Do("wait 0.3");
                Assert.Null(play.Text("MessageTitle"));
            }
        }

        [Fact]
        public void NewMessageCancelsOldAutoHideAndTimerCountsDownStopsAndCompletes()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                GamePlayUI ui = Play.Find<GamePlayUI>("Canvas");
                // A new message cancels the earlier auto-hide: twelve seconds after the first
                // message, the second is still up, with its title and text trimmed. Passing false
                // keeps a message up past eleven seconds.
                ui.ShowMessage("One", "first");
                play.Do("wait 6");
                ui.ShowMessage(" Two ", " second ");
                play.Do("wait 6");
                Assert.Equal("Two: second", play.Text("MessageTitle") + ": " + play.Text("MessageText"));
                ui.ShowMessage("Stay", "up", false);
                play.Do("wait 11");
                Assert.Equal("Stay", play.Text("MessageTitle"));

                // 3725 seconds is 62 minutes and 5 seconds and shows as 02 : 05, so hours are
                // dropped and only minutes within the hour and seconds appear.
                ui.ShowTimerText(3725);
                Assert.Equal("02 : 05", play.Text("TimerText"));
                // Expected events in order: a 65-second timer ticks once with Continue, showing 01
                // : 04, then StopTimer adds Stop and hides it. A 1-second timer gives Continue
                // then Completed. Starting a 1-second timer while a 5-second one runs gives Next,
                // then the new timer's own Continue and Completed.
                List<TimerState> events = new List<TimerState>();
                GamePlayUI.Timer onTimer = events.Add;
                GamePlayUI.TimerEvent += onTimer;
                ui.StartTimer(65);
                play.Do("wait 0.5");
                Assert.Equal("01 : 04", play.Text("TimerText"));
                ui.StopTimer();
                play.Do("wait 0.1");
                Assert.Null(play.Text("TimerText"));
                ui.StartTimer(1);
                play.Do("wait 1.2");
                Assert.Null(play.Text("TimerText"));
                ui.StartTimer(5);
                play.Do("wait 1");
                ui.StartTimer(1);
                play.Do("wait 1.2");
                Assert.Equal(new[] { TimerState.Continue, TimerState.Stop, TimerState.Continue, TimerState.Completed,
                    TimerState.Continue, TimerState.Next, TimerState.Continue, TimerState.Completed }, events);
                GamePlayUI.TimerEvent -= onTimer;
            }
        }

        [Fact]
        public void ReloadIndicatorGenericButtonAndUiGroupsShowAndHide()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                GamePlayUI ui = Play.Find<GamePlayUI>("Canvas");
                // The reload text appears only while WeaponReload is true.
                ui.WeaponReload(true);
                Assert.Equal("Reloading...", play.Text("ReloadingText"));
                ui.WeaponReload(false);
                Assert.Null(play.Text("ReloadingText"));
                int clicks = 0;
                GamePlayUI.ButtonClick onClick = () => clicks++;
                GamePlayUI.onClick += onClick;
                // GenericButton can be clicked only while ShowButton has shown it; once hidden, Do
                // reports that nothing active has that name. Intro mode hides the player HUD, and
                // Player mode brings the kill counter back.
                ui.ShowButton(null, true);
                play.Do("click GenericButton");
                Assert.Equal(1, clicks);
                ui.ShowButton(null, false);
                Assert.Contains("nothing active is named GenericButton", play.Do("click GenericButton"));
                GamePlayUI.onClick -= onClick;
                ui.ActiveUI(GamePlayUI.Type.Intro);
                Assert.Null(play.Text("Kills"));
                ui.ActiveUI(GamePlayUI.Type.Player);
                Assert.Equal("0 / 2", play.Text("Kills"));
            }
        }

        [Fact]
        public void CrateOpensOnTouchShowsItsPrizeAndIsGoneAtTheNextStart()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // Touching the crate shows its prize, then saves Crate1 as Collected and removes
                // the crate. The saved value keeps the crate away after Restart.
                play.Do("walk Crate", "wait 1.2");
                Assert.Equal("Cash", play.Text("CratePrizeText"));
                play.Do("wait 1");
                Assert.Equal("Collected", PlayerPrefs.GetString("Crate1"));
                Assert.Null(GameObject.Find("Crate"));
                play.Restart();
                play.StartMission("Mission1");
                Assert.Null(GameObject.Find("Crate"));
            }
        }

        [Fact]
        public void RewardItemsPopInOneByOneFlyOffWhenSavedAndCloseClearsThem()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // The reward screen starts inactive, so it is found with GetComponentInChildren
                // including inactive objects and then switched on. Its first reward is added twice
                // to give two items.
                RewardScreen screen = Play.Find<Transform>("Canvas").GetComponentInChildren<RewardScreen>(true);
                screen.gameObject.SetActive(true);
                screen.rewardItems.Add(screen.rewardItems[0]);
                screen.ShowRewardItems();
                // Items appear one at a time: none at 0.9 seconds, one at 1.1 and both at 1.4.
                play.Do("wait 0.9");
                Assert.Equal(0, screen.ItemsList.childCount);
                play.Do("wait 0.2");
                Assert.Equal(1, screen.ItemsList.childCount);
                play.Do("wait 0.3");
                Assert.Equal(2, screen.ItemsList.childCount);
                Assert.Equal("Cash Bonus", play.Text("RewardName"));
                RewardItem cash = screen.ItemsList.GetChild(0).GetComponent<RewardItem>();
                RewardItem gold = screen.ItemsList.GetChild(1).GetComponent<RewardItem>();
                gold.prizeType = MysteryBox.Prize.gold;
                // Saving moves the cash item's image to the top-right corner, ten pixels in, and
                // the gold item's image to 200 below its origin. Closing empties the list and
                // hides the screen.
                cash.SaveInInventory();
                gold.SaveInInventory();
                play.Do("wait 0.6");
                Assert.Equal(new Vector3(Screen.width - 10, Screen.height - 10, 0), cash.itemImage.transform.localPosition);
                Assert.Equal(new Vector3(0, -200, 0), gold.itemImage.transform.localPosition);
                play.Do("click CloseRewards");
                Assert.Equal(0, screen.ItemsList.childCount);
                Assert.Null(GameObject.Find("RewardScreen"));
            }
        }

        [Fact]
        public void SoundFollowsTheSettingsAndAFinishedMissionAddsItsStatistics()
        {
            using (Play play = new Play())
            {
                // Audio settings are changed before the mission starts. The first AudioSource on
                // Globals is expected to carry the music and the second the effects; each is muted
                // while keeping its set volume.
                play.Resume(("M4Purchased", 1), ("UnlockedMission", 3));
                GameData data = Generic.Instance.gameData;
                data.IsMusicOn = false;
                data.MusicVolume = 0.3f;
                data.IsSoundOn = false;
                data.SoundVolume = 0.6f;
                play.StartMission("Mission3");
                AudioSource[] sources = Play.Find<AudioSource>("Globals").GetComponents<AudioSource>();
                Assert.Equal("GamePlay", sources[0].clip.name);
                Assert.True(sources[0].mute && sources[0].volume == 0.3f);
                // Finishing the hostage mission switches the music clip to MissionSuccess and adds
                // one enemy kill and some survival time to the statistics.
                play.Do("shoot Enemy(Clone) 100", "walk Hostage", "wait 10");
                Assert.Equal("MissionSuccess", sources[0].clip.name);
                Assert.True(sources[1].mute && sources[1].volume == 0.6f);
                Assert.Equal(1, data.gameStats.Find(s => s.type == Belderix.Statistics.Type.EnemyKill).value);
                Assert.True(data.gameStats.Find(s => s.type == Belderix.Statistics.Type.SurvivalTime).value > 0);
            }
        }

        [Fact]
        public void RotatingSpinsAtItsSpeedAndIkSetsTheHandGoalsEachFrame()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // The rotator turns 90 degrees per second. The angle difference is wrapped into 0
                // to 360 so that a pass through zero still reads 90.
                Transform rotator = GameObject.Find("Rotator").transform;
                float start = rotator.localEulerAngles.y;
                play.Do("wait 1");
                Assert.Equal(90, (rotator.localEulerAngles.y - start + 360) % 360, 1);
                play.Do("walk Crate");
                // While IK is active, both hand goals sit on the goal objects and the right hand's
                // weight is 1. Turning ikActive off drops that weight to 0 within a tenth of a
                // second.
                Animator animator = Play.Find<Animator>("Player");
                Assert.Equal(GameObject.Find("RightHandGoal").transform.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
                Assert.Equal(GameObject.Find("LeftHandGoal").transform.position, animator.GetIKPosition(AvatarIKGoal.LeftHand));
                Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
                Play.Find<IKControl>("Player").ikActive = false;
                play.Do("wait 0.1");
                Assert.Equal(0, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
            }
        }

        [Fact]
        public void AchievementsCountEachKindAndKeepTheirCounts()
        {
            using (Play play = new Play())
            {
                // Starting mission 3 records 7 weapon picks, and a second start after Restart
                // brings the total to 14, so the saved count keeps adding up. Finishing the
                // mission adds one kill, one rescue and one survival.
                play.Resume(("M4Purchased", 1), ("UnlockedMission", 3));
                play.StartMission("Mission3");
                Assert.Equal(7, PlayerPrefs.GetInt("AchievementWeaponPick"));
                play.Do("shoot Enemy(Clone) 100", "walk Hostage", "wait 10");
                Assert.Equal(1, PlayerPrefs.GetInt("AchievementEnemyKill"));
                Assert.Equal(1, PlayerPrefs.GetInt("AchievementRescueMission"));
                Assert.Equal(1, PlayerPrefs.GetInt("AchievementSurvive"));
                play.Restart();
                play.StartMission("Mission3");
                Assert.Equal(14, PlayerPrefs.GetInt("AchievementWeaponPick"));
            }
        }
    }
}
