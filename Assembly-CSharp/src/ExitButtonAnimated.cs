/*
 * Animates an exit button and ends the scene once it is pressed while gazed at. Start resets the
 * visuals, raises the button, and starts MainLoop. MainLoop waits frame by frame for gaze, plays a
 * sound, ramps the emission up, and then hands over to CheckForInput. While gaze lasts, a Return
 * or Space press plays the press sounds, runs the position animation with DeactivateAnimation, and
 * sets MainSceneManager.ExitButtonIsPressed. If gaze is lost first, the emission ramps down and
 * MainLoop starts again.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GazeAwareComponent))]
public class ExitButtonAnimated : MonoBehaviour
{
	[Header("References")]
	public Transform ButtonTransform;
	public Light ButtonLight;
	public GameObject Button;
	public PanelEmission PanelEmission;

	[Header("Colors")]
	public Color InactiveColor;
	public Color ActiveColor;
	public Color LightColor;

	[Header("Timing")]
	public float Duration = 1f;
	public AnimationCurve ActivateAnimation = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve DeactivateAnimation = AnimationCurve.EaseInOut(0, 0, 1, 1);

	[Header("Positions")]
	public Vector3 ButtonUp;
	public Vector3 ButtonDown;

	[Header("Sounds")]
	public System.Collections.Generic.List<AudioSource> PlayListWhenPressed;
	public AudioSource SoundWhenGazeOn;
	public AudioSource SoundWhenGazeOff;

	private bool _doCheckForInput;

	void Start()
	{
		SetInitalStates();

		// Both coroutines run at the same time, so the button can rise while MainLoop is already
		// waiting for gaze.
		StartCoroutine(MainLoop());
		StartCoroutine(AnimateButtonPosition(ActivateAnimation));

		_doCheckForInput = true;
	}

	public void Run()
	{
		_doCheckForInput = true;
	}

	private void SetInitalStates()
	{
		var emissionColorId = Shader.PropertyToID("_EmissionColor");
		PanelEmission.SetEmission(PanelEmission.EmissivePart.Exit, Color.black);
		Button.GetComponent<Renderer>().material.SetColor(emissionColorId, InactiveColor);
		ButtonTransform.localPosition = ButtonDown;
		ButtonLight.color = LightColor;
		// The light starts dark. AnimateButtonEmission later sets its intensity straight from the
		// curve value.
		ButtonLight.intensity = 0;
	}

	private IEnumerator MainLoop()
	{
		var gazeAwareComponent = GetComponent<GazeAwareComponent>();
		var hasGaze = gazeAwareComponent.HasGaze;

		// HasGaze is polled once per frame, so gaze is noticed at most a frame late.
		while (!hasGaze)
		{
			yield return null;
			hasGaze = gazeAwareComponent.HasGaze;
		}

		SoundWhenGazeOn.Play();
		yield return StartCoroutine(AnimateButtonEmission(ActivateAnimation));
		yield return StartCoroutine(CheckForInput(gazeAwareComponent));
	}

	private IEnumerator CheckForInput(GazeAwareComponent gazeAwareComponent)
	{
		while (gazeAwareComponent.HasGaze)
		{
			var keyDown = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space);

			// Keys are read every frame, but a press counts only while _doCheckForInput is true.
			if (_doCheckForInput &&  keyDown)
			{
				PlayListWhenPressed.ForEach(x => x.Play());
				yield return StartCoroutine(AnimateButtonPosition(DeactivateAnimation));

				MainSceneManager.GetInstance().ExitButtonIsPressed = true;
				// After a press the coroutine chain stops, so the button no longer reacts to gaze.
				yield break;
			}

			yield return null;
		}

		SoundWhenGazeOff.Play();
		yield return StartCoroutine(AnimateButtonEmission(DeactivateAnimation));
		// The new MainLoop is not yielded on. This coroutine ends while the new one waits for gaze
		// again.
		StartCoroutine(MainLoop());
	}

	private IEnumerator AnimateButtonPosition(AnimationCurve animationCurve)
	{
		var elapsedTime = 0.0f;

		// On the last frame progress can pass 1. For example, Duration 1 and elapsed 1.02
		// evaluates the curve at 1.02.
		while (elapsedTime < Duration)
		{
			elapsedTime += Time.deltaTime;
			var progress = elapsedTime / Duration;
			var curveValue = animationCurve.Evaluate(progress);

			// Both curves lerp between the same two positions, so only the curve's shape decides
			// the direction of travel.
			ButtonTransform.localPosition = Vector3.Lerp(ButtonDown, ButtonUp, curveValue);

			yield return null;
		}
	}

	private IEnumerator AnimateButtonEmission(AnimationCurve animationCurve)
	{
		var emissionId = Shader.PropertyToID("_EmissionColor");
		var elapsedTime = 0.0f;

		while (elapsedTime < Duration)
		{
			elapsedTime += Time.deltaTime;
			var progress = elapsedTime / Duration;
			var curveValue = animationCurve.Evaluate(progress);

			// The renderer is looked up every frame, and the button and panel emission are driven
			// by the same curve value.
			Button.GetComponent<Renderer>().material.SetColor(emissionId, Color.Lerp(InactiveColor, ActiveColor, curveValue));
			PanelEmission.SetEmission(PanelEmission.EmissivePart.Exit, Color.Lerp(Color.black, ActiveColor, curveValue));

			ButtonLight.intensity = curveValue;
			yield return null;
		}
	}
}
