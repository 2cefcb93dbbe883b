// Stand-in for the Wwise sound engine (not Wwise itself): each call prints one line, and music posted with beat
// callbacks plays as beats counted in the game's frames, until a Stop_ event.
using System;
using System.Collections.Generic;
using UnityEngine;

[Flags]
public enum AkCallbackType : uint
{
    AK_MusicSyncBeat = 1,
    AK_MusicPlaylistSelect = 2
}

public class AkMusicSyncCallbackInfo
{
    public float segmentInfo_fBeatDuration;
}

public static class AkSoundEngine
{
    public delegate void EventCallback(object in_cookie, AkCallbackType in_type, object in_info);

    static readonly List<AkMusic> playing = new List<AkMusic>();

    public static void PostEvent(string name, GameObject gameObject)
    {
        Console.WriteLine("Wwise: PostEvent " + name);
        if (!name.StartsWith("Stop_"))
            return;
        foreach (var music in playing)
            UnityEngine.Object.Destroy(music);
        playing.Clear();
    }

    public static void PostEvent(string name, GameObject gameObject, uint flags, EventCallback callback, object cookie)
    {
        PostEvent(name, gameObject);
        if ((flags & (uint)AkCallbackType.AK_MusicSyncBeat) == 0)
            return;
        var music = gameObject.AddComponent<AkMusic>();
        music.callback = callback;
        music.cookie = cookie;
        playing.Add(music);
        // Sent even when flags lack AK_MusicPlaylistSelect, unlike Wwise, which delivers only the
        // callback types asked for in flags.
        callback(cookie, AkCallbackType.AK_MusicPlaylistSelect, null);
    }

    public static void SetRTPCValue(string name, float value, GameObject gameObject) =>
        Console.WriteLine($"Wwise: SetRTPCValue {name} {value}");
}

// Counts the beats of the music playing on its object.
public class AkMusic : MonoBehaviour
{
    internal AkSoundEngine.EventCallback callback;
    internal object cookie;
    const float beat = 60f / 120; // the music's tempo: 120 beats a minute
    float sinceBeat;

    void Update()
    {
        sinceBeat += Time.deltaTime;
        if (sinceBeat < beat)
            return;
        sinceBeat -= beat;
        callback(cookie, AkCallbackType.AK_MusicSyncBeat, new AkMusicSyncCallbackInfo { segmentInfo_fBeatDuration = beat });
    }
}
