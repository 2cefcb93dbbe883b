/*
 * Connects the Wwise sound engine to the game. It starts the level music once and forwards the
 * engine's beat and playlist callbacks to subscribers through the static callback event. It also
 * raises or mutes single instrument layers as cleaning hits and misses arrive. Awake publishes the
 * instance as current, Start subscribes to the CleaningArea events, and Update posts the music
 * event a short time after the level loads.
 */
using System;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController current;
    public string musicName;
    public struct MusicData
    {
        public System.Object inCookie;
        public AkCallbackType inType;
        public System.Object inInfo;
    }

    /// <summary>
    /// Starting with an empty handler lets MusicCallback raise the event even when nothing has
    /// subscribed.
    /// </summary>
    public static event Action<MusicData> callback = (MusicData a) => { };
    /// <summary>
    /// This is cleared after the first post, so Update starts the music only once per level.
    /// </summary>
    bool waitBeforeStart = true;
    bool needTutorial;

    void Awake()
    {
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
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
        // Each object type owns one instrument layer. A hit sets that layer's RTPC to 100 and a
        // miss sets it to 0. Other types leave the mix unchanged.
        switch (obj)
        {
            case ObjectType.DRUNK:
                AkSoundEngine.SetRTPCValue("Drums_Volume", 100, this.gameObject);
                break;
            case ObjectType.TRASH:
                AkSoundEngine.SetRTPCValue("Chords_Volume", 100, this.gameObject);
                break;
            case ObjectType.TABLE:
                AkSoundEngine.SetRTPCValue("Bass_Volume", 100, this.gameObject);
                break;
            case ObjectType.SOFA:
                AkSoundEngine.SetRTPCValue("Lead_Volume", 100, this.gameObject);
                break;
        }
    }

    private void CleaningArea_OnMiss(ObjectType obj)
    {
        switch (obj)
        {
            case ObjectType.DRUNK:
                AkSoundEngine.SetRTPCValue("Drums_Volume", 0, this.gameObject);
                break;
            case ObjectType.TRASH:
                AkSoundEngine.SetRTPCValue("Chords_Volume", 0, this.gameObject);
                break;
            case ObjectType.TABLE:
                AkSoundEngine.SetRTPCValue("Bass_Volume", 0, this.gameObject);
                break;
            case ObjectType.SOFA:
                AkSoundEngine.SetRTPCValue("Lead_Volume", 0, this.gameObject);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The music is posted once the level has run for more than 2.86 seconds.
        if (waitBeforeStart && Time.timeSinceLevelLoad > 2.86f && !needTutorial)
        {
            PostMusicEvent(musicName);
            waitBeforeStart = false;
        }
    }

    public void PostMusicEvent(string EventName)
    {
        // Only beat and playlist-select notifications are requested. Both reach MusicCallback with
        // this instance as the cookie.
        AkSoundEngine.PostEvent(EventName, this.gameObject, (uint)(AkCallbackType.AK_MusicSyncBeat | AkCallbackType.AK_MusicPlaylistSelect), MusicCallback, this);
    }     

    public void callRTPC()
    {
        AkSoundEngine.SetRTPCValue("Drums_Volume", 0, this.gameObject);
    }

    public void death()
    {
        AkSoundEngine.PostEvent("Stop_Songs", this.gameObject);
    }

    void MusicCallback(System.Object in_cookie, AkCallbackType in_type, System.Object in_info)
    {
        callback(new MusicData() { inCookie = in_cookie, inType = in_type, inInfo = in_info });
    }
}
