/*
 * Plays the intro flyover: a demo camera travels from startPoint toward endPoint, the screen
 * fades, control moves to the main camera, and the start message appears. Action resets the flags,
 * places the demo camera and starts ActionStart. ActionStart waits on IsCameraReached, which moves
 * the camera every frame and requests the fade once the camera is near. The ScreenFader.Switch
 * handler sets IsReached and swaps cameras. The message then shows the selected mission's title
 * and detail if a mission handler exists, or tutorial text otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Belderix.Missions
{
    public class StartCamera : MonoBehaviour
    {
        [SerializeField] GameObject mainCamera;
        [SerializeField] GameObject demoCamera;
        [SerializeField] GameObject mainPlayer;
        [SerializeField] Transform startPoint;
        [SerializeField] Transform endPoint;
        [SerializeField] StartMessage startMessage;
        [Range(1, 50), SerializeField]
        float cameraSpeed = 2;
        float tempDistance;

        private bool IsControlSwitch;
        private bool IsReached;

        private void Start()
        {
            Action();
        }

        public void Action()
        {
            IsControlSwitch = false;
            IsReached = false;
            demoCamera.transform.position = startPoint.position;
            demoCamera.transform.localRotation = startPoint.localRotation;
            mainCamera.gameObject.SetActive(false);
            demoCamera.gameObject.SetActive(true);
            GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Intro);
            // Started by name, so a replay stops the earlier intro's wait.
            StopCoroutine("ActionStart");
            StartCoroutine("ActionStart");
        }

        IEnumerator ActionStart()
        {
            yield return new WaitUntil(() => IsCameraReached());
            if (GameController.Instance.missionHandler)
            {
                startMessage.Show(Generic.Instance.gameData.SelectedMission.Title, Generic.Instance.gameData.SelectedMission.Detail, null);
            }
            else
            {
                startMessage.Show("Tutorial", "lets start and try to learn how to play this game", null);
            }
            StopCoroutine("ActionStart");

        }

        bool IsCameraReached()
        {
            demoCamera.transform.LookAt(endPoint.position);
            tempDistance = Vector3.Distance(demoCamera.transform.position, endPoint.position);
            // Dividing by distance makes the step about cameraSpeed * deltaTime units per frame, a
            // constant speed. With speed 2, a 0.02 frame and 10 units to go, t is 0.004, which is
            // a 0.04 unit step.
            demoCamera.transform.position = Vector3.Lerp(demoCamera.transform.position, endPoint.position, Time.deltaTime * cameraSpeed / tempDistance);
            // The fade starts within cameraSpeed units of endPoint. IsControlSwitch makes sure the
            // subscription and the fade happen only once per run.
            if (tempDistance < cameraSpeed && IsControlSwitch == false)
            {
                IsControlSwitch = true;
                ScreenFader.Switch += ScreenFader_Switch;
                ScreenFader.Instance.Fade(0);
            }
            return IsReached;
        }

        private void ScreenFader_Switch()
        {
            // Unsubscribes itself so later fades do not swap the cameras again.
            ScreenFader.Switch -= ScreenFader_Switch;
            IsReached = true;
            mainCamera.gameObject.SetActive(true);
            demoCamera.gameObject.SetActive(false);
        }
    }
}
