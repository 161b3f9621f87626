/*
 * Loads a scene by name or quits the application.
 */
using UnityEngine;

public class UIControl : MonoBehaviour
{
    public void ChangeScene(string sceneName)
    {
        Application.LoadLevel(sceneName);
    }

    public void QuitGame(bool quitGame)
    {
        Application.Quit();
    }
}
