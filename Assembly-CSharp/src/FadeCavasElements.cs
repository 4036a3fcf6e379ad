/*
 * Runs a one-shot fade of a logo image and hashtag text. It waits in Hidden until
 * IntroSceneManager.ShowLogo reports that the delay has passed, fades alpha in over FadeDuration,
 * holds for VisibleDuration, fades out, then stops updating. _progress is the shared timer and is
 * reset to zero at every state change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeCavasElements : MonoBehaviour
{
    public Image Logo;
    public Text Hashtag;
    public float FadeDuration = 0.5f;
    public float VisibleDuration = 1.0f;

    private IntroSceneManager _introSceneManager;

    private float _progress;
    private FadingStates _currentFadingState;
    private bool _done;

    private enum FadingStates
    {
        Hidden,
        FadeIn,
        Visible,
        FadeOut
    }

    private void Start()
    {
        _introSceneManager = IntroSceneManager.GetInstance();
    }

    private void Update()
    {
        if (_done)
            return;

        switch (_currentFadingState)
        {
            case FadingStates.Hidden:
                HandleHidden();
                break;
            case FadingStates.FadeIn:
                HandleFadeIn();
                break;
            case FadingStates.Visible:
                HandleVisible();
                break;
            case FadingStates.FadeOut:
                HandleFadeOut();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void HandleHidden()
    {
        if (_introSceneManager.ShowLogo())
            _currentFadingState = FadingStates.FadeIn;
    }

    private void HandleFadeIn()
    {
        _progress += Time.deltaTime;
        var color = Logo.color;
        // Mathf.Lerp clamps its factor, so overshooting FadeDuration still yields alpha 1; with
        // FadeDuration 0.5, a progress of 0.25 gives alpha 0.5.
        color.a = Mathf.Lerp(0, 1, _progress/FadeDuration);

        Logo.color = color;
        // The hashtag receives the logo's whole colour, not only its alpha.
        Hashtag.color = color;

        if (_progress >= FadeDuration)
        {
            _progress = 0;
            _currentFadingState = FadingStates.Visible;
        }
    }

    private void HandleVisible()
    {
        _progress += Time.deltaTime;
        if (_progress >= VisibleDuration)
        {
            _progress = 0;
            _currentFadingState = FadingStates.FadeOut;
        }
    }

    private void HandleFadeOut()
    {
        _progress += Time.deltaTime;
        var color = Logo.color;
        color.a = Mathf.Lerp(1, 0, _progress/FadeDuration);

        Logo.color = color;
        Hashtag.color = color;

        if (_progress >= FadeDuration)
        {
            _progress = 0;
            // Alpha stays at its final value because Update returns early from now on.
            _done = true;
        }
    }
}
