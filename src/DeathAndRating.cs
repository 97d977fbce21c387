/*
 * Drives the end-of-run screens: the death overlay with its respawn-token offer, and the
 * single-track rating panel that tallies rewards. A respawn spends a stored token to restore the
 * ship's health, audio and time scale, then grants three seconds of near-invulnerability. Without
 * a token but with at least 600 coins, it pauses the game and opens the purchase panel; BuyTokens
 * then adds a token, charges 600 coins, saves and retries the respawn. RatingSingleShow ends play
 * and restarts the track audio with a fade-in. RatingSingleAssingValues, reached through
 * FunctionCallRedirect, credits experience, coins, parts and objectives, reports scores and
 * achievements when the user is signed in, saves, and then counts the totals up on screen.
 */
using System.Collections;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class DeathAndRating : Singleton<DeathAndRating>
{
    public GameObject DeathObject;
    public GameObject RatingSingle;
    public GameObject Present;

    public Text DeathCounter;
    public Text TokensLeft;

    public Text EndText;
    public Text SingleScore;
    public Text SingleCoins;
    public Text SingleBonus;
    public Text BossKills;

    /// <summary>
    /// Purchase panel toggled by SetTokens; opening it freezes the game at time scale 0.
    /// </summary>
    public GameObject TokenPanel;

    /// <summary>
    /// Refreshes the token count label from the stored item before showing or hiding the overlay,
    /// so the label is rewritten on both calls.
    /// </summary>
    public void DeathScreen(bool b)
    {
        TokensLeft.text = Singleton<GoogleAPIHelper>.instance.ActualUserData["Respawn Token"].ToString();
        DeathObject.SetActive(b);
    }
    /// <summary>
    /// Spends one respawn token when the player holds one. Without a token, it opens the purchase
    /// panel only if the player has 600 or more coins, the price BuyTokens charges. With fewer
    /// coins it does nothing.
    /// </summary>
    public void ResetDeath()
    {
        if (Singleton<GoogleAPIHelper>.instance.ActualUserData.HasItem("Respawn Token"))
        {
            Singleton<GameManager>.instance.ForceExplodeBomb();
            Singleton<GameManager>.instance.HPBar.Initialize(Singleton<Ship>.instance._maxHp);
            // The volume bar is initialized with 1 - 0.6 = 0.4 while the audio volume itself is
            // set to 0.6.
            Singleton<GameManager>.instance.VolumeBar.Initialize(1f - 0.6f);
            Singleton<FFTAnalyzer>.instance.AudioSource.volume = 0.6f;
            Singleton<Ship>.instance.currHp = Singleton<Ship>.instance._maxHp;
            Singleton<FFTAnalyzer>.instance.AudioSource.pitch = Singleton<FFTAnalyzer>.instance.sourcePitch;
            // Resets time to normal speed, whatever SetTokens or an earlier slow-down left it at;
            // after BuyTokens this turns 0.4 back to 1.
            Time.timeScale = 1;
            // Stops all of the ship's coroutines and clears its timeToDeathRunning flag, so
            // nothing the ship started before the respawn keeps acting on the restored ship.
            Singleton<Ship>.instance.StopAllCoroutines();
            Singleton<Ship>.instance.timeToDeathRunning = false;
            Singleton<GoogleAPIHelper>.instance.ActualUserData.UseItem("Respawn Token");
            // The null check covers GetObjective finding no objective of this type; the objective
            // then advances by one per token used.
            Objective obj = Singleton<ObjectiveManager>.instance.GetObjective(ObjectiveManager.OBJECTIVE_TYPES.USE_RESPAWN_TOKEN);
            if (obj != null)
            {
                Singleton<ObjectiveManager>.instance.Progress(obj, 1);
            }
            DeathScreen(false);
            // Started on this component rather than the ship, so the ship's StopAllCoroutines
            // above cannot cancel the invulnerability window.
            StartCoroutine(InvulnerableCo());
        }
        else
        {
            if (Singleton<GoogleAPIHelper>.instance.ActualUserData.Coins >= 600)
            {
                SetTokens(true);
            }
        }
    }

    /// <summary>
    /// Raises currHp to 500000 for three seconds of scaled time, then restores the value read at
    /// the start. After ResetDeath that value is the ship's full maximum, so any damage taken
    /// during the window is discarded.
    /// </summary>
    IEnumerator InvulnerableCo()
    {
        int lives = Singleton<Ship>.instance.currHp;
        Singleton<Ship>.instance.currHp = 500000;
        yield return new WaitForSeconds(3f);
        Singleton<Ship>.instance.currHp = lives;
    }

    /// <summary>
    /// Ends the track: it marks a failure in red when asked, disables any spawned boss, hides the
    /// ship, stops spawning, and replays the music behind the rating panel's animation.
    /// </summary>
    public void RatingSingleShow(bool failed = false)
    {
        Time.timeScale = 1f;
        if (failed)
        {
            EndText.text = LocalizationCore.Get((int)LOCALIZATION.COMMON_FAILED);
            EndText.color = Color.red;
        }
        if (Spawner.instance.BossIsSpawned)
        {
            Spawner.instance.ActiveBoss.Disable();
        }
        Ship.instance.gameObject.SetActive(false);
        Spawner.instance.Disabled = true;
        // Seeks to length/2 - length/6 = length/3; for a 180 s clip that is 90 - 30 = 60 s.
        Singleton<FFTAnalyzer>.instance.AudioSource.time = Singleton<FFTAnalyzer>.instance.AudioSource.clip.length / 2f - (Singleton<FFTAnalyzer>.instance.AudioSource.clip.length / 6f);
        // The chained assignment sets both the time scale and the pitch to 1, undoing any slowed
        // pitch from play.
        Singleton<FFTAnalyzer>.instance.AudioSource.pitch = Time.timeScale = 1;
        // Playback restarts at zero volume and fades in through PlayFFTSource.
        StartCoroutine(PlayFFTSource());
        RatingSingle.SetActive(true);
        RatingSingle.GetComponent<Animation>().Play("endlevel");
    }


    /// <summary>
    /// Builds an Android ACTION_SEND intent through JNI, with a plain-text subject and a body
    /// holding the formatted score and the track's cleaned name, and starts it from the current
    /// Unity activity.
    /// </summary>
    public void ShareScore()
    {
        string subject = "Track Ship Score";
        string body = "Hey! I have just scored " + GameManager.instance.Score.ToString("N0") + " points on " + Singleton<FFTAnalyzer>.instance.ClearTrackName + " in Track Ship. Can you beat me? Download here: https://play.google.com/store/apps/details?id=com.Welteria.TrackShip";
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // Intent's setters return the intent itself, which is why Call<AndroidJavaObject> is used
        // even though the result is ignored.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", intentObject);
    }

    /// <summary>
    /// Restarts the track at volume 0 and raises it by 0.05 every 0.15 s. That is roughly 20 steps,
    /// or about 3 s at normal time scale.
    /// </summary>
    private IEnumerator PlayFFTSource()
    {
        AudioSource a = Singleton<FFTAnalyzer>.instance.AudioSource;
        a.volume = 0f;
        a.Play();
        WaitForSeconds w = new WaitForSeconds(0.15f);
        while (a.volume < 1f)
        {
            a.volume += 0.05f;
            yield return w;
        }
    }


    /// <summary>
    /// Opens the platform leaderboard UI only for a signed-in local user; otherwise the call does
    /// nothing.
    /// </summary>
    public void ShowLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
    /// <summary>
    /// Same sign-in guard for the achievements UI.
    /// </summary>
    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// Shows the present object only if GameManager recorded it as collected during the run.
    /// </summary>
    public void ActivatePresent()
    {
        Present.SetActive(Singleton<GameManager>.instance.IsPresentCollected);
    }


    /// <summary>
    /// Starts the reward tally as a coroutine, so the counters can animate across frames.
    /// </summary>
    public void RatingSingleAssingValues()
    {
        StartCoroutine(CountSingleScores());
    }

    /// <summary>
    /// Credits the run's rewards first, then animates the score, coins and bonus labels counting
    /// up.
    /// </summary>
    private IEnumerator CountSingleScores()
    {
        yield return new WaitForSeconds(0.5f);
        // Bonus is one random roll of 20–79 multiplied by the bosses killed, plus one per 8000
        // points. For example, 2 bosses with a roll of 50 and 400000 points give 100 + 50 = 150.
        int bonus = Singleton<GameManager>.instance.BossesKilled * UnityEngine.Random.Range(20, 80) + (GameManager.instance.Score / 8000);
        // Any Mode other than the literal string "Relax" takes this full-reward path, where
        // experience is score/75; for example, 150000 points give 2000.
        if (Singleton<FFTAnalyzer>.instance.Mode != "Relax")
        {
            Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(GameManager.instance.Score / 75);
            Singleton<GoogleAPIHelper>.instance.ActualUserData.AddCoins(GameManager.instance.CollectedCoins + bonus);
            Singleton<GoogleAPIHelper>.instance.ActualUserData.Parts += GameManager.instance.parts;
            // Records this run's gain so ExperienceCounter can later replay it as an animation and
            // then reset it.
            Singleton<GoogleAPIHelper>.instance.ActualAddedExperience = GameManager.instance.Score / 75;
            // Each objective type advances by this run's matching count; a type with no objective
            // is skipped.
            Objective objective = Singleton<ObjectiveManager>.instance.GetObjective(ObjectiveManager.OBJECTIVE_TYPES.PLAY_TRACKS);
            if(objective != null)
                Singleton<ObjectiveManager>.instance.Progress(objective, GameManager.instance.TracksPlayed);
            objective = Singleton<ObjectiveManager>.instance.GetObjective(ObjectiveManager.OBJECTIVE_TYPES.KILL_ENEMIES);
            if(objective != null)
                Singleton<ObjectiveManager>.instance.Progress(objective, GameManager.instance.ThisLevelKills);
            objective = Singleton<ObjectiveManager>.instance.GetObjective(ObjectiveManager.OBJECTIVE_TYPES.COLLECT_PARTS);
            if(objective != null)
                Singleton<ObjectiveManager>.instance.Progress(objective, GameManager.instance.parts);
            // Leaderboard and achievement reporting only happens for a signed-in user, and every
            // callback ignores the result.
            if (Social.localUser.authenticated)
            {
                if (Singleton<FFTAnalyzer>.instance.Mode == LocalizationCore.Get((int)LOCALIZATION.GAMEMODE_NORMAL))
                {
                    Social.ReportScore(GameManager.instance.Score, "LEADERBOARD_ID_NORMAL", delegate (bool b)
                    {

                    });
                }
                else if (Singleton<FFTAnalyzer>.instance.Mode == LocalizationCore.Get((int)LOCALIZATION.GAMEMODE_RELAX))
                {
                    Social.ReportScore(GameManager.instance.Score, "LEADERBOARD_ID_RELAX", delegate (bool b)
                    {

                    });
                }
                // The level leaderboard is reported on every signed-in run, whichever mode matched
                // above.
                Social.ReportScore(Singleton<GoogleAPIHelper>.instance.ActualUserData.Level, "LEADERBOARD_ID_LEVEL", delegate (bool b)
                {

                });
                IncrementAchievements();
                
            }
        }
        else
        {
            // Reduced path: coins are the same, but experience is score/500, so 150000 points give
            // 300.
            Singleton<GoogleAPIHelper>.instance.ActualUserData.AddCoins(GameManager.instance.CollectedCoins + bonus);
            Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(GameManager.instance.Score / 500);
            Singleton<GoogleAPIHelper>.instance.ActualAddedExperience = GameManager.instance.Score / 500;
        }

        // Extra relax rewards, matched by the localized mode name, stack on top of whichever
        // branch ran above.
        if(Singleton<FFTAnalyzer>.instance.Mode == LocalizationCore.Get((int)LOCALIZATION.GAMEMODE_RELAX))
        {
            Objective obj = Singleton<ObjectiveManager>.instance.GetObjective(ObjectiveManager.OBJECTIVE_TYPES.RELAX_TRACKS);
            // Only the highest matching tier pays: above 5,000,000 points gives 60000 experience,
            // above 2,500,000 gives 40000, and above 1,000,000 gives 20000.
            if (GameManager.instance.Score > 500 * 10000)
            {
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(60000);
                Singleton<GoogleAPIHelper>.instance.ActualAddedExperience += 60000;
            }
            else if (GameManager.instance.Score > 2500 * 1000)
            {
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(40000);
                Singleton<GoogleAPIHelper>.instance.ActualAddedExperience += 40000;
            }
            else if(GameManager.instance.Score > 10000 * 100)
            {
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(20000);
                Singleton<GoogleAPIHelper>.instance.ActualAddedExperience += 20000;
            }

            // The parameterless Progress call is made only once this run's TracksPlayed reaches
            // the objective's maximum.
            if(obj != null && GameManager.instance.TracksPlayed >= obj.GetMaxProgress())
            {
                Singleton<ObjectiveManager>.instance.Progress(obj);
            }
            // These three thresholds are checked independently, so a score above 35,000,000 earns
            // all three: 70000 coins and 750000 experience. The coins are also added to
            // CollectedCoins so the counter below includes them.
            if (GameManager.instance.Score > 1000 * 10000)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_RELAX_SCORE_1", 100, success =>
                {
                });
                GameManager.instance.CollectedCoins += 10000;
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddCoins(10000);
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(100000);
                Singleton<GoogleAPIHelper>.instance.ActualAddedExperience += 100000;
            }
            if (GameManager.instance.Score > 1500 * 10000)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_RELAX_SCORE_2", 100, success =>
                {
                });
                GameManager.instance.CollectedCoins += 20000;
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddCoins(20000);
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(200000);
                Singleton<GoogleAPIHelper>.instance.ActualAddedExperience += 200000;
            }

            if (GameManager.instance.Score > 3500 * 10000)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_RELAX_SCORE_3", 100, success =>
                {
                });
                GameManager.instance.CollectedCoins += 40000;
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddCoins(40000);
                Singleton<GoogleAPIHelper>.instance.ActualUserData.AddExperience(450000);
                Singleton<GoogleAPIHelper>.instance.ActualAddedExperience += 450000;
            }
        }
        // Saves before the count-up begins, so the credited rewards do not depend on the animation
        // finishing.
        Singleton<GoogleAPIHelper>.instance.Save();


        // Score
        int step = GameManager.instance.Score / 50;
        // The score climbs in about 50 ticks of 0.02 s; for example, 1,000,000 rises in steps of
        // 20000.
        WaitForSeconds wait = new WaitForSeconds(0.02f);
        // A score under 50 gives a zero step, which could never advance the loop, so the loop is
        // skipped and the exact value appears at once.
        if (step > 0)
        {
            for (int i = 0; i < GameManager.instance.Score; i += step)
            {
                SingleScore.text = i.ToString("N0");
                yield return wait;
            }
        }
        // Snaps to the exact total, since the last loop value is below the score.
        SingleScore.text = GameManager.instance.Score.ToString("N0");

        // Coins
        step = GameManager.instance.CollectedCoins / 40;
        // Coins count up in about 40 ticks; under 40 coins the step is zero and the total appears
        // at once.
        if (step > 0)
        {
            for (int i = 0; i < GameManager.instance.CollectedCoins; i += step)
            {
                SingleCoins.text = i.ToString("N0");
                yield return wait;
            }
        }
        SingleCoins.text = GameManager.instance.CollectedCoins.ToString("N0");

        BossKills.text = GameManager.instance.BossesKilled.ToString();

        yield return wait;

        // The bonus uses about 10 ticks and is shown without thousands separators.
        step = bonus / 10;
        if (step > 0)
        {
            for (int i = 0; i < bonus; i += step)
            {
                SingleBonus.text = i.ToString();
                yield return wait;
            }
        }
        SingleBonus.text = bonus.ToString();
    }

    /// <summary>
    /// Adds this run's kills, boss kills and tracks played as increments to Play Games incremental
    /// achievements. The sixth kill achievement advances by one per ten kills, so 25 kills add 2.
    /// </summary>
    public void IncrementAchievements()
    {
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_KILLS_1", GameManager.instance.ThisLevelKills, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_KILLS_2", GameManager.instance.ThisLevelKills, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_KILLS_3", GameManager.instance.ThisLevelKills, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_KILLS_4", GameManager.instance.ThisLevelKills, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_KILLS_5", GameManager.instance.ThisLevelKills, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_KILLS_6", GameManager.instance.ThisLevelKills / 10, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_BOSSES_1", GameManager.instance.BossesKilled, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_BOSSES_2", GameManager.instance.BossesKilled, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_BOSSES_3", GameManager.instance.BossesKilled, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TRACKS_1", GameManager.instance.TracksPlayed, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TRACKS_2", GameManager.instance.TracksPlayed, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TRACKS_3", GameManager.instance.TracksPlayed, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TRACKS_4", GameManager.instance.TracksPlayed, success =>
        {
        });
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TRACKS_5", GameManager.instance.TracksPlayed, success =>
        {
        });
    }

    /// <summary>
    /// Opening freezes the game at time scale 0. Closing resumes at 0.4 rather than 1, and
    /// ResetDeath restores full speed when a respawn follows.
    /// </summary>
    public void SetTokens(bool on)
    {
        if (on)
        {
            TokenPanel.SetActive(true);
            Time.timeScale = 0f;
        }
        else
        {
            TokenPanel.SetActive(false);
            Time.timeScale = 0.4f;
        }
    }

    /// <summary>
    /// Grants one token, deducts 600 coins and saves, then closes the panel and respawns at once
    /// through ResetDeath, which spends the token just bought.
    /// </summary>
    public void BuyTokens()
    {
        Singleton<GoogleAPIHelper>.instance.ActualUserData.AddItem("Respawn Token");
        Singleton<GoogleAPIHelper>.instance.ActualUserData.AddCoins(-600);
        Singleton<GoogleAPIHelper>.instance.Save();
        SetTokens(false);
        ResetDeath();
    }
}
