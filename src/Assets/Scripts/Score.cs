/*
 * Counts points, hits and misses for a run in the instance that Awake stores in Score.score.
 * Reaching maxMisses misses stops the music and opens the game-over panel with a cleanliness
 * grade.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    public static Score score;
    [SerializeField] private int maxMisses = 10;
    private int points;
    private int hits;
    private int misses;

    void Awake()
    {
        score = this;
    }

    public void SetupScore()
    {
        points = 0;
        hits = 0;
        misses = 0;
    }

    public void Hit(ObjectType type, InputGrade grade)
    {
        hits++;
        // Good 50, Great 75, Excellent 100
        points += 50 + 25 * (int)grade;
    }

    public void Miss(ObjectType type)
    {
        misses++;
        // Only the miss that reaches maxMisses exactly ends the run; later misses do not end it
        // again.
        if (misses == maxMisses)
        {
            // How clean the place is: 2 from 80% hits, 1 from 50%, else 0
            float cleaned = (float)hits / (hits + misses);
            int grade = cleaned >= 0.8f ? 2 : cleaned >= 0.5f ? 1 : 0;
            MusicController.current.death();
            PauseMenu.pauseMenu.GameOver(grade);
        }
    }

    public int GetCurrentScore()
    {
        return points;
    }

    public void UpdateMaxScore()
    {
        // An unset MaxScore reads as 0, so any positive score gets stored.
        if (points > PlayerPrefs.GetInt("MaxScore"))
            PlayerPrefs.SetInt("MaxScore", points);
    }
}
