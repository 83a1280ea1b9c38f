/*
 * End-to-end checks of enemy, friend, hostage and vehicle behaviour, each run inside a fresh Play
 * that is disposed at the end of its using block. A test starts a mission, drives it with Play.Do
 * command strings (wait, shoot, walk, click) and reads the scene back through GameObject.Find,
 * Play.Find, Play.Distance and UI label texts. Some tests also overwrite fields of the live
 * TDKAI_Brain or GameController between commands to force a state. Every lookup goes by object
 * name, so a renamed scene object or prefab makes the matching assertions fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belderix;
using Belderix.Enum;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    public class ActorTests
    {
        /// <summary>
        /// Passes the gun's purchased flag and UnlockedMission 3 to Play.Resume before starting, so
        /// the Mission2 and Mission3 tests run with their gun counted as bought.
        /// </summary>
        static void Begin(Play play, string mission, string gun)
        {
            play.Resume((gun + "Purchased", 1), ("UnlockedMission", 3));
            play.StartMission(mission);
        }

        static Vector3 At(string name)
        {
            return GameObject.Find(name).transform.position;
        }

        /// <summary>
        /// Looked up afresh on each call, so it returns whichever Enemy(Clone) Play.Find gives at
        /// that moment.
        /// </summary>
        static TDKAI_Brain Enemy()
        {
            return Play.Find<TDKAI_Brain>("Enemy(Clone)");
        }

        /// <summary>
        /// Timeline of the patrol. At 11 s the enemy stands at M1Points1, and at 14.5 s it is still
        /// there. At 19.5 s it has reached M1Points2. At 24.5 s it is heading for M1Points0 and is
        /// more than 1 away from M1Points2, so each stop lasts about five seconds.
        /// </summary>
        [Fact]
        public void EnemyPatrolsItsWaypointsInOrderWaitingFiveSecondsAtEach()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("wait 11");
                Assert.True(Play.Distance("Enemy(Clone)", "M1Points1") < 0.3f);
                play.Do("wait 3.5");
                Assert.True(Play.Distance("Enemy(Clone)", "M1Points1") < 0.3f);
                play.Do("wait 5");
                Assert.True(Play.Distance("Enemy(Clone)", "M1Points2") < 0.3f);
                play.Do("wait 5");
                Assert.Equal("M1Points0", Enemy().waypoint.name);
                Assert.True(Play.Distance("Enemy(Clone)", "M1Points2") > 1);
                // The script's own stopping distance halts the enemy 2 short of its point.
                Enemy().DistanceToWaypoint = 2;
                play.Do("wait 12");
                // Once the stopping distance is raised to 2, the enemy has moved on to M1Points1
                // within 12 s.
                Assert.Equal("M1Points1", Enemy().waypoint.name);
            }
        }

        /// <summary>
        /// A 10-damage shot leaves the enemy alive but alerts it. Within 0.5 s it targets the main
        /// player at speed 7. The agent's stopping distance changes from its patrol value of 0.25
        /// to 10.
        /// </summary>
        [Fact]
        public void HitEnemyRunsToThePlayerStopsTenAwayAndAims()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                NavMeshAgent agent = Play.Find<NavMeshAgent>("Enemy(Clone)");
                Assert.Equal(0.25f, agent.stoppingDistance);
                play.Do("shoot Enemy(Clone) 10", "wait 0.5");
                Assert.Same(GameController.Instance.mainPlayer.transform, Enemy().Target);
                Assert.Equal(7f, agent.speed);
                play.Do("wait 15");
                Assert.Equal(10f, agent.stoppingDistance);
                Assert.InRange(Play.Distance("Enemy(Clone)", "Player"), 9.7f, 10.3f);
                Vector3 toPlayer = (At("Player") - At("Enemy(Clone)")).normalized;
                // A dot product above 0.95 between Enemy().Player.forward and the direction to the
                // player means it faces within about 18 degrees of the player, since acos 0.95 ≈
                // 18.2°.
                Assert.True(Vector3.Dot(Enemy().Player.forward, toPlayer) > 0.95f);
                // The label reads 0 of 2 kills: the shot was not fatal, and Mission1 counts two
                // enemies.
                Assert.Equal("0 / 2", play.Text("Kills"));
                // An enemy set to fire holds its spot while in range and chases again once out of it.
                Enemy().IsAlert = true;
                play.Do("wait 1");
                // While alert and in range, its waypoint is its own transform, so it holds its
                // spot. Walking the player to RescueVehicle takes it out of range, and within a
                // second the waypoint is the player again.
                Assert.Same(Enemy().transform, Enemy().waypoint);
                play.Do("walk RescueVehicle", "wait 1");
                Assert.Same(GameController.Instance.mainPlayer.transform, Enemy().waypoint);
            }
        }

        /// <summary>
        /// Two 100-damage shots at Enemy(Clone) move the counter only from 0 to 1.
        /// </summary>
        [Fact]
        public void KilledEnemyCountsOnceAndIsRemovedFiveSecondsLater()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("shoot Enemy(Clone) 100", "shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal("1 / 2", play.Text("Kills"));
                play.Do("wait 3.5");
                // The body is still present 4.5 s after the shots and gone by 5.5 s, bracketing
                // the five-second removal; the counter stays at 1.
                Assert.NotNull(GameObject.Find("Enemy(Clone)"));
                play.Do("wait 1");
                Assert.Null(GameObject.Find("Enemy(Clone)"));
                Assert.Equal("1 / 2", play.Text("Kills"));
            }
        }

        [Fact]
        public void TemporaryEnemyAndItsTrackerGoTenSecondsAfterDeath()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("shoot TempEnemy 100", "wait 9.5");
                Assert.NotNull(GameObject.Find("TempEnemy"));
                // The tracker label remains while the body is there. At 10.5 s both are gone, and
                // play.Text gives null for the missing label.
                Assert.Equal("Enemy ahead", play.Text("TempEnemyTracker"));
                play.Do("wait 1");
                Assert.Null(GameObject.Find("TempEnemy"));
                Assert.Null(play.Text("TempEnemyTracker"));
            }
        }

        /// <summary>
        /// Runs Mission3 with the M4 owned. A changed TimerText after 1 s shows the countdown
        /// running. Reaching the hostage shows the Rescue message, sets the achievement pref and
        /// removes the timer.
        /// </summary>
        [Fact]
        public void ReachedHostageIsRescuedRunsToSafetyAndTheMissionCompletes()
        {
            using (Play play = new Play())
            {
                Begin(play, "Mission3", "M4");
                string time = play.Text("TimerText");
                play.Do("wait 1");
                Assert.NotEqual(time, play.Text("TimerText"));
                float far = Play.Distance("Hostage", "HostageSafePoint");
                play.Do("walk Hostage");
                Assert.Equal("Rescue", play.Text("MessageTitle"));
                Assert.Equal(1, PlayerPrefs.GetInt("AchievementRescueMission"));
                Assert.Null(play.Text("TimerText"));
                // A second visit leaves the achievement at 1. The hostage's Animator has Run set,
                // and the hostage must have closed at least 1 unit of its distance to
                // HostageSafePoint.
                play.Do("wait 1.5", "walk Hostage");
                Assert.Equal(1, PlayerPrefs.GetInt("AchievementRescueMission"));
                Assert.True(Play.Find<Animator>("Hostage").GetBool("Run"));
                Assert.True(Play.Distance("Hostage", "HostageSafePoint") < far - 1);
                Assert.Equal("Mission Complete", play.Text("CompleteHeading"));
                Assert.Empty(Engine.Errors);
            }
        }

        [Fact]
        public void HostageTimeOutFailsTheMission()
        {
            using (Play play = new Play())
            {
                Begin(play, "Mission3", "M4");
                play.Do("wait 90");
                // Nothing has failed at 90 s, but the Fail heading is up by 97 s, so the time-out
                // lies between the two.
                Assert.Null(play.Text("FailHeading"));
                play.Do("wait 7");
                Assert.Equal("Mission Failed", play.Text("FailHeading"));
            }
        }

        /// <summary>
        /// The player dies in Mission3 from 1000 damage, and FailHome is clicked 14 s later.
        /// Mission2 then starts with the AK47 flag written directly and the player made invincible,
        /// so enemy fire cannot end it.
        /// </summary>
        [Fact]
        public void HostageMissionLeftBeforeItsTimeOutEndsNoLaterMission()
        {
            using (Play play = new Play())
            {
                Begin(play, "Mission3", "M4");
                play.Do("shoot Player 1000", "wait 14", "click FailHome");
                PlayerPrefs.SetInt("AK47Purchased", 1);
                play.StartMission("Mission2");
                Play.Find<Health>("Player").Invincible = true;
                play.Do("shoot Enemy(Clone) 100", "wait 1", "shoot Enemy(Clone) 100", "wait 1");
                // The RPG is set directly so the Heli shot destroys it, as
                // DestroyedHeliCountsAndIsRemoved shows.
                GameController.Instance.iv_Type = InventoryType.RPG;
                play.Do("shoot Heli 100");
                play.Do("shoot Enemy(Clone) 100", "wait 2");
                // The heading is absent 2 s after the last kill and shown 10 s later.
                Assert.Null(play.Text("CompleteHeading"));
                play.Do("wait 10");
                Assert.Equal("Mission Complete", play.Text("CompleteHeading"));
            }
        }

        /// <summary>
        /// Reads the friend's Animator parameters as its script sets them. One second after
        /// Mission1 is clicked, the friend walks with Horizontal 1 and no crouch. By the
        /// StartButton click it stands at FriendRoute0 with Horizontal 0 and no cover.
        /// </summary>
        [Fact]
        public void FriendFollowsEachWavesRouteAndWaitsAsTheRouteSays()
        {
            using (Play play = new Play())
            {
                play.Do("click Mission1", "wait 1");
                Animator anim = Play.Find<Animator>("Friend");
                Assert.Equal(1f, anim.GetFloat("Horizontal"));
                Assert.False(anim.GetBool("Crouch"));
                play.Do("wait 4", "click StartButton");
                Assert.True(Play.Distance("Friend", "FriendRoute0") < 0.3f);
                Assert.Equal(0f, anim.GetFloat("Horizontal"));
                Assert.False(anim.GetBool("Cover"));
                // A kill followed by walking to Indicator sends the friend off with Horizontal 2.
                // At FriendRoute1 it stops and takes cover.
                play.Do("click RightShoulder", "shoot Enemy(Clone) 100", "walk Indicator", "wait 1");
                Assert.Equal(2f, anim.GetFloat("Horizontal"));
                play.Do("wait 5");
                Assert.True(Play.Distance("Friend", "FriendRoute1") < 0.3f);
                Assert.True(anim.GetBool("Cover"));
                Assert.Equal(0f, anim.GetFloat("Horizontal"));
                // Another kill sends it on crouched at Horizontal 1. At FriendRoute2 it stays
                // crouched but out of cover.
                play.Do("shoot Enemy(Clone) 100", "wait 1");
                Assert.Equal(1f, anim.GetFloat("Horizontal"));
                Assert.True(anim.GetBool("Crouch"));
                play.Do("wait 6");
                Assert.True(Play.Distance("Friend", "FriendRoute2") < 0.3f);
                Assert.True(anim.GetBool("Crouch"));
                Assert.False(anim.GetBool("Cover"));
            }
        }

        /// <summary>
        /// The first 60-damage shot leaves the friend alive and its agent running; the second shot
        /// kills it.
        /// </summary>
        [Fact]
        public void FriendDiesWhenItsHealthIsGoneAndStops()
        {
            using (Play play = new Play())
            {
                play.Do("click Mission1", "wait 1", "shoot Friend 60");
                Animator anim = Play.Find<Animator>("Friend");
                NavMeshAgent agent = Play.Find<NavMeshAgent>("Friend");
                Assert.False(anim.GetBool("Die"));
                Assert.False(agent.isStopped);
                play.Do("shoot Friend 60");
                // The position is taken right after the fatal shot. Two seconds later it is
                // unchanged to the exact vector, with Die set and the agent stopped.
                Vector3 where = At("Friend");
                play.Do("wait 2");
                Assert.True(anim.GetBool("Die"));
                Assert.True(agent.isStopped);
                Assert.Equal(where, At("Friend"));
            }
        }

        [Fact]
        public void RescueVehicleDrivesInStandsAndGettingInCompletesTheMission()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("click RightShoulder", "walk RescueVehicle");
                // Before both enemies die, walking to the vehicle shows neither the Get In button
                // nor the escape hint.
                Assert.Null(play.Text("GenericButtonLabel"));
                Assert.Null(play.Text("EscapeHint"));
                play.Do("shoot Enemy(Clone) 100", "walk Indicator", "shoot Enemy(Clone) 100");
                Assert.Equal("Well Done", play.Text("MessageTitle"));
                NavMeshAgent agent = Play.Find<NavMeshAgent>("RescueVehicle");
                NavMeshObstacle obstacle = Play.Find<NavMeshObstacle>("RescueVehicle");
                Assert.True(Play.Distance("RescueVehicle", "VehicleStart") < 0.1f);
                play.Do("wait 2");
                // Within 2 s of the second kill the vehicle drives: its NavMeshAgent is on and its
                // NavMeshObstacle off, and no marker shows yet.
                Assert.True(agent.enabled && !obstacle.enabled);
                Assert.Null(play.Text("VehicleMarkerText"));
                play.Do("wait 2.8");
                // At 4.8 s it has stopped within 1.1 of VehicleStop and switched back to obstacle,
                // and the Your ride marker appears.
                Assert.True(Play.Distance("RescueVehicle", "VehicleStop") < 1.1f);
                Assert.True(!agent.enabled && obstacle.enabled);
                Assert.Equal("Your ride", play.Text("VehicleMarkerText"));
                play.Do("walk RescueVehicle");
                Assert.Equal("Get in the car to escape", play.Text("EscapeHint"));
                Assert.Equal("Get In", play.Text("GenericButtonLabel"));
                play.Do("wait 3.1");
                // The hint goes after about 3 s but the button stays, and clicking it completes
                // the mission within 1.1 s.
                Assert.Null(play.Text("EscapeHint"));
                play.Do("click GenericButton", "wait 1.1");
                Assert.Equal("Mission Complete", play.Text("CompleteHeading"));
            }
        }

        /// <summary>
        /// After 1 s the van sits within 0.6 of VanStop with its agent off, and the objects named
        /// Attacker1 and Attacker2 are gone. In their place, two TDKAI_Brain enemies with VanPoints
        /// as waypointParent exist, each with its own waypoint.
        /// </summary>
        [Fact]
        public void VanDrivesToItsPointDropsAttackersAsEnemiesAndItsGunnerFires()
        {
            using (Play play = new Play())
            {
                Begin(play, "Mission2", "AK47");
                play.Do("wait 1");
                Assert.True(Play.Distance("Van", "VanStop") < 0.6f);
                Assert.False(Play.Find<NavMeshAgent>("Van").enabled);
                Assert.Null(GameObject.Find("Attacker1"));
                Assert.Null(GameObject.Find("Attacker2"));
                TDKAI_Brain[] attackers = UnityEngine.Object.FindObjectsOfType<TDKAI_Brain>().Where(b => b.waypointParent.name == "VanPoints").ToArray();
                Assert.Equal(2, attackers.Length);
                Assert.NotEqual(attackers[0].waypoint, attackers[1].waypoint);
                // The Health label is parsed as an integer and must fall over the next 3 s.
                int health = int.Parse(play.Text("Health"));
                play.Do("wait 3");
                Assert.True(int.Parse(play.Text("Health")) < health);
                // Each attacker ends within 0.5 of its own waypoint; on failure, the message gives
                // its position and waypoint name.
                Assert.All(attackers, b => Assert.True(Vector3.Distance(b.transform.position, b.waypoint.position) < 0.5f, b.transform.position + " " + b.waypoint.name));
                Assert.Empty(Engine.Errors);
            }
        }

        /// <summary>
        /// After both ground enemies die and 6 s pass, the heli is within 1 of HeliPoint, and
        /// HeliDoors is at local z -2.25, compared to two decimals.
        /// </summary>
        [Fact]
        public void HeliGunnerHitsThePlayerASniperShotKillsItAndTheHeliLeaves()
        {
            using (Play play = new Play())
            {
                Begin(play, "Mission2", "AK47");
                play.Do("shoot Enemy(Clone) 100", "shoot Enemy(Clone) 100", "wait 6");
                Assert.True(Play.Distance("Heli", "HeliPoint") < 1);
                Assert.Equal(-2.25f, GameObject.Find("HeliDoors").transform.localPosition.z, 2);
                Health health = Play.Find<Health>("Player");
                Dictionary<GameObject, Vector3> bullets = new Dictionary<GameObject, Vector3>();
                float drop = 0;
                // For 90 frames, every Bullet(Clone) first seen within the gunner's distance from
                // the heli plus 3 is tracked, and its position is stored each frame. drop keeps
                // the largest one-frame fall in player health.
                for (int frame = 0; frame < 90; frame++)
                {
                    foreach (Transform b in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Bullet(Clone)"))
                        if (bullets.ContainsKey(b.gameObject) || Play.Distance("Heli", "HeliGunner") + 3 > Vector3.Distance(b.position, At("Heli")))
                            bullets[b.gameObject] = b.position;
                    float before = health.health;
                    Engine.RunFrames(1);
                    drop = Math.Max(drop, before - health.health);
                }
                // Requires a one-frame loss of at least 2 and at least one tracked bullet now
                // destroyed. A destroyed bullet's key compares equal to null through
                // UnityEngine.Object equality, and its last position must be within 1.5 of the
                // point 1 above the player.
                Assert.True(drop >= 2);
                Assert.Contains(bullets, b => b.Key == null && Vector3.Distance(b.Value, At("Player") + Vector3.up) < 1.5f);

                // A 100-damage pistol shot leaves the count at 2 of 3. The AWP shots raise it to 3
                // of 3, and the heli is gone 13 s later.
                GameController.Instance.iv_Type = InventoryType.Pistol;
                play.Do("shoot HeliGunner 100");
                Assert.Equal("2 / 3", play.Text("Kills"));
                GameController.Instance.iv_Type = InventoryType.AWP;
                play.Do("shoot HeliGunner 100", "shoot HeliGunner 100");
                Assert.Equal("3 / 3", play.Text("Kills"));
                play.Do("wait 13");
                Assert.Null(GameObject.Find("Heli"));
            }
        }

        /// <summary>
        /// An RPG shot at the heli counts as the third kill and spawns HeliFire, and the heli is
        /// removed within 15 s.
        /// </summary>
        [Fact]
        public void DestroyedHeliCountsAndIsRemoved()
        {
            using (Play play = new Play())
            {
                Begin(play, "Mission2", "AK47");
                GameController.Instance.iv_Type = InventoryType.RPG;
                play.Do("shoot Enemy(Clone) 100", "shoot Enemy(Clone) 100", "wait 5", "shoot Heli 100");
                Assert.Equal("3 / 3", play.Text("Kills"));
                Assert.NotNull(GameObject.Find("HeliFire"));
                play.Do("wait 15");
                Assert.Null(GameObject.Find("Heli"));
            }
        }

        /// <summary>
        /// Before any shot no enemy has a target. Half a second after one kill, four of the brains
        /// found target the main player.
        /// </summary>
        [Fact]
        public void AKillAlertsEveryOtherEnemy()
        {
            using (Play play = new Play())
            {
                Begin(play, "Mission2", "AK47");
                play.Do("wait 1");
                Assert.All(UnityEngine.Object.FindObjectsOfType<TDKAI_Brain>(), b => Assert.Null(b.Target));
                play.Do("shoot Enemy(Clone) 100", "wait 0.5");
                Transform player = GameController.Instance.mainPlayer.transform;
                Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<TDKAI_Brain>().Count(b => b.Target == player));
            }
        }

        /// <summary>
        /// The first shot alerts the enemy. The test then overwrites RunSpeed and Target, and the
        /// second shot leaves both as set, so the alert setup runs only once.
        /// </summary>
        [Fact]
        public void AnEnemyIsAlertedOnlyOnce()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("shoot Enemy(Clone) 10");
                Enemy().RunSpeed = 3;
                Enemy().Target = GameObject.Find("Friend").transform;
                play.Do("shoot Enemy(Clone) 10");
                Assert.Equal(3f, Enemy().RunSpeed);
                Assert.Equal("Friend", Enemy().Target.name);
            }
        }

        /// <summary>
        /// The patrol points are M1Points0 to M1Points2. Index 2 gives M1Points2, and the next call
        /// wraps to M1Points0. Index 7 also gives M1Points0 rather than 7 % 3 = 1, so any index
        /// past the end restarts at the first point.
        /// </summary>
        [Fact]
        public void WaypointIndexPastTheLastChildWrapsToTheFirst()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                TDKAI_Brain enemy = Enemy();
                enemy.SetWaypointIndex(2);
                enemy.SetWayPoint();
                Assert.Equal("M1Points2", enemy.waypoint.name);
                enemy.SetWayPoint();
                Assert.Equal("M1Points0", enemy.waypoint.name);
                enemy.SetWaypointIndex(7);
                enemy.SetWayPoint();
                Assert.Equal("M1Points0", enemy.waypoint.name);
            }
        }
    }
}
