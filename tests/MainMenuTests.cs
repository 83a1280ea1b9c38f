/*
 * Exercises the main menu and the saved progress behind it through xUnit tests. Each test drives a
 * Play session: it clicks named objects and reads back their text, scale, sprite, fill and scroll
 * position. Mission cards, the detail box, gun offers, the free-item claim and the upgrade box are
 * checked on screen. The GameData tests call MissionCompleted, UnlockedMission and
 * UpdateStatistics directly and compare the results with PlayerPrefs. Persistence is tested by
 * changing a value and then calling Restart, so a check made after a restart passes only if the
 * value was saved and not just kept in memory.
 */
using Belderix;
using Belderix.Enum;
using Belderix.Statistics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        /// <summary>
        /// Reads a card's local scale. The tests expect the selected card at Vector3.one and the
        /// other cards shrunk to 0.85 on x.
        /// </summary>
        static Vector3 Scale(string card)
        {
            return Play.Find<Transform>(card).localScale;
        }

        /// <summary>
        /// Returns the sprite name of the object named by the card name plus Selector. The tests
        /// expect CardSelected on the highest unlocked card of the shown list and CardUnselected on
        /// the rest.
        /// </summary>
        static string Selector(string card)
        {
            return Play.Find<Image>(card + "Selector").sprite.name;
        }

        [Fact]
        public void MissionListShowsCardsLocksLaterOnesAndKeepsProgressAfterRestart()
        {
            // The using block disposes the session when the test ends, whether or not an assertion
            // fails.
            using (Play play = new Play())
            {
                // Mission 1 shows its reward, enemy count and a time limit formatted as minutes
                // and seconds. These tests treat a null Text as the label not being shown.
                Assert.Equal("Mission 1", play.Text("Mission1Title"));
                Assert.Equal("500", play.Text("Mission1Cash"));
                Assert.Equal("100", play.Text("Mission1Xp"));
                Assert.Equal("2", play.Text("Mission1Enemies"));
                Assert.Equal("05:00", play.Text("Mission1Time"));
                Assert.Null(play.Text("Mission1LockText"));
                Assert.Equal("Locked", play.Text("Mission2LockText"));
                // A locked card does not open; the message returned by Do is searched for the lock
                // notice.
                Assert.Contains("Mission2 is locked", play.Do("click Mission2"));
                Assert.Equal(Vector3.one, Scale("Mission1"));
                Assert.Equal("CardSelected", Selector("Mission1"));
                Assert.Equal(0.85f, Scale("Mission2").x);
                Assert.Equal("CardUnselected", Selector("Mission2"));

                // Completing mission 1 unlocks mission 2. Restart makes the menu rebuild from
                // saved progress, so the lock labels and the selected card must follow the new
                // highest unlocked mission.
                Generic.Instance.gameData.MissionCompleted(1);
                play.Restart();
                // One second passes before the selection, the completed card's full fill and the
                // scroll position are read.
                play.Do("wait 1");
                Assert.Null(play.Text("Mission2LockText"));
                Assert.Equal("Locked", play.Text("Mission3LockText"));
                Assert.Equal(Vector3.one, Scale("Mission2"));
                Assert.Equal("CardSelected", Selector("Mission2"));
                Assert.Equal("CardUnselected", Selector("Mission1"));
                Assert.Equal(1f, Play.Find<Image>("Mission1Fill").fillAmount);
                Assert.Equal(0.055f, Play.Find<ScrollRect>("AssaultMissionsScroll").horizontalNormalizedPosition, 3);
            }
        }

        [Fact]
        public void DetailBoxShowsTheMissionWithPlayOrLockAndHides()
        {
            using (Play play = new Play())
            {
                // ShowDetail is called directly with a hand-built mission, so the box shows
                // exactly what that object holds: No 2 is padded to 02, and Time 420 seconds is
                // shown as 07:00.
                MissionSelection selection = Play.Find<MissionSelection>("AssaultMissions");
                MissionDetail.Mission mission = new MissionDetail.Mission { No = 2, Title = "Mission", Detail = "Van", Cash = 800, Xp = 200, Enemy = 3, Time = 420, Gun = InventoryType.AK47 };
                selection.ShowDetail(mission);
                // One frame is run before the labels are read for the first time.
                Engine.RunFrames(1);
                Assert.Equal("02", play.Text("DetailNo"));
                Assert.Equal("Van", play.Text("DetailText"));
                Assert.Equal("800", play.Text("DetailCash"));
                Assert.Equal("AK47", play.Text("DetailGun"));
                Assert.Equal("07:00", play.Text("DetailTime"));
                Assert.Equal("Locked", play.Text("DetailLockedLabel"));
                Assert.Null(play.Text("DetailPlayLabel"));
                // Showing a mission also stores that very object as the selected mission, which is
                // checked by reference.
                Assert.Same(mission, Generic.Instance.gameData.SelectedMission);

                // With IsUnLocked set, the same box swaps the Locked label for Play without
                // another frame.
                mission.IsUnLocked = true;
                selection.ShowDetail(mission);
                Assert.Equal("Play", play.Text("DetailPlayLabel"));
                Assert.Null(play.Text("DetailLockedLabel"));

                play.Do("click DetailClose");
                Assert.Null(play.Text("DetailNo"));
            }
        }

        [Fact]
        public void PlayingAnUnlockedMissionWithItsGunOwnedLoadsGameplay()
        {
            using (Play play = new Play())
            {
                // Mission 1 is unlocked at the start and its gun counts as owned, so one click
                // loads the Gameplay scene with no errors logged.
                play.Do("click Mission1");
                Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
                Assert.Equal(1, Generic.Instance.gameData.SelectedMission.No);
                Assert.Empty(Engine.Errors);
            }
        }

        /// <summary>
        /// Each row saves progress up to the card's mission, so the card is unlocked but its gun is
        /// not owned. Mission 2's gun costs 800: the starting 1000 covers it, leaving 200, and
        /// Gameplay loads. Mission 3's gun costs 5000: cash stays at 1000, the scene stays MainMenu
        /// and the offer text changes to Not Enough Cash.
        /// </summary>
        [Theory]
        [InlineData("Mission2", 2, "Cash :800", "Gameplay", 200)]
        [InlineData("Mission3", 3, "Cash :5000", "MainMenu", 1000)]
        public void AGunNotOwnedIsOfferedAndCashBuysItOnlyWhenEnough(string card, int no, string price, string scene, int cash)
        {
            using (Play play = new Play())
            {
                // Resume takes key and value pairs; here the saved unlocked mission is set to the
                // row's number.
                play.Resume(("UnlockedMission", no));
                play.Do("click " + card);
                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
                Assert.Equal(price, play.Text("OfferBuyText"));

                play.Do("click OfferBuy");
                Assert.Equal(scene, SceneManager.GetActiveScene().name);
                Assert.Equal(cash, Generic.Instance.Cash);
                // The gun must be marked purchased exactly when the purchase went through, which
                // is the row where Gameplay loaded.
                Assert.Equal(scene == "Gameplay", Generic.Instance.ivDetail.getCurrentDetail(Generic.Instance.gameData.SelectedMission.Gun).purchased);
                if (scene == "MainMenu")
                {
                    Assert.Equal("Not Enough Cash", play.Text("OfferBuyText"));
                    play.Do("click OfferClose");
                    Assert.Null(play.Text("OfferTitle"));
                }
                Assert.Empty(Engine.Errors);
            }
        }

        [Fact]
        public void FreeItemIsOfferedOnceAndClaimingOwnsItAfterRestart()
        {
            using (Play play = new Play())
            {
                // Screen gives the visible labels as name and value text. The claim offer is
                // checked with Contains, and the upgrade stats are counted by splitting on
                // UpgradeStat:, where two stats give three pieces.
                string screen = play.Screen();
                Assert.Contains("ClaimName: Famas", screen);
                Assert.Contains("ClaimDetail: Burst-fire bullpup rifle", screen);
                Assert.Contains("ClaimPrice: 1200", screen);
                Assert.Contains("ClaimAmountTitle: Ammo", screen);
                Assert.Contains("ClaimAmount: 45", screen);
                Assert.Equal(2, screen.Split("UpgradeStat:").Length - 1);
                Assert.Contains("UpgradeStat: FireRate", screen);

                // Claiming hides the offer. After Restart the Famas is still purchased and is not
                // offered again, which shows the claim was saved.
                play.Do("click ClaimButton");
                Assert.Null(play.Text("ClaimName"));
                play.Restart();
                Assert.True(Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Famas).purchased);
                Assert.Null(play.Text("ClaimName"));

                // With mission 2 unlocked, the next free item offered is the RPG.
                play.Resume(("UnlockedMission", 2));
                Assert.Equal("RPG", play.Text("ClaimName"));
            }
        }

        [Fact]
        public void UpgradeBoxClosesOnExitAndNegativeAndPositivePaysOnceAndKeeps()
        {
            using (Play play = new Play())
            {
                // The first UpgradeButton opens the Damage box. BoxExit and BoxNegative both close
                // it without buying.
                play.Do("click UpgradeButton");
                Assert.Equal("Damage", play.Text("BoxTitle"));
                play.Do("click BoxExit");
                Assert.Null(play.Text("BoxTitle"));
                play.Do("click UpgradeButton", "click BoxNegative");
                Assert.Null(play.Text("BoxTitle"));

                // A trailing 2 in the click selects the second UpgradeButton, whose box is
                // FireRate.
                play.Do("click UpgradeButton 2");
                Assert.Equal("FireRate", play.Text("BoxTitle"));
                // Accepting takes 100 of the 1000 starting cash and shows 50 as the new value. The
                // same value after Restart shows the upgrade was saved.
                play.Do("click BoxPositive");
                Assert.Null(play.Text("BoxTitle"));
                Assert.Contains("UpgradeValue: 50", play.Screen());
                Assert.Equal(900, Generic.Instance.Cash);

                play.Restart();
                Assert.Contains("UpgradeValue: 50", play.Screen());
            }
        }

        [Fact]
        public void UpgradeWithTooLittleCashSaysSoInTheBoxAndChargesNothing()
        {
            using (Play play = new Play())
            {
                // Cash written straight to PlayerPrefs is what Generic.Instance.Cash reports. At
                // 50 the upgrade fails: the box text says so and includes =50, nothing is charged
                // and Damage stays at 30.
                PlayerPrefs.SetInt("Cash", 50);
                play.Do("click UpgradeButton", "click BoxPositive");
                Assert.Contains("not enough cash", play.Text("BoxDetail"));
                Assert.Contains("=50", play.Text("BoxDetail"));
                Assert.Equal(50, Generic.Instance.Cash);
                Assert.Equal("30", play.Text("UpgradeValue"));

                play.Do("click BoxExit");
                // With 1000 saved, the same upgrade goes through and charges 100.
                PlayerPrefs.SetInt("Cash", 1000);
                play.Do("click UpgradeButton", "click BoxPositive");
                Assert.Equal(900, Generic.Instance.Cash);
            }
        }

        [Fact]
        public void SniperListFollowsSniperProgressNotAssault()
        {
            using (Play play = new Play())
            {
                // Assault progress is set to 3 while sniper progress stays at its start, so the
                // sniper list must still select Sniper1.
                play.Resume(("UnlockedMission", 3));
                play.Do("click SniperTab");
                // The sniper tab sets the game type to Sniper and hides the assault cards.
                Assert.Equal(GameType.Sniper, Generic.Instance.gameData.gameType);
                Assert.Null(play.Text("Sniper1LockText"));
                Assert.Equal("CardSelected", Selector("Sniper1"));
                Assert.Null(play.Text("Mission1Title"));

                // Passing true completes sniper mission 1. Switching tabs rebuilds the sniper
                // list, where Sniper1 is now unselected and shrunk, while the assault list still
                // selects Mission3.
                Generic.Instance.gameData.MissionCompleted(1, true);
                play.Do("click AssaultTab", "click SniperTab");
                Assert.Equal("CardUnselected", Selector("Sniper1"));
                Assert.Equal(0.85f, Scale("Sniper1").x);
                play.Do("click AssaultTab");
                Assert.Equal("CardSelected", Selector("Mission3"));
            }
        }

        [Fact]
        public void AssaultUnlocksNextOnlyFromTheHighestAndNeverPastTheLast()
        {
            using (Play play = new Play())
            {
                // Completing a mission unlocks the one after it only when that beats the current
                // value. Repeating mission 1 leaves 2, and completing 2 then 3 stops at 3, the
                // last mission; the saved key always matches the property.
                GameData data = Generic.Instance.gameData;
                data.MissionCompleted(1);
                Assert.Equal(2, data.UnlockedMission);
                Assert.Equal(2, PlayerPrefs.GetInt("UnlockedMission"));
                data.MissionCompleted(1);
                Assert.Equal(2, data.UnlockedMission);
                data.MissionCompleted(2);
                data.MissionCompleted(3);
                Assert.Equal(3, data.UnlockedMission);
                Assert.Equal(3, PlayerPrefs.GetInt("UnlockedMission"));
            }
        }

        [Fact]
        public void SniperProgressSavesNextNeverGoesDownAndIsReadInSniperMode()
        {
            using (Play play = new Play())
            {
                GameData data = Generic.Instance.gameData;
                // Sniper completions save the next number under SniperMission: completing 4 saves
                // 5, and completing 2 afterwards does not lower it. UnlockedMission reads assault
                // progress, still 1, until gameType becomes Sniper; then it reads 5.
                data.MissionCompleted(4, true);
                data.MissionCompleted(2, true);
                Assert.Equal(5, PlayerPrefs.GetInt("SniperMission"));
                Assert.Equal(1, data.UnlockedMission);
                data.gameType = GameType.Sniper;
                Assert.Equal(5, data.UnlockedMission);
            }
        }

        [Fact]
        public void StatisticAddsToTheFirstStatOfItsType()
        {
            using (Play play = new Play())
            {
                // A second EnemyKill stat is appended. Both updates land on the first EnemyKill
                // entry at index 0, so 3 plus 2 gives 5, and the next two entries stay at 0.
                GameData data = Generic.Instance.gameData;
                data.gameStats.Add(new StatsData { type = Type.EnemyKill });
                data.UpdateStatistics(Type.EnemyKill, 3);
                data.UpdateStatistics(Type.EnemyKill, 2);
                Assert.Equal(5, data.gameStats[0].value);
                Assert.Equal(0, data.gameStats[1].value);
                Assert.Equal(0, data.gameStats[2].value);
            }
        }
    }
}
