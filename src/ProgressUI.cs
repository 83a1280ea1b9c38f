using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A counter that shows current and total, such as enemies killed.
/// </summary>
public class ProgressUI : MonoBehaviour
{
    [SerializeField] Text progressText;

    public void Show(int current, int max, bool isShow)
    {
        gameObject.SetActive(isShow);
        progressText.text = current + " / " + max;
    }
}
