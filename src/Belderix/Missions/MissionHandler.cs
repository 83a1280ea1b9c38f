/*
 * Runs a mission as an ordered list of waves. StartGame resets the counters, totals the enemies of
 * all waves and calls ShowNext. ShowNext broadcasts the wave index, sets up the current wave by
 * its type, places the indicator and then advances currentWave. EnemyKilled counts kills against a
 * running threshold; when the threshold is met it ends the wave through the bomb timer, by marking
 * the next point, or by calling ShowNext directly. When currentWave reaches maxWaves, ShowNext
 * hides the indicator and completes the mission ten seconds later. Between calls, currentWave
 * points one past the wave in progress, so the running wave is waves[currentWave - 1].
 */
using System.Collections.Generic;
using UnityEngine;
using Belderix;
using Belderix.Achievements;
using UnityEngine.UI;

namespace Belderix.Missions
{
    public class MissionHandler : MonoBehaviour
    {

        [Header("--------------Enemy-----------")]
        [SerializeField] GameObject indicator;
        /// <summary>
        /// Counts kills over the whole mission and is never reset per wave, to match the cumulative
        /// nextWaveCount.
        /// </summary>
        [SerializeField] int killedEnemies;
        [SerializeField] int totalEnemies;

        [Header("--------------Start-----------")]
        [SerializeField] Transform playerStartTransform;
        [SerializeField] bool startIndicator;


        [Header("--------------Mission Complete-----------")]
        [SerializeField] MissionRescueVehicle rescueVehicle;
        [SerializeField] Transform vehicleStartPoint;
        [SerializeField] Transform vehicleCompletePoint;
        /// <summary>
        /// When set, RescueVehicle sends the vehicle as the last wave starts, not only after all
        /// waves.
        /// </summary>
        [SerializeField] bool OnLastWaveRescue;

        [Header("--------------Enemy Waves-----------")]
        [SerializeField] List<Wave> waves;
        /// <summary>
        /// Overwritten with waves.Count by StartGame.
        /// </summary>
        public int maxWaves = 1;
        public int currentWave;
        /// <summary>
        /// Running total of enemies in every counted wave started so far. With Simple waves of 3
        /// and 4 enemies, the threshold is 3 during the first wave and 7 during the second.
        /// </summary>
        public int nextWaveCount;
        GamePlayUI UI;
        GameBox.Parameters parameters;

        /// <summary>
        /// Filled through AddEnemy. Every kill alerts each entry that is not yet alert.
        /// </summary>
        [SerializeField] List<TDKAI_Brain> AIList = new List<TDKAI_Brain>();
        public void EnemyKilled()
        {
            killedEnemies++;
            // Uses >= so that extra kills beyond the threshold, for example from placed sniper
            // enemies, still advance the wave. A bomb-plant wave is ended through its timer: the
            // kill stops it, and the timer's Stop event moves on to the next wave.
            if (killedEnemies >= nextWaveCount)
            {
                // Needs ShowNext to have run at least once, so that currentWave is at least 1.
                if (waves[currentWave - 1].currentType == WaveType.BombPlant)
                {
                    UI.StopTimer();
                }
                // Once every wave has started there is no next point, so the mission ends.
                else if (GameController.Instance.IsTutorialCompleted || currentWave >= maxWaves)
                {
                    // Once the tutorial is done, the next wave starts at once. Otherwise
                    // MoveToNextPoint runs, and ReachedOnPoint starts the wave when the player
                    // arrives.
                    ShowNext();
                }
                else
                {
                    MoveToNextPoint();
                }
            }
            // No wave runs and UI is unassigned until StartGame, so a kill reported before it throws.
            UI.ShowEnemyKill(killedEnemies, totalEnemies);

            if (AchievementsManager.Instance)
            {
                AchievementsManager.Instance.UpdateAchievements(Type.EnemyKill, 1);
            }
            AlertFriends();
        }

        public int KillCount
        {
            get
            {
                return killedEnemies;
            }

        }
        void MoveToNextPoint()
        {
            // Marks the Fire tutorial step as done.
            GameController.Instance.TutorialCompleted(GameTutorial.StepType.Fire);
            UI.ShowMessage("next", "move to target point", true);
            // currentWave has already been advanced by ShowNext, so this marks the next wave's
            // point. EnemyKilled calls this only while a wave is still to come.
            ShowWaveIndicator(waves[currentWave].indicatorPoint);
        }

        /// <summary>
        /// Must run before any kill is reported, since it assigns UI and sets up the first wave.
        /// </summary>
        public void StartGame()
        {
            killedEnemies = 0;
            currentWave = 0;
            nextWaveCount = 0;
            totalEnemies = getMissionEnemies;
            maxWaves = waves.Count;
            UI = GameController.Instance.gameplayUI;
            if (UI != null)
            {
                UI.ShowEnemyKill(killedEnemies, totalEnemies);
            }

            // Sets up wave 0 and leaves currentWave at 1.
            ShowNext();
        }
        /// <summary>
        /// Sums the enemies of every wave, including bomb-plant waves whose enemies are not added
        /// to nextWaveCount. For waves of 3, 2 and 4, the result is 9.
        /// </summary>
        int getMissionEnemies
        {
            get
            {
                int count = 0;
                foreach (Wave wave in waves)
                {
                    count += wave.waveEnemies.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// &amp;&amp; binds before ||, so this reads as (OnLastWaveRescue and last wave starting)
        /// or all waves started. It is called before currentWave is advanced: with 3 waves,
        /// starting index 2 gives 2 + 1 == 3. RescueMission ignores repeated calls.
        /// </summary>
        void RescueVehicle()
        {
            if (OnLastWaveRescue && currentWave + 1 == maxWaves || (currentWave >= maxWaves))
            {
                rescueVehicle.RescueMission(vehicleStartPoint, vehicleCompletePoint);
            }
        }


        [System.Serializable]
        public class Wave
        {
            [SerializeField] string name;
            public WaveType currentType;
            public Transform indicatorPoint;
            public Transform wayPointParent;
            public List<WaveEnemy> waveEnemies;
        }


        [System.Serializable]
        public class WaveEnemy
        {
            [SerializeField] string name;
            public Transform spawnPoint;
            public GameObject enemyPrefab;
        }


        public enum WaveType { Simple, BombPlant, BombDefuse, Hostage, Escape, Sniper, RPG, DestroyHeli }

        void ShowNext()
        {
            // Broadcast before the end check, so listeners also receive the value maxWaves.
            // PlayerFriend ignores indexes past its routes.
            GameController.Instance.OnWaveIndex(currentWave);

            if (currentWave >= maxWaves)
            {
                // Only a mission whose last wave was Simple, Sniper or RPG gets the SUV message
                // and the rescue vehicle.
                if (waves[currentWave - 1].currentType == WaveType.Simple || waves[currentWave - 1].currentType == WaveType.Sniper || waves[currentWave - 1].currentType == WaveType.RPG)
                {

                    UI.ShowMessage("Well Done ", " Freind  reached for your help in SUV", false);
                    RescueVehicle();
                }

                indicator.gameObject.SetActive(false);
                // Invoked by name, so the method name must stay AutoCompleteMission.
                Invoke("AutoCompleteMission", 10);
                return;
            }
            switch (waves[currentWave].currentType)
            {
                case WaveType.Simple:
                    // Simple waves instantiate fresh enemies from their prefabs and raise the kill
                    // threshold by that wave's count.
                    nextWaveCount += waves[currentWave].waveEnemies.Count;
                    ShowWaveEnemy();
                    // The first wave shows no message.
                    if (currentWave > 0)
                    {
                        UI.ShowMessage("next", "move to target point", true);
                    }
                    break;
                case WaveType.BombPlant:
                    parameters = new GameBox.Parameters { Title = "Bomb", TopBar = "Bomb Plant", Positive = null, Negative = null, Icon = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Bomb).ivSprite, Detail = "Plant bomb on target point wiht in 45 seconds " };
                    GameController.Instance.gameBox.Show(parameters);
                    // Subscribed here and removed in the handler or at destroy. The wave ends
                    // through a timer event: a kill at the running total stops the timer (Stop,
                    // next wave), and a time-out (Completed) fails the mission.
                    GamePlayUI.TimerEvent += GamePlayUI_TimerEvent;
                    UI.StartTimer(60);
                    break;
                case WaveType.BombDefuse:
                    parameters = new GameBox.Parameters { Title = "Defuse Kit", TopBar = "Defuse Enemy Bomb", Positive = null, Negative = null, Icon = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.DefuseKit).ivSprite, Detail = "defuse enemy bomb befor it blast " };
                    GameController.Instance.gameBox.Show(parameters);
                    break;
                case WaveType.Hostage:
                    UI.ShowMessage("Hostage", " Rescue civilian before time out..", true);
                    break;
                case WaveType.Sniper:
                    UI.ShowMessage("Sniper", "Kill sniper Enemy Befor you reach at target point", true);
                    nextWaveCount += waves[currentWave].waveEnemies.Count;
                    // Sniper, RPG and DestroyHeli waves activate objects already in the scene
                    // instead of instantiating them. Null entries are skipped but still counted in
                    // the threshold.
                    foreach (WaveEnemy wave in waves[currentWave].waveEnemies)
                    {
                        if (wave.enemyPrefab != null)
                            wave.enemyPrefab.SetActive(true);
                    }
                    break;
                case WaveType.RPG:
                    UI.ShowMessage("Rocket", "Kill Rocket launcher Enemy Befor you reach at target point", true);
                    nextWaveCount += waves[currentWave].waveEnemies.Count;
                    foreach (WaveEnemy wave in waves[currentWave].waveEnemies)
                    {
                        if (wave.enemyPrefab != null)
                            wave.enemyPrefab.SetActive(true);
                    }
                    break;
                case WaveType.DestroyHeli:
                    parameters = new GameBox.Parameters { Title = "PICK ROCKET LAUNCHER", TopBar = "PICK ROCKET LAUNCHER", Positive = null, Negative = null, Icon = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.RPG).ivSprite, Detail = "Pick Rocket Launcher and destroy enemy Helicopter" };
                    GameController.Instance.gameBox.Show(parameters);
                    nextWaveCount += waves[currentWave].waveEnemies.Count;
                    foreach (WaveEnemy wave in waves[currentWave].waveEnemies)
                    {
                        if (wave.enemyPrefab != null)
                            wave.enemyPrefab.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
            // Placed before the increment, so while wave 0 is being set up currentWave is 0, and
            // ShowWaveIndicator keeps the marker hidden unless startIndicator is set.
            ShowWaveIndicator(waves[currentWave].indicatorPoint);

            RescueVehicle();
            currentWave++;
        }

        void OnDestroy()
        {
            // The timer event is static, so a scene left during the bomb plant must not keep this
            // handler.
            GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
        }

        /// <summary>
        /// Completes the mission and reports an AutoCompleted custom event for the current mission
        /// number.
        /// </summary>
        void AutoCompleteMission()
        {
            CancelInvoke("AutoCompleteMission");
            GameController.Instance.OnMissionCompleted();
            AdsManager.Instance.SetCustomEvent(GameController.Instance.missionNo, "AutoCompleted");
        }

        /// <summary>
        /// Next and Stop both start the next wave. Completed fails the mission. Every handled case
        /// unsubscribes first, so one timer ends the wave only once.
        /// </summary>
        private void GamePlayUI_TimerEvent(GamePlayUI.TimerState type)
        {
            print("tIMER cALL" + type.ToString());
            switch (type)
            {
                case GamePlayUI.TimerState.Completed:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    AdsManager.Instance.SetLevelFailedProblem(Generic.Instance.gameData.SelectedMission.No, "Bomb Planting Time Over");
                    GameController.Instance.OnMissionFailed();
                    break;
                case GamePlayUI.TimerState.Next:
                case GamePlayUI.TimerState.Stop:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    ShowNext();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only before the tutorial is completed. After that, EnemyKilled starts the next wave
        /// itself.
        /// </summary>
        public void ReachedOnPoint()
        {
            if (!GameController.Instance.IsTutorialCompleted)
            {
                GameController.Instance.TutorialCompleted(GameTutorial.StepType.Next);
                ShowNext();
            }
        }

        public void ShowWaveIndicator(Transform target)
        {
            indicator.transform.position = target.position;
            indicator.transform.localRotation = target.localRotation;
            // Hidden during wave 0 unless startIndicator is set. Shown for every later wave.
            indicator.SetActive(currentWave > 0 || startIndicator ? true : false);
        }

        /// <summary>
        /// Enemy i is given the i-th child of wayPointParent as its waypoint and index. The parent
        /// needs at least as many children as the wave has enemies, and each prefab needs a
        /// TDKAI_Brain.
        /// </summary>
        void ShowWaveEnemy()
        {

            for (int i = 0; i < waves[currentWave].waveEnemies.Count; i++)
            {
                GameObject enemy = Instantiate(waves[currentWave].waveEnemies[i].enemyPrefab, waves[currentWave].waveEnemies[i].spawnPoint.position, Quaternion.identity);
                enemy.GetComponent<TDKAI_Brain>().waypoint = waves[currentWave].wayPointParent.GetChild(i);
                enemy.GetComponent<TDKAI_Brain>().waypointParent = waves[currentWave].wayPointParent;
                enemy.GetComponent<TDKAI_Brain>().SetWaypointIndex(i);

                enemy.SetActive(true);
            }

        }

        /// <summary>
        /// Puts the player and camera at the start pose. It then zeroes the camera's local Euler
        /// angles while restoring its first child's world position and rotation, so the child keeps
        /// the start view under a reset parent.
        /// </summary>
        public void SetPlayer(Transform player, Transform camera)
        {
            player.position = playerStartTransform.position;
            player.localRotation = playerStartTransform.localRotation;
            camera.position = playerStartTransform.position;
            camera.localRotation = playerStartTransform.localRotation;

            Vector3 pos = camera.GetChild(0).position;
            Quaternion rot = camera.GetChild(0).rotation;
            camera.localEulerAngles = Vector3.zero;
            camera.GetChild(0).position = pos;
            camera.GetChild(0).rotation = rot;
        }

        public void AddEnemy(TDKAI_Brain _enemy)
        {
            AIList.Add(_enemy);
        }



        /// <summary>
        /// Called on every kill. It skips destroyed entries and bots that are already alert.
        /// </summary>
        void AlertFriends()
        {
            foreach (TDKAI_Brain bot in AIList)
            {
                if (bot != null)
                {
                    if (bot.IsAlert == false)
                    {
                        bot.Alert();
                    }
                }
            }
        }

    }
}
