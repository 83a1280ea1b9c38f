/*
 * Shows the revive prompt. While enabled it counts down EndTime seconds on screen and offers a
 * rewarded video. Counter waits until the time runs out or a completed video sets IsWatchVideo.
 * Without a video the mission is failed through GameController, and in both cases the object then
 * turns itself off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Belderix {
    public class GoingToDie : MonoBehaviour {
        [SerializeField]
        Text Timer;
        [SerializeField]
        Button watchVideo;
        [SerializeField]
        float EndTime = 10;
        float tempTime;
        float currentTime;
        [SerializeField]
        bool IsWatchVideo = false;

        /// <summary>
        /// Removing earlier listeners keeps repeated enables from attaching the handler twice. Each
        /// enable restarts the countdown from zero.
        /// </summary>
        private void OnEnable() {
            watchVideo.onClick.RemoveAllListeners();
            watchVideo.onClick.AddListener(() => {
                OnWatchVideo();
            });
            StartCoroutine(Counter());
        }

        /// <summary>
        /// Enemies are taken out of the alert state when the countdown begins.
        /// </summary>
        IEnumerator Counter() {
            tempTime = Time.time;
            IsWatchVideo = false;
            currentTime = 0;
            GameController.Instance.IsAlertEnemy = false;
            yield return new WaitUntil(() => {
                return (IsTimeEnd || IsWatchVideo);
            });
            if (!IsWatchVideo)
                GameController.Instance.OnMissionFailed();
            gameObject.SetActive(false);
            StopAllCoroutines();
        }

        /// <summary>
        /// Shows the whole seconds remaining, rounded: EndTime 10 with 3.4 s elapsed shows "7".
        /// Returns true once EndTime is reached.
        /// </summary>
        bool IsTimeEnd {
            get {
                currentTime = Time.time - tempTime;
                Timer.text = (EndTime - currentTime).ToString("0");
                if (currentTime >= EndTime) {
                    return true;
                }
                return false;
            }
        }

        private void OnWatchVideo() {
            if (AdsManager.Instance) {
                // Subscribes before showing the video so the callback is not missed, once however
                // often the button is tapped; the handler unsubscribes itself on any result.
                AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.ShowRewardedVideo(RewardType.InventoryItem, 200);
                AdsManager.Instance.SetCustomEvent(GameController.Instance.missionNo, "ReviveVideoClick");
            }
        }

        /// <summary>
        /// Only a completed InventoryItem reward revives the player. The flag ends Counter on its
        /// next check without failing the mission, and the player's Health, if present, is
        /// respawned.
        /// </summary>
        private void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward) {
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            if (_result == RewardVideoResults.Completed && _rewardType == RewardType.InventoryItem) {
                IsWatchVideo = true;
                Health _health = GameController.Instance.inputControl.GetComponent<Health>();
                if (_health != null)
                    _health.Respawn();
                AdsManager.Instance.SetCustomEvent(GameController.Instance.missionNo, "ReviveVideoCompleted");
            }
        }


    }
}
