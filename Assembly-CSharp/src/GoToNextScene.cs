/*
 * Advances to the next scene through ApplicationManager as soon as the object starts.
 */
using UnityEngine;

public class GoToNextScene : MonoBehaviour
{
    void Start ()
    {
        ApplicationManager.GetInstance().GoToNextScene();
    }
}
