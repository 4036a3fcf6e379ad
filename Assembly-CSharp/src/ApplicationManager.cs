/*
 * Lazily creates a single ApplicationManager on a new GameObject that survives scene loads. It
 * moves between scenes by build index relative to the active scene (one forward or two forward),
 * or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationManager : MonoBehaviour
{
    private static ApplicationManager _instance = null;

    public static ApplicationManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameObject { name = "ApplicationManager" }.AddComponent<ApplicationManager>();
            DontDestroyOnLoad(_instance);
        }
        return _instance;
    }

    public void GoToNextScene()
    {
        var currentBuildIndex = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(currentBuildIndex + 1);
    }

    public void SkipNextScene()
    {
        var currentBuildIndex = SceneManager.GetActiveScene().buildIndex;
        // Skips exactly one scene: from build index 1 this loads index 3.
        SceneManager.LoadScene(currentBuildIndex + 2);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
