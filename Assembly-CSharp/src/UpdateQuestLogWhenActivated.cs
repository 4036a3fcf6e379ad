/*
 * On the first frame this object's GazeAwareComponent reports gaze, marks QuestItem as checked in
 * MainSceneManager.
 */
using UnityEngine;

public class UpdateQuestLogWhenActivated : MonoBehaviour
{
	public QuestLogItem QuestItem;

	private MainSceneManager _mainSceneManager;
	private GazeAwareComponent _gazeAwareComponent;

	void Start () {
		_mainSceneManager = MainSceneManager.GetInstance();
		_gazeAwareComponent = GetComponent<GazeAwareComponent>();
	}
	
	void Update () {
		if (_gazeAwareComponent.HasGaze)
		{
			_mainSceneManager.CheckQuest(QuestItem);
			// Destroying only this component, not the GameObject, stops further checks, so the
			// quest is reported once.
			Destroy(this);
		}
	}
}
