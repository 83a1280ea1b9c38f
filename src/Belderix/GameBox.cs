using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{
    /// <summary>
    /// Dialog box with a title, top bar, icon, detail text and positive, negative and exit
    /// buttons. Its buttons raise static events, so listeners must remove themselves when done.
    /// </summary>
    public class GameBox : MonoBehaviour
    {
        public class Parameters
        {
            public string Title;
            public string TopBar;
            /// <summary>
            /// Button texts; a button shows only when its text is set.
            /// </summary>
            public string Positive;
            public string Negative;
            public Sprite Icon;
            public string Detail;
        }

        public delegate void ButtonClick();
        public static event ButtonClick PositiveClick;
        public static event ButtonClick NegativeClick;
        public static event ButtonClick ExitClick;

        [SerializeField] Text title;
        [SerializeField] Text topBar;
        [SerializeField] Image icon;
        [SerializeField] Text detail;
        [SerializeField] Button positiveButton;
        [SerializeField] Button negativeButton;
        [SerializeField] Button exitButton;

        void Awake()
        {
            positiveButton.onClick.AddListener(() =>
            {
                if (PositiveClick != null)
                {
                    PositiveClick();
                }
            });
            negativeButton.onClick.AddListener(() =>
            {
                if (NegativeClick != null)
                {
                    NegativeClick();
                }
            });
            exitButton.onClick.AddListener(() =>
            {
                ExitButtonCallBack();
            });
        }

        public void Show(Parameters parameters)
        {
            title.text = parameters.Title;
            topBar.text = parameters.TopBar;
            detail.text = parameters.Detail;
            icon.sprite = parameters.Icon;
            SetButton(positiveButton, parameters.Positive);
            SetButton(negativeButton, parameters.Negative);
            gameObject.SetActive(true);
        }

        void SetButton(Button button, string text)
        {
            button.gameObject.SetActive(!string.IsNullOrEmpty(text));
            button.GetComponentInChildren<Text>(true).text = text;
        }

        /// <summary>
        /// Raises ExitClick and closes the box, which also closes a box that nobody listens to.
        /// </summary>
        public void ExitButtonCallBack()
        {
            if (ExitClick != null)
            {
                ExitClick();
            }
            gameObject.SetActive(false);
        }
    }
}
