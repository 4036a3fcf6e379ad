/*
 * Handlers for UI buttons: one quits through ApplicationManager, and the other opens the support
 * page in the browser and then quits.
 */
using UnityEngine;

public class ButtonCommands : MonoBehaviour
{
    public void Quit ()
    {
        ApplicationManager.GetInstance().Quit();
    }

    public void OpenSupportUrl ()
    {
        Application.OpenURL("http://www.vendor.example/support/");
        Quit();
    }
}
