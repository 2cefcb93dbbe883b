using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu pauseMenu;
    Image[] children;
    [SerializeField] private Sprite[] polaroids;

    void Awake()
    {
        if (pauseMenu != null && pauseMenu != this)
        {
            DestroyImmediate(this);
            return;
        }

        children = transform.GetComponentsInChildren<Image>();
        foreach (Image children in children)
        {
            children.gameObject.SetActive(false);
        }

        pauseMenu = this;
    }

    public void GameOver(int grade)
    {
        foreach (Image children in children)
        {
            children.gameObject.SetActive(true);
            if (children.gameObject.name == "CleanLevel")
            {
                switch (grade)
                {
                    case 0:
                        children.sprite = polaroids[0];
                        break;
                    case 1:
                        children.sprite = polaroids[1];
                        break;
                    case 2:
                        children.sprite = polaroids[2];
                        break;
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
        foreach(Image children in children)
        {
            children.gameObject.SetActive(false);
        }
    }

    public void MainMenu()
    {
        GameManager.gameManager.MainMenu();
        foreach (Image children in children)
        {
            children.gameObject.SetActive(false);
        }
    }
}
