/*
 * Drives a TextMesh HUD through timed welcome messages, then interleaved quest hints and general
 * messages, and finally an exit message. Update is a state machine. The display states pick the
 * next message once Time.timeSinceLevelLoad reaches its start time, store it in _newText, remember
 * where to return in _oldHudState, and switch to Updating. Updating fades the old text out, swaps
 * in the new one with a delayed sound, fades in, and then restores the remembered state. Start
 * builds every string once, so the timing and wrap fields must be set before it runs.
 */
using System;
using Tobii.EyeX.Intro.Localization;
using UnityEngine;
using System.Collections.Generic;

public class HUD : MonoBehaviour
{
	/// <summary>
	/// All start times are seconds since level load.
	/// </summary>
	public float StartTimeWelcome1;
	public float StartTimeWelcome2;

	public float StartTimeGeneral1;
	public float StartTimeGeneral2;
	public float StartTimeGeneral3;
	public float StartTimeGeneral4;

	public float StartTimeQuest1;
	public float StartTimeQuest2;

	public float TextSoundDelay;

	public float FadeInDuration = 1f;

	/// <summary>
	/// These are passed to StringExtensions.WrapText for every message in Start. Changing them
	/// later has no effect on the text.
	/// </summary>
	public int AllowedTextRowLength = 10;
	public int AllowedTextWordLength = 10;

	private TextMesh _textComponent;
	private MainSceneManager _mainSceneManager;
	private AudioSource _audioSource;
	private String _exitMessage;

	private String _newText;
	private float _progress;

	/// <summary>
	/// Defaults to ShowWelcomeMessages, the first enum member, so the HUD begins with the welcome
	/// list.
	/// </summary>
	private HudState _currentHudState;
	private HudState _oldHudState;
	/// <summary>
	/// Defaults to FadeOut. The very first message skips the fade-out because UpdateText treats
	/// empty text specially.
	/// </summary>
	private TextState _currentTextState;

	/// <summary>
	/// These indices only move forward, so each message is considered at most once.
	/// </summary>
	private int _questLogIndex;
	List<QuestItem> _questLogList;

	private int _welcomeMessagesIndex;
	List<HudTextItem> _welcomeMessages;

	private int _generalMessagesIndex;
	List<HudTextItem> _generalMessages;

	void Start()
	{
		_textComponent = GetComponent<TextMesh>();
		_mainSceneManager = MainSceneManager.GetInstance();
		_audioSource = GetComponent<AudioSource>();

		//////////////////////
		// WELCOME MESSAGES
		//////////////////////
		_welcomeMessages = new List<HudTextItem>
		{
			new HudTextItem(
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_Hi,AllowedTextRowLength, AllowedTextWordLength)) + "\n"
				+ StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_ExperienceEyeTracking,AllowedTextRowLength, AllowedTextWordLength)),
				StartTimeWelcome1),

			new HudTextItem(
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_AutoPilot, AllowedTextRowLength, AllowedTextWordLength)) + "\n"
			    + StringExtensions.BidirectionalUnicodeFix(
			    StringExtensions.WrapText(Resource.GamingExperience_Body_HeadMount, AllowedTextRowLength, AllowedTextWordLength)),
			StartTimeWelcome2)
		};

		//////////////////////
		// GENERAL MESSAGES
		//////////////////////
		_generalMessages = new List<HudTextItem>
		{
			new HudTextItem(
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_LookAround,AllowedTextRowLength, AllowedTextWordLength)),
				StartTimeGeneral1),

			new HudTextItem(
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_Alert, AllowedTextRowLength, AllowedTextWordLength)) + "\n"
			        + StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_EnteringAsteroidBelt, AllowedTextRowLength, AllowedTextWordLength)) + "\n"
				+ StringExtensions.BidirectionalUnicodeFix(
			    StringExtensions.WrapText(Resource.GamingExperience_Body_GunsArmed, AllowedTextRowLength, AllowedTextWordLength)) + "\n"
				+ StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_FireAtWill, AllowedTextRowLength, AllowedTextWordLength)),
				StartTimeGeneral2),

			new HudTextItem(
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_LeavingAsteroids, AllowedTextRowLength, AllowedTextWordLength)),
				StartTimeGeneral3),

			new HudTextItem(
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_PressExitButton, AllowedTextRowLength, AllowedTextWordLength)),
				StartTimeGeneral4)
		};

		//////////////////////
		// EXIT MESSAGE
		//////////////////////
		_exitMessage = 
			StringExtensions.BidirectionalUnicodeFix(
			StringExtensions.WrapText(Resource.GamingExperience_Body_LeavingGameExperience, AllowedTextRowLength, AllowedTextWordLength)) + "\n" 
			+ StringExtensions.BidirectionalUnicodeFix(
			StringExtensions.WrapText(Resource.GamingExperience_Body_EnteringHyperspace,AllowedTextRowLength,AllowedTextWordLength));

		//////////////////////
		// QUEST LOG
		//////////////////////
		_questLogList = new List<QuestItem>
		{
			new QuestItem(
				QuestLogItem.BlowUpAsteroid,
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_HitSpaceBarToShoot, AllowedTextRowLength, AllowedTextWordLength)),
				StartTimeQuest1),

			new QuestItem(
				QuestLogItem.LookIntoSun,
				StringExtensions.BidirectionalUnicodeFix(
				StringExtensions.WrapText(Resource.GamingExperience_Body_Orientate, AllowedTextRowLength, AllowedTextWordLength)),
				StartTimeQuest2)
		};
	}

	void Update()
	{
		// The exit conditions are checked only in the two display states. A fade already in
		// progress finishes, and exit is taken on the first frame back.
		switch (_currentHudState)
		{
			case HudState.ShowWelcomeMessages:
				if (ShouldExit())
				{
					_currentHudState = HudState.ShowExitMessage;
				}
				else
				{
					HandleShowWelcomeMessages();
				}

				break;
			case HudState.ShowQuestLog:
				if (ShouldExit())
				{
					_currentHudState = HudState.ShowExitMessage;
				}
				else
				{
					HandleShowQuestLog();
				}
				
				break;
			case HudState.ShowExitMessage:
				HandleShowExitMessage();
				break;
			case HudState.Updating:
				UpdateText();
				break;

			default:
				// All four HudState values have cases, so this is reached only for a value outside
				// the enum.
				throw new ArgumentOutOfRangeException();
		}
	}

	private void HandleShowWelcomeMessages()
	{
		// No bounds check is needed, because once the last welcome message is taken, _oldHudState
		// becomes ShowQuestLog and this state is never re-entered.
		var welcomeMessage = _welcomeMessages[_welcomeMessagesIndex];
		if (welcomeMessage.StartTime > Time.timeSinceLevelLoad)
		{
			return;
		}

		_newText = welcomeMessage.Text;

		_oldHudState = _currentHudState;
		_currentHudState = HudState.Updating;
		_welcomeMessagesIndex++;

		// With two welcome messages, the second one raises the index to 2. That sets the flag
		// before its fade-in and routes the return to the quest log.
		if (_welcomeMessagesIndex == _welcomeMessages.Count)
		{
			_mainSceneManager.HeadMountMessageHasBeenActivated = true;
		}

		if (_welcomeMessagesIndex < _welcomeMessages.Count)
		{
			return;
		}

		_oldHudState = HudState.ShowQuestLog;
	}

	private void HandleShowQuestLog()
	{
		// The quest message goes first. If it started an update, the general message waits for a
		// later frame, so two messages due together are shown one after the other.
		HandleShowingQuestMessage();
		if (_currentHudState == HudState.ShowQuestLog)
		{
			HandleShowingGeneralMessage();
		}
	}

	private void HandleShowingGeneralMessage()
	{
		// Once every general message has been shown, the HUD keeps its last text until an exit
		// condition holds.
		if (_generalMessagesIndex >= _generalMessages.Count)
		{
			return;
		}
		
		var generalMessage = _generalMessages[_generalMessagesIndex];
		if (generalMessage.StartTime > Time.timeSinceLevelLoad)
		{
			return;
		}

		_generalMessagesIndex++;
		_newText = generalMessage.Text;

		_oldHudState = _currentHudState;
		_currentHudState = HudState.Updating;
	}

	private void HandleShowingQuestMessage()
	{
		if (_questLogIndex >= _questLogList.Count)
		{
			return;
		}
		
		var questItem = _questLogList[_questLogIndex];
		if (questItem.StartTime > Time.timeSinceLevelLoad)
		{
			return;
		}

		// The index advances before the quest check. An already checked quest is skipped for good,
		// and the next quest is considered on a later frame.
		_questLogIndex++;
		
		if (_mainSceneManager.IsQuestChecked(questItem.Item))
		{
			return;
		}

		_newText = questItem.Message;
		
		_oldHudState = _currentHudState;
		_currentHudState = HudState.Updating;
	}

	private void HandleShowExitMessage()
	{
		// After the exit message fades in, the state returns here with _newText already equal to
		// it. The message is therefore queued only once, and the HUD stays on it.
		if (_newText == _exitMessage)
		{
			return;
		}

		_newText = _exitMessage;
		_oldHudState = HudState.ShowExitMessage;
		_currentHudState = HudState.Updating;
	}

	private bool ShouldExit()
	{
		if (_mainSceneManager.ShouldAutoStartHyperSpeed() || _mainSceneManager.ExitButtonIsPressed)
		{
			return true;
		}

		return false;
	}

	private void UpdateText()
	{
		// HANDLE FIRST TIME
		if (_textComponent.text == String.Empty)
		{
			var color = _textComponent.color;
			color.a = 0;
			_textComponent.color = color;

			_currentTextState = TextState.SetNewText;
		}

		switch (_currentTextState)
		{
			case TextState.FadeOut:
				FadeOutText();
				break;
			case TextState.SetNewText:
				_textComponent.text = _newText;
				_currentTextState = TextState.FadeIn;

                // The sound is skipped whenever an exit condition holds at swap time, which
                // includes the exit message itself.
                if (!ShouldExit())
                {
                    _audioSource.PlayDelayed(TextSoundDelay);
                }
                break;
			case TextState.FadeIn:
				FadeInText();
				break;
		}
	}

	private void FadeOutText()
	{
		// _progress is shared by both fades and reset at the end of each, so they never overlap.
		_progress += Time.deltaTime;

		var color = _textComponent.color;
		// Fade-out also uses FadeInDuration. With a duration of 1, alpha is 0.5 after half a
		// second.
		color.a = Mathf.Lerp(1.0f, 0.0f, _progress / FadeInDuration);
		_textComponent.color = color;

		// The test is strictly greater than 1, so the phase ends on the first frame past the full
		// duration.
		if (_progress / FadeInDuration > 1.0f)
		{
			_currentTextState = TextState.SetNewText;
			_progress = 0f;
		}
	}

	private void FadeInText()
	{
		_progress += Time.deltaTime;

		var color = _textComponent.color;
		color.a = Mathf.Lerp(0.0f, 1.0f, _progress / FadeInDuration);
		_textComponent.color = color;

		if (_progress / FadeInDuration > 1)
		{
			// Returning to the remembered state and arming FadeOut means the next message starts
			// by fading out the current one.
			_currentHudState = _oldHudState;
			_currentTextState = TextState.FadeOut;
			_progress = 0;
		}
	}

	private enum HudState
	{
		ShowWelcomeMessages,
		ShowQuestLog,
		ShowExitMessage,
		Updating
	}

	private enum TextState
	{
		FadeOut,
		SetNewText,
		FadeIn
	}

	class QuestItem
	{
		public QuestItem(QuestLogItem item, string message, float startTime)
		{
			Item = item;
			Message = message;
			StartTime = startTime;
		}

		public readonly QuestLogItem Item;
		public readonly string Message;
		public readonly float StartTime;
	}

	class HudTextItem
	{
		public HudTextItem(string text, float startTime)
		{
			Text = text;
			StartTime = startTime;
		}

		public String Text;
		public float StartTime;
	}
}
