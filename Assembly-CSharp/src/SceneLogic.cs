/*
 * Shows a message, then moves on. MainLoop fades the text's alpha in over 0.4 s, holds it for 2 s,
 * fades it out and asks ApplicationManager for the next scene. Meanwhile ListenForEsc checks every
 * frame for Escape and quits when it is pressed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneLogic : MonoBehaviour
{
    [SerializeField]
    private Text _text;

    private void Start()
    {
        StartCoroutine(MainLoop());
        StartCoroutine(ListenForEsc());
    }

    private IEnumerator ListenForEsc()
    {
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ApplicationManager.GetInstance().Quit();
            }

            yield return null;
        }
    }

    private IEnumerator MainLoop()
    {
        yield return StartCoroutine(FadeAlphaTo(_text, 0, 1, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(FadeAlphaTo(_text, 1, 0, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        ApplicationManager.GetInstance().GoToNextScene();
    }

    private IEnumerator FadeAlphaTo(Text text, float from, float to, float duration, AnimationCurve curve)
    {
        var elapsedTime = 0.0f;
        var progress = 0.0f;
        // The last pass usually has progress above 1, but Mathf.Lerp clamps, so alpha still ends
        // exactly at to. With a duration of 0.4 at 60 fps the fade takes about 24 frames.
        while (progress < 1.0f)
        {
            elapsedTime += Time.deltaTime;
            progress = elapsedTime / duration;

            var curveValue = curve.Evaluate(progress);
            var newValue = Mathf.Lerp(from, to, curveValue);
            var color = text.color;
            color.a = newValue;
            text.color = color;
            yield return null;
        }
    }
}
