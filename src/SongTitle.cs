/*
 * Shows the selected song's title, wraps each supported artist name in bold coloured rich-text
 * tags, and restarts the title animation.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Welteria;

public class SongTitle : MonoBehaviour
{
    public void Start()
    {
        RTestBrowser.instance.OnSongSelected += OnSongSelected;
    }

    private void OnSongSelected(string songName)
    {
        var label = GetComponent<Text>();
        // The name passed to the event is replaced by the analyzer's cleaned track name.
        songName = FFTAnalyzer.instance.ClearTrackName;

        var title = songName;
        // Each supported artist found in the name has every occurrence replaced with the tagged
        // version, one artist after another.
        title = RTestBrowser.SupportedArtists.Where(artist => songName.Contains(artist))
          .Aggregate(title, (current, artist)
            => current.Replace(artist, $"<b><color=#FFC30055>{artist}</color></b>"));

        label.text = title;

        // Stopping before playing restarts the animation even if it is already running.
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play();
    }

    private int GetLengthWithoutTags(string s)
    {
        int result = 0;
        bool tag = false;
        for(int i = 0; i < s.Length; i++)
        {
            if (s[i] == '<') tag = true;
            if (s[i] == '>') tag = false;
            if (tag) result++;
        }
        return result;
    }
}
