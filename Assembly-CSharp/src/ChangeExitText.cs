/*
 * Waits until the BlowUpAsteroid quest is checked, then hides the first exit text and shows the
 * second, renders the texture camera once, runs the exit button, and disables itself so this
 * happens only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeExitText : MonoBehaviour
{
    [SerializeField]
    private Camera _textureCamera;
    [SerializeField]
    private Text _firstExitText;
    [SerializeField]
    private Text _secondExitText;
    [SerializeField]
    private ExitButtonAnimated _exitButton;

    // Use this for initialization
    void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () {
	    if (MainSceneManager.GetInstance().IsQuestChecked(QuestLogItem.BlowUpAsteroid))
	    {
	        _firstExitText.enabled = false;
	        _secondExitText.enabled = true;
	        _textureCamera.Render();
	        _exitButton.Run();
	        enabled = false;
	    }
	}
}
