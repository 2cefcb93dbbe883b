/*
 * Keeps one persistent manager across scene loads, passes cleaning-area hits and misses on to the
 * score, and handles scene changes and quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    GameObject gameOverObject;
    public static GameManager gameManager;


    void Awake()
    {
        // The first instance becomes the shared one, and any later copy destroys its own
        // GameObject, so every scene can carry a manager without duplicating it.
        if (gameManager == null)
        {
            gameManager = this;
        }

        if (gameManager != this)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        Score.score.SetupScore();
        // The cleaning-area events are static, so these subscriptions do not depend on which
        // scene's area exists.
        CleaningArea.OnMiss += CleaningArea_OnMiss;
        CleaningArea.OnHit += CleaningArea_OnHit;
    }

    private void OnDestroy()
    {
        CleaningArea.OnMiss -= CleaningArea_OnMiss;
        CleaningArea.OnHit -= CleaningArea_OnHit;
    }

    private void CleaningArea_OnHit(ObjectType obj, InputGrade grade)
    {
        Score.score.Hit(obj, grade);
    }

    private void CleaningArea_OnMiss(ObjectType obj)
    {
        Score.score.Miss(obj);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeScene(string sceneName)
    {
        Debug.Log("Start");
        SceneManager.LoadScene(sceneName);
        if (sceneName == "SampleScene")
        {
            gameOverObject = GameObject.Find("GameOver");
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void Restart()
    {
        // Time scale is reset to 1 before loading so the next scene does not start paused or
        // slowed.
        Time.timeScale = 1;
        gameManager.ChangeScene("SampleScene");
    }

    public void MainMenu()
    {
        Time.timeScale = 1;
        gameManager.ChangeScene("MainMenuScene");
    }
}
