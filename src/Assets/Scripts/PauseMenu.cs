/*
 * Runs the end-of-level screen. The single instance hides its child images in Awake. GameOver
 * shows them with a polaroid chosen by grade, writes the score and stops time. Restart and
 * MainMenu hand control to GameManager and hide the images again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu pauseMenu;
    Image[] children;
    [SerializeField] private Sprite[] polaroids;

    void Awake()
    {
        // A second instance removes only this component and leaves its GameObject in place.
        if (pauseMenu != null && pauseMenu != this)
        {
            DestroyImmediate(this);
            return;
        }

        // The array is captured once here, so later calls can still toggle images that are
        // inactive by then.
        children = transform.GetComponentsInChildren<Image>();
        foreach (Image child in children)
        {
            child.gameObject.SetActive(false);
        }

        pauseMenu = this;
    }

    public void GameOver(int grade)
    {
        foreach (Image child in children)
        {
            child.gameObject.SetActive(true);
            if (child.gameObject.name == "CleanLevel")
            {
                switch (grade)
                {
                    case 0:
                        child.sprite = polaroids[0];
                        break;
                    case 1:
                        child.sprite = polaroids[1];
                        break;
                    case 2:
                        child.sprite = polaroids[2];
                        break;
                    // Grades outside 0 to 2 keep the image's current sprite.
                    default:
                        break;
                }
            }
        }
        transform.Find("Image").Find("YourScore").GetComponent<Text>().text = FindObjectOfType<Score>().GetCurrentScore().ToString();
        FindObjectOfType<Score>().UpdateMaxScore();
        Time.timeScale = 0;
    }

    public void Restart()
    {
        GameManager.gameManager.Restart();
        foreach(Image child in children)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void MainMenu()
    {
        GameManager.gameManager.MainMenu();
        foreach (Image child in children)
        {
            child.gameObject.SetActive(false);
        }
    }
}
