/*
 * Waits two seconds, then loads MainGame in the background and holds back its activation until
 * loading nears completion.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    AsyncOperation GoTonextScene;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadingNextScene());
    }

    IEnumerator LoadingNextScene()
    {
        yield return new WaitForSeconds(2f);
        GoTonextScene = SceneManager.LoadSceneAsync("MainGame");
        GoTonextScene.allowSceneActivation = false;
        while (!GoTonextScene.isDone)
        {
            // With activation disallowed, progress stops at 0.9, so this marks loading as
            // finished. One more second passes before the switch.
            if (GoTonextScene.progress == 0.9f)
            {
                yield return new WaitForSeconds(1f);
                GoTonextScene.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
