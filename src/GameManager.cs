using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Audio;

/// <summary>
/// Holds the per-run score, multiplier, coin and bomb counts and keeps their on-screen texts in
/// step.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public Color[] ColorChoices;
    public LoadElement BossHPBarGlobal;
    public static int rageDamageMultiplier;
    public bool IsPresentCollected;
    public int CollectedCoins;
    public int Score;
    public int BossesKilled;
    public int TracksPlayed;
    public int Multiplier;
    public LoadElement VolumeBar;
    public LoadElement HPBar;
    private int bombCount;
    private int deathCount;
    private int respawnTokens;
    public int ThisLevelKills;
    [SerializeField]
    private Transform BigExplosion;
    [SerializeField]
    private Button ExplosionButton;

    public Text SongName;
    /// <summary>
    /// The text for the Score
    /// </summary>
    public Text ScoreTx;
    /// <summary>
    /// The text for the Multi
    /// </summary>
    public Text MutliTx;
    /// <summary>
    /// The text for the Coins
    /// </summary>
    public Text CoinsTx;
    /// <summary>
    /// The text for the Bomb count
    /// </summary>
    public Text BombsTx;

    internal int parts;

    public GameObject JoystickObject;
    public GameObject DPadObject;
    public GameObject BombOjbect;

    /// <summary>
    /// Returns a random color in the ColorChoices Array
    /// </summary>
    /// <returns></returns>
    public Color RandomColor()
    {
        return ColorChoices[Random.Range(0, ColorChoices.Length)];
    }

    private void Start()
    {
        rageDamageMultiplier = 0;
        // The bar's length is the volume headroom left. At volume 0.6 the max is 0.4, so the 0.1
        // step below fills a quarter, matching the 0.1 added to the volume next.
        if (VolumeBar) VolumeBar.Initialize(1 - FFTAnalyzer.instance.AudioSource.volume);
        if (VolumeBar) VolumeBar.Progress(0.1f);
        FFTAnalyzer.instance.AudioSource.volume += 0.1f;
        if (HPBar) HPBar.Initialize(Ship.instance._maxHp);
        // The multiplier starts one above the saved mission phase and is capped at 45. Phase 0
        // gives x1.
        Multiplier = GoogleAPIHelper.instance.ActualUserData.MissionPhase + 1;
        if (Multiplier > 45) Multiplier = 45;
        if (MutliTx) MutliTx.text = "x" + Multiplier;
        TracksPlayed = 0;
        bombCount = 1;
    }
    /// <summary>
    /// Adds coins to the player
    /// </summary>
    /// <param name="val"></param>
    public void AddCoins(int val)
    {
        CollectedCoins += val;
        CoinsTx.text = CollectedCoins.ToString();
    }
    /// <summary>
    /// Adds score to the player
    /// </summary>
    /// <param name="val"></param>
    public void AddScore(int val)
    {
        // Integer math multiplies before dividing. For example, val 10 at x3 gives 15, while val 1
        // at x1 gives 0.
        Score += val * Multiplier / 2;
        ScoreTx.text = Score.ToString("N0");
    }
    /// <summary>
    /// Adds multi to the player
    /// </summary>
    public void AddMulti()
    {
        if (Multiplier < 60)
        {
            Multiplier++;
            MutliTx.text = "x" + Multiplier.ToString();
        }
    }
    /// <summary>
    /// Adds multi to the player with a custom value
    /// </summary>
    /// <param name="num"></param>
    public void AddMulti(int num)
    {
        // Only the value before adding is checked, so 69 plus 5 gives 74.
        if (Multiplier < 70)
        {
            Multiplier += num;
            MutliTx.text = "x" + Multiplier.ToString();
        }
    }
    /// <summary>
    /// Loads the scene with the given index
    /// </summary>
    /// <param name="index"></param>
    public void LoadLevel(int index)
    {
        // Time.timeScale is global and survives a scene load, so it and the pitch are set back to
        // 1 first.
        Time.timeScale = FFTAnalyzer.instance.AudioSource.pitch = 1;
        FFTAnalyzer.instance.DontChangeAudio = true;
        SceneManager.LoadScene(index);
    }
    /// <summary>
    /// Picksup a bomb and add it to the counter
    /// </summary>
    public void PickupBomb()
    {
        bombCount++;
        BombsTx.text = bombCount.ToString();
        // ExplodeBomb disables the button at zero bombs, so a pickup turns it back on.
        ExplosionButton.enabled = true;
    }
    /// <summary>
    /// Destroys all asteroids and add points if its one
    /// </summary>
    public void ExplodeBomb()
    {
        // With no bombs left, the call does nothing.
        if (bombCount <= 0)
            return;

        bombCount--;
        BombsTx.text = bombCount.ToString();
        if (bombCount <= 0)
        {
            ExplosionButton.enabled = false;
        }
        Instantiate(BigExplosion, Ship.instance.ThisTransform.position, Quaternion.identity);
    }
    /// <summary>
    /// Destroys all asteroids and add points if its one WITHOUT DECREASING THE AMOUNT OF BOMBS
    /// </summary>
    internal void ForceExplodeBomb()
    {
        Instantiate(BigExplosion, Ship.instance.ThisTransform.position, Quaternion.identity);
    }
    /// <summary>
    /// Ends the current song
    /// </summary>
    public void EndSong()
    {
        // Mode is compared with localized texts, so it must hold the text for the current
        // language.
        TracksPlayed++;
        // If its a campaign track then go to the next track
        if (FFTAnalyzer.instance.Mode == LocalizationCore.Get(20))
            Welteria.RTestBrowser.instance.NextTrack();
        // else if its a free play game, then show the rating.
        else if (FFTAnalyzer.instance.Mode == LocalizationCore.Get((int)LOCALIZATION.GAMEMODE_NORMAL) || FFTAnalyzer.instance.Mode == "Relax")
        {
            // A free explosion goes off before the rating is shown.
            ForceExplodeBomb();
            DeathAndRating.instance.RatingSingleShow(false);
        }
    }
    /// <summary>
    /// Picksup a part of your ship lol
    /// </summary>
    public void PickupPart()
    {
        parts++;
    }

    /// <summary>
    /// This only switches from joystick to D-pad. Passing true leaves the scene's layout untouched.
    /// </summary>
    public void SetJoystick(bool isJoystickEnabled)
    {
        if (!isJoystickEnabled)
        {
            JoystickObject.SetActive(false);
            DPadObject.SetActive(true);
            // Moves the bomb button to fit the D-pad layout.
            BombOjbect.GetComponent<RectTransform>().anchoredPosition = new Vector3(-171.3f, 82.7f);
        }
    }
}
