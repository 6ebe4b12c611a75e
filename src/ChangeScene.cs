/*
 * Scene loading, quitting, and window show and hide actions, meant to be wired to UI events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour 
{
    public void Change(string sceneName)
    {
        SceneManager.LoadScene( sceneName );
    }

    public void Exit()
    {
        Application.Quit();

    }

    public void LoadWindow(GameObject windowToLoad)
    {
        windowToLoad.SetActive( true );
    }

    public void HideWindow(GameObject windowToHide)
    {
        windowToHide.SetActive( false );
    }
    
}
