/*
 * Drives the main menu: it plays menu sound, hides the intro cutscene after 4.8 seconds, and
 * starts or quits the game when buttons are pressed.
 */
using System.Collections;
using UnityEngine;

public class MenuScript : MonoBehaviour
{
    [SerializeField] private GameObject cutscene;
    public void StartPressed()
    {
        Score.score.SetupScore();
        AkSoundEngine.PostEvent ("Play_Click", this.gameObject);
        AkSoundEngine.PostEvent ("Stop_Menu", this.gameObject);
        // Stopping coroutines first keeps repeated presses from queuing extra loads, and it also
        // cancels the cutscene timer if it is still pending.
        StopAllCoroutines();
        StartCoroutine(waitBeforeChangeScene());
    }

    public void ExitPressed()
    {
        GameManager.gameManager.QuitGame();
    }

    private IEnumerator waitBeforeChangeScene()
    {
        print("what");
        yield return new WaitForSeconds(0.4f);
        GameManager.gameManager.ChangeScene("SampleScene");
    }
    // Start is called before the first frame update
    void Start()
    {
        AkSoundEngine.PostEvent ("Play_Menu", this.gameObject);
        StartCoroutine(disableCutscene());
    }

    private IEnumerator disableCutscene()
    {
        yield return new WaitForSeconds(4.8f);
        cutscene.SetActive(false);
    }
}
