using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's singletons and events are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Output is redirected before Host.Start so the first lines the game prints, such as
        // "PostEvent Play_Menu", are captured.
        Console.SetOut(output);
        // A fixed seed makes random choices repeat from run to run.
        UnityEngine.Random.InitState(1);
        Host.Start();
    }

    string Said()
    {
        string said = output.ToString();
        // Clearing the builder after reading is what makes the next Said return only newer lines.
        output.GetStringBuilder().Clear();
        return said;
    }

    static void Play()
    {
        Host.Click("Start");
        // The obstacle manager appears between 0.3 s and 0.45 s after Start is clicked, so 0.5 s
        // is past the load.
        Host.Wait(0.5f);
    }

    // World positions to screen pixels: 192 pixels a unit, the screen's centre at the world's origin.
    static void Tap(float x, float y) => Host.Tap(x * 192 + 540, y * 192 + 960);
    /// <summary>
    /// Same mapping as Tap, e.g. world (0, -3) becomes pixel (540, 384).
    /// </summary>
    static void Swipe(float x1, float y1, float x2, float y2) => Host.Swipe(x1 * 192 + 540, y1 * 192 + 960, x2 * 192 + 540, y2 * 192 + 960);

    static GameObject Place(GameObject prefab, float x, float y)
    {
        var obj = UnityEngine.Object.Instantiate(prefab);
        obj.transform.position = new Vector3(x, y, 0);
        // The obstacle's own placement step is run by hand, then 0.1 s of frames pass before the
        // test acts on it.
        obj.GetComponent<ObjectSuperClass>().OnPlace();
        Host.Wait(0.1f);
        return obj;
    }

    [Fact]
    public void MenuKeepsOneGameManagerAndHidesTheCutscene()
    {
        Assert.Contains("PostEvent Play_Menu", Said());
        // The cutscene is still there at 4.7 s and gone by 4.95 s.
        Host.Wait(4.7f);
        Assert.NotNull(GameObject.Find("Cutscene"));
        Host.Wait(0.25f);
        Assert.Null(GameObject.Find("Cutscene"));
        GameManager.gameManager.ChangeScene("MainMenuScene");
        Host.Wait(0.1f);
        // Reloading the menu must leave exactly one active object carrying a GameManager.
        Assert.Single(Engine.objects, o => o.activeInHierarchy && o.GetComponent<GameManager>() != null);
    }

    [Fact]
    public void StartSetsUpTheScoreAndLoadsTheGame()
    {
        // A hit scored before Start shows that Start resets the score to 0.
        Score.score.Hit(ObjectType.TRASH, InputGrade.GOOD);
        Host.Click("Start");
        string said = Said();
        Assert.Contains("PostEvent Play_Click", said);
        Assert.Contains("PostEvent Stop_Menu", said);
        Assert.Equal(0, Score.score.GetCurrentScore());
        Host.Wait(0.3f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ObstacleManager>());
        Host.Wait(0.15f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ObstacleManager>());
    }

    [Fact]
    public void ExitQuits()
    {
        Host.Click("Exit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void MusicBeatsSpawnObstaclesThatComeDownTheLanes()
    {
        Play();
        // Waits until 2.8 s after the level loaded, however long Play already took; the song must
        // not start before then but must by 2.9 s.
        Host.Wait(2.8f - Time.timeSinceLevelLoad);
        Assert.DoesNotContain("Play_Song", Said());
        Host.Wait(0.1f);
        Assert.Contains("PostEvent Play_Song", Said());
        Host.Wait(0.5f);

        // With 0.5 s beats, 9 units (y 6 to -3) in 8 beats is 2.25 units a second, plus 0.5 / 3,
        // giving about 2.417.
        float beat = 0.5f, speed = (6 - (-3)) / (8 * beat) + beat / 3;
        foreach (Transform lane in GameObject.Find("Lanes").transform)
            Assert.Equal(speed, lane.GetComponent<Lane>().Speed, 3);
        Assert.Equal(speed, ScrollBackground.current.speed, 3);
        var first = Assert.Single(GameObject.FindGameObjectsWithTag("Object"));
        Assert.Contains(first.transform.position.x, new[] { -1.8f, 0, 1.8f });
        Assert.Equal(6, first.transform.position.y, 0.1);

        float background = ScrollBackground.current.transform.position.y;
        Host.Wait(1);
        Assert.Equal(6 - speed, first.transform.position.y, 0.1);
        Assert.Equal(background - speed, ScrollBackground.current.transform.position.y, 0.1);
        // At most 600 frames (10 s); the loop ends as soon as the obstacle is deactivated, which
        // must happen below y -5.4.
        for (int i = 0; i < 600 && first.activeInHierarchy; i++)
            Host.Wait(1 / 60f);
        Assert.False(first.activeInHierarchy);
        Assert.True(first.transform.position.y < -5.4f);
    }

    [Fact]
    public void TapOnACupIsGradedScoredAndBringsInTheChords()
    {
        Play();
        int score = 0;
        // Taps 0, 0.4 and 0.7 units below the cup, so the running score goes 100, 175, 225.
        foreach (var (distance, grade, points) in new[] { (0f, "Excellent", 100), (0.4f, "Great", 75), (0.7f, "Good", 50) })
        {
            var cup = Place(ObstacleManager.current.cupPrefab, 0, -3);
            Tap(0, -3 - distance);
            Assert.Equal(score += points, Score.score.GetCurrentScore());
            string said = Said();
            Assert.Contains("GradeArea: " + grade, said);
            Assert.Contains("SetRTPCValue Chords_Volume 100", said);
            // By 0.6 s after a clean, the cup has been deactivated.
            Host.Wait(0.6f);
            Assert.False(cup.activeInHierarchy);
        }
    }

    [Fact]
    public void SwipesAndHoldCleanTheirObstacles()
    {
        Play();
        var obstacles = ObstacleManager.current;
        // Left cleans the drunk, up the sofa and down the table, each raising its own instrument's
        // volume.
        foreach (var (prefab, x, dx, dy, instrument) in new[] {
            (obstacles.drunkPrefab, -1.8f, -1f, 0f, "Drums"), (obstacles.sofaPrefab, 0f, 0f, 1f, "Lead"), (obstacles.tablePrefab, 0f, 0f, -1f, "Bass") })
        {
            var obj = Place(prefab, x, -3).GetComponent<ObjectSuperClass>();
            Swipe(x, -3, x + dx, -3 + dy);
            Assert.True(obj.GetWasDisabled());
            Assert.Contains(instrument + "_Volume 100", Said());
        }
        var spill = Place(obstacles.liquidPrefab, 1.8f, -3);
        // Pixel (885.6, 384) is world (1.8, -3), on the spill.
        Host.Hold(1.8f * 192 + 540, 384);
        Assert.False(spill.activeInHierarchy);
        // Four cleaned obstacles make 400.
        Assert.Equal(400, Score.score.GetCurrentScore());
    }

    [Fact]
    public void EmptyGesturesAndPassingObstaclesAreMisses()
    {
        Play();
        // Nine misses on an empty lane do not stop the songs; over the next 8 s passing obstacles
        // add misses, and "Stop_Songs" must be printed before any "_Volume 0" line.
        for (int i = 0; i < 9; i++)
            Tap(0, -3);
        Assert.DoesNotContain("Stop_Songs", Said());
        Host.Wait(8);
        string said = Said();
        int stop = said.IndexOf("PostEvent Stop_Songs");
        Assert.True(stop >= 0 && stop < said.IndexOf("_Volume 0"));
    }

    [Fact]
    public void TheTenthMissEndsTheGame()
    {
        // Zeroed so that the 100 scored below becomes the stored best.
        PlayerPrefs.SetInt("MaxScore", 0);
        Play();
        Place(ObstacleManager.current.cupPrefab, 0, -3);
        Tap(0, -3);
        Host.Wait(0.6f);
        // The cup scored 100; these ten taps on nothing are the misses that end the game, show the
        // score and freeze time.
        for (int i = 0; i < 10; i++)
            Tap(0, -3);
        string said = Said();
        Assert.Contains("PostEvent Stop_Songs", said);
        Assert.Contains("CleanLevel: Polaroid0", said);
        Assert.Contains("YourScore: 100", said);
        Assert.Equal(100, PlayerPrefs.GetInt("MaxScore"));
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Restart"));
    }

    [Fact]
    public void PolaroidShowsHowCleanThePlaceIs()
    {
        Play();
        // Each case is ended by ten misses; 40 good hits give Polaroid2, 10 to 39 give Polaroid1,
        // 9 give Polaroid0.
        foreach (var (hits, polaroid) in new[] { (40, 2), (39, 1), (10, 1), (9, 0) })
        {
            Score.score.SetupScore();
            for (int i = 0; i < hits; i++)
                Score.score.Hit(ObjectType.TRASH, InputGrade.GOOD);
            for (int i = 0; i < 10; i++)
                Score.score.Miss(ObjectType.NONE);
            Assert.Contains("CleanLevel: Polaroid" + polaroid, Said());
        }
    }

    [Fact]
    public void RestartBeginsANewGameAndMainMenuReturnsToTheMenu()
    {
        Play();
        Place(ObstacleManager.current.cupPrefab, 0, -3);
        Tap(0, -3);
        // Taps at y 3 touch no obstacle and count as misses.
        for (int i = 0; i < 10; i++)
            Tap(0, 3);
        Host.Click("Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Score.score.GetCurrentScore());
        Assert.Null(GameObject.Find("Restart"));
        // Discards the first game's output so the "Stop_Songs" check sees only the second game's.
        Said();
        for (int i = 0; i < 10; i++)
            Tap(0, 3);
        Assert.Contains("PostEvent Stop_Songs", Said());
        Assert.NotNull(GameObject.Find("Restart"));
        Host.Click("MainMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MenuScript>());
    }

    [Fact]
    public void GesturesAreReadAndDrawn()
    {
        Play();
        var swipes = new List<InputType>();
        Action<SwipeDetector.SwipeData> onSwipe = data => swipes.Add(data.Direction);
        SwipeDetector.OnSwipe += onSwipe;
        Transform tap = GameObject.Find("TapRenderer").transform, hold = GameObject.Find("HoldRenderer").transform;

        Tap(1, 2);
        Assert.Equal((1f, 2f), (tap.position.x, tap.position.y));
        // Pixel (348, 1344) is world (-1, 2).
        Host.Hold(348, 1344);
        Assert.Equal((-1f, 2f), (hold.position.x, hold.position.y));
        // In each swipe one axis is four times the other, and the expected direction follows the
        // longer axis.
        Swipe(0, 0, -1, 0.25f);
        Swipe(0, 0, 1, -0.25f);
        Swipe(0, 0, 0.25f, 1);
        Swipe(0, 0, -0.25f, -1);
        SwipeDetector.OnSwipe -= onSwipe;

        Assert.Equal(new[] { InputType.SWIPE_LEFT, InputType.SWIPE_RIGHT, InputType.SWIPE_UP, InputType.SWIPE_DOWN }, swipes);
        // Swipes and holds leave the tap marker where the last tap put it.
        Assert.Equal((1f, 2f), (tap.position.x, tap.position.y));
        var line = GameObject.Find("SwipeRenderer").GetComponent<LineRenderer>().positions;
        // The line's second point is the last swipe's end, world (-0.25, -1).
        Assert.Equal((-0.25f, -1f), (line[1].x, line[1].y));
    }

    [Fact]
    public void TheLowestObjectIsCleanedOnlyWithinTheDeadZone()
    {
        Play();
        var higher = Place(ObstacleManager.current.cupPrefab, -1.8f, -2.5f);
        var lowest = Place(ObstacleManager.current.cupPrefab, 0, -3.2f);
        // This tap is on the higher cup but scores nothing, since it is not the lowest object.
        Tap(-1.8f, -3);
        // 0.4 units beside the lowest cup is outside the dead zone; 0.25 units is inside.
        Tap(0.4f, -3);
        Assert.Equal(0, Score.score.GetCurrentScore());
        Tap(0.25f, -3);
        Assert.Equal(100, Score.score.GetCurrentScore());
        Host.Wait(0.6f);
        Assert.False(lowest.activeInHierarchy);
        Assert.True(higher.activeInHierarchy);
    }

    [Fact]
    public void ObstaclesKeepToTheirLanesAndBigOnesSkipTheNextBeat()
    {
        Play();
        Host.Wait(3.5f);
        // The distance an obstacle falls in one 0.5 s beat.
        float step = GameObject.Find("Lane").GetComponent<Lane>().Speed * 0.5f;
        var drunkLanes = new HashSet<float>();
        int big = 0;
        // Up to 900 frames (15 s), or until game over sets the time scale to 0.
        for (int frame = 0; frame < 900 && Time.timeScale > 0; frame++)
        {
            Host.Wait(1 / 60f);
            var obstacles = GameObject.FindGameObjectsWithTag("Object");
            foreach (var obj in obstacles)
            {
                Vector3 p = obj.transform.position;
                if (obj.GetComponent<Object_DrunkGuy>())
                {
                    Assert.NotEqual(0, p.x);
                    // A drunk is never in the middle lane, and the sign of its x scale is opposite
                    // to the sign of its x position.
                    Assert.Equal(-Math.Sign(p.x), Math.Sign(obj.transform.localScale.x));
                    drunkLanes.Add(p.x);
                }
                if (obj.GetComponent<Object_Sofa>() || obj.GetComponent<Object_Table>())
                {
                    Assert.Equal(0, p.x);
                    // Nothing may sit within 1.5 beats' fall above a sofa or table, so the beat
                    // after a big obstacle stays empty.
                    Assert.DoesNotContain(obstacles, other => other.transform.position.y > p.y && other.transform.position.y < p.y + 1.5f * step);
                    big++;
                }
            }
        }
        // Drunks must have used both side lanes.
        Assert.Equal(2, drunkLanes.Count);
        Assert.True(big > 0);
    }

    [Fact]
    public void APoolReusesBeforeItGrowsAndGivesNothingWhenItMayNot()
    {
        Play();
        var pool = ObstacleManager.current.GetComponent<ObjectPooler>();
        var taken = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            taken.Add(pool.GetPooledObject());
            taken[i].SetActive(true);
        }
        // Four requests while each result is active give four different objects.
        Assert.Equal(4, taken.Distinct().Count());
        Assert.DoesNotContain(pool.GetPooledObject(), taken);
        taken[2].SetActive(false);
        // A deactivated object is handed out again before the pool creates another.
        Assert.Same(taken[2], pool.GetPooledObject());
        taken[2].SetActive(true);
        pool.willGrow = false;
        // With growth off and every object active, the pool returns null.
        Assert.Null(pool.GetPooledObject());
    }
}
