/*
 * Spawns obstacles on the beat of the music. Start gathers the lanes under the Lanes object,
 * builds one pool per prefab and subscribes to MusicController.callback. On each beat, the code
 * picks a lane weighted away from the previous one, picks an obstacle type suited to that lane,
 * and places a pooled object at the lane's position. The first beat after a playlist selection
 * also recalculates the lane and background scroll speeds from the beat duration. Placing a sofa
 * or table makes the next beat spawn nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{

    public static ObstacleManager current;
    private List<GameObject> laneList;
    /// <summary>
    /// The pools are indexed as 0 cup, 1 drunk, 2 liquid, 3 sofa, 4 table, in the order Start fills
    /// them.
    /// </summary>
    private ObjectPooler[] objectPools;

    public GameObject cupPrefab;
    public GameObject drunkPrefab;
    public GameObject liquidPrefab;
    public GameObject sofaPrefab;
    public GameObject tablePrefab;
    public GameObject lanes;

    [SerializeField] private float cupPercent = 0.3f;
    [SerializeField] private float drunkPercent = 0.25f;
    [SerializeField] private float liquidPercent;
    [SerializeField] private float sofaPercent = 0.25f;
    [SerializeField] private float tablePercent = 0.2f;

    /// <summary>
    /// selectLaneIndex takes this share away from the previous lane and splits it evenly between
    /// the other two lanes.
    /// </summary>
    [SerializeField] private float reduceByPercent = 0.2f;

    private int lastLaneIndex;

    private float[] lanePercent; 

    /// <summary>
    /// This is set when a sofa or table is chosen for the middle lane. The next beat clears it
    /// instead of spawning.
    /// </summary>
    private bool beatSkip;
    private float lastBeat;
    private bool calculateBeat;
    /// <summary>
    /// While this is true, tempo calibration is blocked. A playlist-select callback clears it, so
    /// the following beat recalibrates and then sets it again.
    /// </summary>
    private bool firstBeat;

    void Awake()
    {
        current = this;
    }

    void OnDestroy()
    {
        MusicController.callback -= MusicCallback;
    }

	// Use this for initialization
    void Start()
    {
        laneList = new List<GameObject>();
        lanes = GameObject.Find("Lanes");
        foreach (Transform child in lanes.transform)
        {
            laneList.Add(child.gameObject);
        }
        lastLaneIndex = 0;

        lanePercent = new float[3];
        for(int i = 0; i < lanePercent.Length; i++)
        {
            lanePercent[i] = 0;
        }

        objectPools = new ObjectPooler[5];
        objectPools[0] = gameObject.AddComponent<ObjectPooler>();
        objectPools[0].initialize(cupPrefab);
        objectPools[1] = gameObject.AddComponent<ObjectPooler>();
        objectPools[1].initialize(drunkPrefab);
        objectPools[2] = gameObject.AddComponent<ObjectPooler>();
        objectPools[2].initialize(liquidPrefab);
        objectPools[3] = gameObject.AddComponent<ObjectPooler>();
        objectPools[3].initialize(sofaPrefab);
        objectPools[4] = gameObject.AddComponent<ObjectPooler>();
        objectPools[4].initialize(tablePrefab);

        MusicController.callback += MusicCallback;
        beatSkip = false;
        firstBeat = true;
    }

    private void SpawnObstacle()
    {
        int laneIndex = selectLaneIndex();
        int poolIndex = selectPoolIndex(laneIndex);

        // Spawn obstacle in current lane but skip a beat before spawning another
        GameObject obj = objectPools[poolIndex].GetPooledObject();
        if (obj == null)
            return;
        // Lane 0 sets the object's input type to false and lane 2 sets it to true. The middle lane
        // leaves it unchanged.
        switch (laneIndex)
        {
            case 0:
                obj.GetComponent<ObjectSuperClass>().SetInputType(false);
                break;
            case 2:
                obj.GetComponent<ObjectSuperClass>().SetInputType(true);
                break;
        }
        obj.transform.position = new Vector3(laneList[laneIndex].transform.position.x, laneList[laneIndex].transform.position.y, 0);
        obj.GetComponent<ObjectSuperClass>().OnPlace();
        obj.gameObject.SetActive(true);
    }

    private int selectLaneIndex()
    {
        int returnVal = 0;

        // Get percentages for each index
        for(int i = 0; i < lanePercent.Length; ++i)
        {
            // With the default 0.2, the previous lane gets 0.133 and each other lane gets 0.433,
            // for a total of about 1. For example, if lastLaneIndex was 0, a roll of 0.5 is above
            // 0.133 but within 0.566, so lane 1 is chosen.
            if(i == lastLaneIndex)
            {
                lanePercent[i] = .333f - reduceByPercent;
            } else
            {
                lanePercent[i] = .333f + ( ( reduceByPercent / 2 ));
            }
        }

        // Calculate the index using a float 0.0 - 1.0
        float prob = UnityEngine.Random.value;
        if(prob <= lanePercent[0])
        {
            returnVal = 0;
        } else if (prob <= lanePercent[0] + lanePercent[1])
        {
            returnVal = 1;
        } else
        {
            returnVal = 2;
        }

        lastLaneIndex = returnVal;
        return returnVal;
    }

    private int selectPoolIndex(int laneIndex)
    {
        int returnVal = 0;
        if (laneIndex == 1)
        {
            float prob = UnityEngine.Random.value;
            // With the field defaults, the middle lane gives a cup below 0.3625, a sofa below
            // 0.6125 and a table otherwise.
            if(prob < drunkPercent / 4 + cupPercent)
            {
                returnVal = 0;
            } else if(prob < drunkPercent/4 + liquidPercent / 2 + cupPercent + sofaPercent)
            {
                returnVal = 3;
                beatSkip = true;
            } else
            {
                returnVal = 4;
                beatSkip = true;
            }
        }

        else
        {
            float prob = UnityEngine.Random.value;
            // With the defaults, the outer lanes give a drunk up to 0.4. The liquid bound only
            // adds liquidPercent, which defaults to 0, so liquid appears only when that field is
            // raised. All other rolls give a cup.
            if(prob <= drunkPercent + tablePercent/3 + sofaPercent/3)
            {
                returnVal = 1;
            } else if (prob < drunkPercent + liquidPercent + tablePercent/3 + sofaPercent/3)
            {
                returnVal = 2;
            } else
            {
                returnVal = 0;
            }
        }
        return returnVal;

    }

    void MusicCallback(MusicController.MusicData data)
    {
        AkMusicSyncCallbackInfo info = data.inInfo as AkMusicSyncCallbackInfo;
        if (data.inType == AkCallbackType.AK_MusicPlaylistSelect)
            firstBeat = false;
        if (data.inType == AkCallbackType.AK_MusicSyncBeat)
        {
            if (!firstBeat)
            {
                // Calibrate tempo
                foreach (Transform child in lanes.transform)
                {
                    float distToCleanSpot = child.GetComponent<Lane>().transform.position.y - CleaningArea.current.transform.position.y;
                    // The speed covers the distance to the cleaning area in eight beats, plus a
                    // third of the beat duration. For example, 10 units with a 0.5 s beat gives 10
                    // / 4 + 0.167 = 2.667.
                    float incrementTimePerSignalIntervall = 8 * info.segmentInfo_fBeatDuration;
                    float speed = distToCleanSpot / incrementTimePerSignalIntervall + info.segmentInfo_fBeatDuration / 3;
                    child.GetComponent<Lane>().Speed = speed;
                    // The background takes each lane's speed in turn, so it ends up with the last
                    // lane's value.
                    ScrollBackground.current.speed = speed;
                }
                firstBeat = true;
            }
            if (beatSkip)
            {
                beatSkip = false;
                return;
            }
            SpawnObstacle();
        }
    }

    public float[] GetObstaclePercentage()
    {
        // This order (table, sofa, cup, drunk, liquid) is not the same as the pool order.
        return new float[] { tablePercent, sofaPercent, cupPercent, drunkPercent, liquidPercent };
    }
}
