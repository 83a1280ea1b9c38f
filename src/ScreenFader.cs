/*
 * Fades a full-screen image to black over fadeTime seconds after a delay, raises the static Switch
 * event at full black, then fades back over the same time and hides the image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Darkens the screen, raises Switch once it is dark, then clears it again.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public delegate void SwitchAction();
    public static event SwitchAction Switch;

    [SerializeField] Image fader;
    [SerializeField] float fadeTime = 0.5f;

    private static ScreenFader _instance;

    public static ScreenFader Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<ScreenFader>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Starts the fade after the delay, in seconds.
    /// </summary>
    public void Fade(float delay)
    {
        // A second Fade cuts off the first; the new routine starts from a clear screen, and the
        // cut-off fade's Switch never fires if it had not yet.
        StopAllCoroutines();
        StartCoroutine(FadeRoutine(delay));
    }

    IEnumerator FadeRoutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        fader.gameObject.SetActive(true);
        // Alpha is t over fadeTime, e.g. 0.25 s into a 0.5 s fade gives 0.5; a fadeTime of 0 skips
        // both loops, so the screen only snaps to black and back.
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            SetAlpha(t / fadeTime);
            yield return null;
        }
        SetAlpha(1);
        if (Switch != null)
        {
            Switch();
        }
        for (float t = fadeTime; t > 0; t -= Time.deltaTime)
        {
            SetAlpha(t / fadeTime);
            yield return null;
        }
        SetAlpha(0);
        fader.gameObject.SetActive(false);
    }

    void SetAlpha(float alpha)
    {
        fader.color = new Color(0, 0, 0, alpha);
    }
}
