using System.Collections.Generic;
using Belderix.Controller;
using UnityEngine;

namespace Belderix
{
    /// <summary>
    /// Steps the player through the first mission: each step shows its hint and its object until
    /// it is completed. After the last step the tutorial is saved as done.
    /// </summary>
    public class GameTutorial : MonoBehaviour
    {
        public enum StepType { Controls, Fire, Next }

        [System.Serializable]
        public class Step
        {
            public StepType type;
            public string title;
            public string detail;
            /// <summary>
            /// Optional object shown during the step, such as the shoulder choice.
            /// </summary>
            public GameObject stepObject;
        }

        [SerializeField] List<Step> steps;
        int currentStep;

        void Awake()
        {
            if (GameController.Instance)
            {
                GameController.Instance.gameTutorial = this;
            }
        }

        public void StartTutorial()
        {
            currentStep = 0;
            ShowStep();
        }

        /// <summary>
        /// Completes the step of that type and any earlier one still open, then shows the next.
        /// A step already done is ignored.
        /// </summary>
        public void CompleteStep(StepType type)
        {
            int index = steps.FindIndex(currentStep, step => step.type == type);
            if (index < 0)
            {
                return;
            }
            for (int i = currentStep; i <= index; i++)
            {
                if (steps[i].stepObject)
                {
                    steps[i].stepObject.SetActive(false);
                }
            }
            currentStep = index + 1;
            if (currentStep < steps.Count)
            {
                ShowStep();
            }
            else
            {
                TutorialCompleted();
            }
        }

        void ShowStep()
        {
            Step step = steps[currentStep];
            if (step.stepObject)
            {
                step.stepObject.SetActive(true);
            }
            Dialog.Instance.ShowHints(step.title, step.detail);
        }

        /// <summary>
        /// Saves the tutorial as done when a mission is running, and hides this tutorial.
        /// </summary>
        public void TutorialCompleted()
        {
            if (GameController.Instance)
            {
                GameController.Instance.IsTutorialCompleted = true;
            }
            gameObject.SetActive(false);
        }
    }
}
