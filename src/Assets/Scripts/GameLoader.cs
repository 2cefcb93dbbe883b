using UnityEngine;

public class GameLoader : MonoBehaviour
{
    public GameManager gameManager;

    void Awake()
    {
        if (GameManager.gameManager == null)
            Instantiate(gameManager);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
