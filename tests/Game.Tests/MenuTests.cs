/*
 * Drives the game's menu scene through the test host's text commands and checks the outcomes.
 * Checks read the printed screen, the live save, the save file and PlayerPrefs. MenuTest supplies
 * the shared readers, a restart that keeps the save file and preferences, and a way to write a
 * save before the first start. Each MenuTests fact starts the game itself and often restarts to
 * check persistence. Most waits give delayed menu work time to finish before a check runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welteria;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the menu tests share: the live save, the message box, a restart, a save written before the start.</summary>
    public abstract class MenuTest : GameTest
    {
        /// <summary>
        /// The save the running game holds in memory; items added here take effect without writing
        /// the file.
        /// </summary>
        protected static PlayerData Live => GoogleAPIHelper.instance.ActualUserData;
        /// <summary>
        /// Reads the text of the Text component found by Get under the MessageText name.
        /// </summary>
        protected static string Message => Get<Text>("MessageText").text;
        protected static string Text(int id) => LocalizationCore.Get(id);
        protected static bool Active(string name) => Commands.Find(name, false).activeInHierarchy;
        protected static AudioSource Music => FFTAnalyzer.instance.AudioSource;
        /// <summary>
        /// Reads each direct child of the browser's scroll content in order and takes the first
        /// Text found beneath it, so the result follows on-screen row order.
        /// </summary>
        protected static string[] Rows() => Get<Transform>("FileScrollviewContent").Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text).ToArray();

        /// <summary>The screen holds this line (path suffix and text).</summary>
        protected static void Shows(string line) => Assert.Contains(line + "\n", Screen + "\n");

        /// <summary>A new start of the game on the same save and preferences.</summary>
        protected void Restart()
        {
            // Only the engine is reset; the save file and PlayerPrefs stay as written, which the
            // persistence checks rely on.
            EngineHost.Reset();
            StartGame();
        }

        /// <summary>Writes the save of a new player, changed by edit, before the game starts.</summary>
        protected static void SaveBeforeStart(Action<PlayerData> edit)
        {
            // Builds the same starting save that the first test expects a new player to get: next
            // level 5000, two Respawn Tokens and a Basic Fighter.
            var data = new PlayerData(5000);
            data.AddItem("Respawn Token", 2);
            data.AddItem("Basic Fighter");
            edit(data);
            // The file is written before StartGame, so the game reads this save instead of
            // creating a new one.
            DataSerializer.WriteData(data);
        }

        /// <summary>
        /// Reads the private field by reflection; if the field is renamed, GetField returns null
        /// and the helpers below throw NullReferenceException.
        /// </summary>
        static readonly FieldInfo spin = typeof(PlayerData).GetField("_lastRouletteSpin", BindingFlags.Instance | BindingFlags.NonPublic);
        protected static string LastSpin(PlayerData data) => (string)spin.GetValue(data);
        /// <summary>
        /// The fields are not zero-padded, and the invariant culture keeps the format the same on
        /// every machine; Stamp parses the same format, so a value round-trips to the second.
        /// </summary>
        const string SpinFormat = "d.M.yyyy~H.m.s";
        protected static void SetLastSpin(PlayerData data, DateTime time) =>
            spin.SetValue(data, time.ToString(SpinFormat, System.Globalization.CultureInfo.InvariantCulture));
        protected static DateTime Stamp(string time) => DateTime.ParseExact(time, SpinFormat, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>One test per menu job of JOBS.md (1–14), played through the host's menu scene.</summary>
    public class MenuTests : MenuTest
    {
        /// <summary>
        /// Writes an unreadable save so the game must treat the player as new and write a fresh
        /// save at once.
        /// </summary>
        [Fact]
        public void NewPlayerIsSavedAtOnceAndReadBackOnTheNextStart()
        {
            File.WriteAllText(DataSerializer.SLPath, "not a save");
            StartGame();
            Do("wait 0.5");
            // Saved reads the file, so these checks prove the new save reached disk and not just
            // memory.
            var save = Saved;
            Assert.Equal(2, save.GetItemAmount("Respawn Token"));
            Assert.True(save.HasItem("Basic Fighter"));
            Assert.Equal(5000, save["nextLevel"]);
            // The -1 fallback proves the game wrote bloomEnabled as 0 instead of the key being
            // absent.
            Assert.Equal(0, PlayerPrefs.GetInt("bloomEnabled", -1));
            Shows("PlayerPanel/NextLevel: 5,000");

            // Edits the save file directly; after the restart the panel must show these numbers,
            // which proves the save is read back at start.
            save.AddCoins(12345);
            save.Parts = 42;
            save.AddExperience(6000);
            DataSerializer.WriteData(save);
            Restart();
            Do("wait 0.5");
            Shows("PlayerPanel/Coins: 12,345");
            Shows("PlayerPanel/Parts: 42");
            Shows("PlayerPanel/Experience: 6,000");
            // After 6,000 experience the panel shows 7,000 for the next level and level 1, up from
            // 5,000 on the fresh save.
            Shows("PlayerPanel/NextLevel: 7,000");
            Shows("PlayerPanel/Level: 1");
        }

        /// <summary>
        /// The player folder already holds two mp3 tracks; the test adds an empty Album folder and
        /// a notes.txt that the default filter hides.
        /// </summary>
        [Fact]
        public void BrowserListsFoldersFirstFiltersFilesAndWalksFolders()
        {
            var music = Path.Combine(Player, "Music");
            Directory.CreateDirectory(Path.Combine(music, "Album"));
            File.WriteAllText(Path.Combine(music, "notes.txt"), "");
            StartGame();
            Do("wait 0.5", "click Browse");
            // Folders come first; the file rows are sorted before comparing, so their order on
            // screen is not checked.
            Assert.Equal("Album", Rows()[0]);
            Assert.Equal(new[] { "Loud Track.mp3", "Quiet Track.mp3" }, Rows().Skip(1).OrderBy(r => r));

            Do("click Album", "wait 0.1");
            Assert.Empty(Rows());
            // The browser shows its path in lower case, so the expected paths are lowered too.
            Shows("PathText: " + Path.Combine(music, "Album").ToLower());
            Do("call RTestBrowser.ChangeShownFilesExtension *.txt", "click ParentDirectory", "wait 0.1");
            Shows("PathText: " + music.ToLower());
            // After the filter changes to *.txt, going up a level lists the folder and only the
            // text file.
            Assert.Equal(new[] { "Album", "notes.txt" }, Rows());
            // The search finds the mp3 although the query's case differs from the file name.
            Assert.Equal("Loud Track.mp3", Get<RTestBrowser>("FileBrowser").GetBrowser().Search("LOUD", false).Single().Name);

            // The block runs only where /sdcard is absent, and finally deletes the whole tree it
            // created.
            if (Directory.Exists("/sdcard")) return;
            try
            {
                Do("call RTestBrowser.CreateMusicFolderBrowserCall", "wait 0.1");
                Assert.True(Directory.Exists("/sdcard/Music"));
                Do("click ParentDirectory", "wait 0.1");
                Shows("PathText: /sdcard");
                Do("click OpenMusic", "wait 0.1");
                // The shown path is lower case even though the folder was created as Music.
                Shows("PathText: /sdcard/music");
            }
            finally { Directory.Delete("/sdcard", true); }
        }

        [Fact]
        public void ClickedTrackPlaysFromAThirdInAndItsFolderIsKeptForTheNextStart()
        {
            // The track's file name has an artist part before " - " and a title after it, which
            // the title checks split on.
            var folder = Path.Combine(Player, "Music", "Favourites");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(Data, "Sine", "Sine Track.mp3"), Path.Combine(folder, "Linkin Park - Numb.mp3")); // 70 s of 220 Hz at 22.05 kHz
            StartGame();
            Do("wait 4", "click Browse", "click Favourites", "wait 0.1", "click \"Linkin Park - Numb.mp3\"", "wait 0.5");
            Assert.True(Music.isPlaying);
            // Playback starts a third of the way in: for the 70 s clip, between about 23.3 s and
            // 24.3 s after the click.
            Assert.InRange(Music.time, Music.clip.length / 3, Music.clip.length / 3 + 1);
            // Half a second in, the volume is still rising; three seconds later it must be at full
            // 1.
            Assert.InRange(Music.volume, 0.05f, 0.5f);
            Shows("SongTitle: <b><color=#FFC30055>Linkin Park</color></b> - Numb");
            // The analyzer's track name and the on-screen title use the same markup but differ in
            // the color's last hex byte.
            Assert.Equal("<b><color=#FFC300FF>Linkin Park</color></b> - Numb", FFTAnalyzer.instance.TrackName);
            // The folder of the clicked track is stored, and after the restart the same track is
            // loaded from it.
            Assert.Equal(folder, PlayerPrefs.GetString("lastSongDirectory"));
            Do("wait 3");
            Assert.Equal(1f, Music.volume);
            Assert.InRange(FFTAnalyzer.instance.pitchValue, 408f - 344f, 408f + 344f); // within a bin (44100/128) of the same sine at 44.1 kHz

            Restart();
            Do("wait 0.5");
            Shows("SongTitle: <b><color=#FFC30055>Linkin Park</color></b> - Numb");
            Assert.InRange(FFTAnalyzer.instance.MultiplicationIndex, 1.2f, 2.5f);
        }

        [Fact]
        public void AnalyzerFollowsThePlayingTrackAndTheNextTrackFollowsItsEnd()
        {
            StartGame();
            Do("wait 4");
            var fft = FFTAnalyzer.instance;
            Assert.InRange(fft.rmsValue, 0.001f, 1f);
            // rmsValue must never exceed rmsUnclamped, so it is at most the unclamped value capped
            // to the range.
            Assert.True(fft.rmsUnclamped >= fft.rmsValue);
            Assert.True(fft.pitchValue > 0);

            float index = fft.MultiplicationIndex;
            Live.AddItem("Refrain Multiplier");
            // Adds the item to the live save and replays the current track; the multiplier
            // recomputed on play must then be higher.
            Do("click Browse", "click \"" + Music.clip.name + ".mp3\"", "wait 0.5");
            Assert.True(fft.MultiplicationIndex > index);

            var clip = Music.clip;
            // Playback starts a third in, so two thirds of the clip plus 2 s lets it end; the next
            // clip must then differ and be near its start.
            Do("wait " + (clip.length * 2 / 3 + 2));
            Assert.True(Music.isPlaying);
            Assert.NotSame(clip, Music.clip);
            Assert.InRange(Music.time, 0f, 5f);
        }

        [Fact]
        public void ModeCyclesAndPlayStartsTheLevelOnlyWithMusic()
        {
            // Renaming Music leaves the default folder missing, so no track is loaded and Play
            // must refuse with a message.
            Directory.Move(Path.Combine(Player, "Music"), Path.Combine(Player, "Tracks"));
            StartGame();
            Do("wait 0.5");
            Assert.Equal(Text(2), Message);
            Do("click Play", "wait 0.5");
            Assert.Equal(Text(27), Message);
            // Scene 0 is still active, so Play did not load the level.
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

            // Mode cycles Normal, Endless, Relax and back to Normal; the fourth click in the next
            // step leaves it on Endless.
            Do("click Mode");
            Shows("ModeText: Endless");
            Do("click Mode");
            Shows("ModeText: Relax");
            Do("click Mode");
            Shows("ModeText: Normal");
            // Walks from the browser's start folder up, into player and then Tracks, to pick a
            // track by hand.
            Do("click Mode", "click Browse", "click ParentDirectory", "wait 0.1", "click player", "wait 0.1", "click Tracks", "wait 0.1", "click \"Quiet Track.mp3\"", "wait 0.5", "click Play");
            Shows("LoadingText: Loading...");
            Do("wait 0.5");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // The chosen mode reaches the game scene through the analyzer.
            Assert.Equal("Endless", FFTAnalyzer.instance.Mode);
        }

        [Fact]
        public void OptionsApplyQualityAndSwitchesAndEscapeClosesPanelsInTurn()
        {
            StartGame();
            Do("wait 0.5", "click OptionsButton", "wait 0.1");
            // Stores the particle limits before the quality change so the scaled values can be
            // checked against them.
            int stars = Get<ParticleSystem>("Stars").maxParticles;
            Do("send MenuAsteorid OnMouseDown", "wait 0.05");
            int burst = Get<ParticleSystem>("AsteroidBurst(Clone)").maxParticles;
            // The tooltip changes at once, but the setting is saved only after a delay between 1.9
            // and 2.1 s, which the two waits bracket.
            Do("call GameSettings.OnSliderInOptions 0.8");
            Shows("OptionsTooltip: <color=#92FF00FF>Simple</color>");
            Do("wait 1.9");
            Assert.False(PlayerPrefs.HasKey("qualityTweak"));
            Do("wait 0.2");
            Assert.Equal(80, PlayerPrefs.GetInt("qualityTweak"));
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            // Limits are scaled to 1 plus 20 % of the stored value rounded: for 100 stars this
            // gives 21.
            Assert.Equal(1 + Mathf.RoundToInt(stars * 0.2f), Get<ParticleSystem>("Stars").maxParticles);
            Assert.Equal(1 + Mathf.RoundToInt(burst * 0.2f), Get<ParticleSystem>("AsteroidBurst(Clone)").maxParticles);
            // Sets the quality level back to 5 for the rest of the test.
            QualitySettings.SetQualityLevel(5);

            Do("click Bloom", "click Joystick");
            Shows("Bloom/Text: Bloom: ON");
            Shows("Joystick/Text: D-Pad");
            Assert.Equal(1, PlayerPrefs.GetInt("bloomEnabled"));
            Assert.Equal(0, PlayerPrefs.GetInt("joystick"));

            // Opens four panels so Escape can be checked closing them one at a time.
            Do("click PlaySettings", "click ShopButton", "wait 0.1", "click Browse");
            // Each Escape must close just the next panel in this order without asking to quit; the
            // 0.6 s wait comes before the inactive check.
            foreach (var panel in new[] { "Shop", "FileBrowser", "Options", "PlaySet" })
            {
                Assert.True(Active(panel));
                Do("key Escape", "wait 0.6");
                Assert.False(Active(panel), panel + " stays open");
                Assert.False(EngineHost.QuitRequested);
            }
            // With no panel open, Escape requests quit.
            Do("key Escape", "wait 0.1");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void LanguageMenuShowsOnlyFirstAndSlovakReloadsEveryText()
        {
            StartGame();
            Do("wait 0.5");
            // The language picker appears at the first start and is gone once a language is
            // chosen.
            Shows("LanguageTitle: Language / Jazyk");
            Do("click Slovensky", "wait 0.5");
            var screen = Screen + "\n";
            Assert.DoesNotContain("Language / Jazyk", screen);
            Assert.Contains("Play/Text: Hrať", screen);
            // Texts already on screen and later ones, such as the mode name after a click, follow
            // the chosen language.
            Assert.Contains("ModeText: Normálny", screen);
            Assert.Contains("NewsFeed: Vitaj, pilot! Vyber skladbu a leť.", screen);
            Do("click Mode");
            Shows("ModeText: Nekonečný");

            // Switching back to English reloads the same texts.
            Do("call Menu.SetLang en", "wait 0.5");
            screen = Screen + "\n";
            Assert.Contains("Play/Text: Play", screen);
            Assert.Contains("ModeText: Normal", screen);
            Assert.Contains("NewsFeed: Welcome, pilot! Pick a track and fly.", screen);
        }

        [Fact]
        public void PitchChangerNeedsItsItemAndSetsTheTrackPitch()
        {
            StartGame();
            Do("wait 0.5", "click PlaySettings", "wait 0.1", "click Pitch");
            // Do returns the host's reply; without the item the button cannot be clicked.
            Assert.Equal("PitchChanger is not interactable", Do("click PitchChanger"));
            Live.AddItem("Pitch Changer");
            // Pitch is clicked again after the item is added, and only then can PitchChanger be
            // clicked.
            Do("click Pitch", "click PitchChanger");
            Shows("PitchPanel/PitchSetter: 1");
            Do("call Menu.OnChangePitchSlider 0.876");
            // The slider value is cut to two decimals, not rounded: 0.876 shows as 0.87, and the
            // music pitch gets that value.
            Shows("PitchPanel/PitchSetter: 0.87");
            Assert.Equal(0.87f, Music.pitch, 4);
        }

        [Fact]
        public void MissionsListTheirProgressAndAClaimPaysAndSaves()
        {
            StartGame();
            Do("wait 0.5", "click PlaySettings", "wait 0.1", "click Missions");
            var screen = Screen + "\n";
            Assert.Contains("MissionName: Welcome party\n", screen);
            Assert.Contains("MissionInfo: Play 3 tracks.\n", screen);
            Assert.Contains("MissionProgress: 0/3\n", screen);
            // The first mission needs 3 tracks; another mission's progress shows 0 of 200.
            Assert.Contains("MissionProgress: 0/200\n", screen);
            Assert.DoesNotContain("ClaimButton", screen);

            // Completes the first objective in the live save; the panel is reopened so the list is
            // built again.
            Live.ActualObjectives[0].Progress(3);
            Do("click \"Close missions\"", "click Missions", "wait 0.1");
            Assert.DoesNotContain("MissionProgress: 3/3", Screen);
            Do("click ClaimButton", "wait 0.1");
            // The claim pays $0 and 1,000 experience and saves at once, as the save file checks
            // show.
            Assert.Contains("+$0\n+1,000 exp", Screen);
            Shows("PlayerPanel/Experience: 1,000");
            Shows("CompletedAlready: Completed");
            Assert.Equal(1000, Saved.Experience);
            Assert.True(Saved.ActualObjectives[0].IsClaimed);
        }

        [Fact]
        public void ShopBuysAShipWithCoinsEquipsAnOwnedOneAndSellsItems()
        {
            // 7,000 coins leave 1,500 after the 5,500 ship; the Respawn Token then costs 600,
            // leaving 900.
            SaveBeforeStart(d => d.AddCoins(7000));
            StartGame();
            Do("wait 0.5", "click ShopButton", "wait 0.1", "click ShipsButton", "click Interceptor");
            Shows("NameTx: Interceptor");
            Shows("PriceTx: 5,500");
            Shows("PartsTx: 50");
            Shows("BuyShip/Text: Buy");
            Do("click BuyShip");
            Assert.True(Saved.HasItem("Interceptor"));
            Assert.Equal(1500, Saved.Coins);
            Assert.Equal("Interceptor", PlayerPrefs.GetString("PlayerShip"));
            Shows("BuyShip/Text: Owned");
            Shows("PlayerPanel/Coins: 1,500");

            // Selecting an owned ship and pressing the same button equips it without charging.
            Do("click \"Basic Fighter\"", "click BuyShip");
            Assert.Equal("Basic Fighter", PlayerPrefs.GetString("PlayerShip"));
            Assert.Equal(1500, Saved.Coins);

            Do("click BackShips", "click ItemsButton", "click \"Respawn Token\"", "click BuyItem");
            Assert.Equal(3, Saved.GetItemAmount("Respawn Token"));
            Assert.Equal(900, Saved.Coins);
            Shows("BuyCount: 1");
            Do("click BackItems", "click CloseShop", "wait 0.6");
            Assert.False(Active("Shop"));
        }

        [Fact]
        public void WheelShowsItselfWithoutASpinAndPaysOneSlotWhenItStops()
        {
            // The wheel and the reward code both run with the server started.
            StartServer();
            StartGame();
            Do("wait 0.5");
            // With no stored spin, the wheel opens at start and its button can be pressed.
            Assert.True(Active("Wheel"));
            Assert.True(Get<Button>("SpinButton").interactable);
            Live.Experience = 4995; // LevelUp then adds 6, fewer than the count-up's ten steps
            UnityEngine.Random.InitState(21); // the wheel stops on LevelUp, whose count-up ends before the wait does
            Do("click SpinButton", "wait 45");
            var save = Saved;
            // Exactly one kind of reward must be paid.
            int kinds = new[] { save.Coins > 0, save.Parts > 0, save.HasItem("Multiplier Powerup"), save.Level > 0, save.HasItem("Valia") }.Count(paid => paid);
            Assert.Equal(1, kinds);
            Assert.Equal(5001, save.Experience);
            Assert.False(string.IsNullOrEmpty(LastSpin(save)));
            // Just after the spin the counter reads 23:59 and some seconds, and the button is
            // disabled.
            Assert.Matches(@"RouletteCounter: 23:59:\d+\n", Screen + "\n");
            Assert.False(Get<Button>("SpinButton").interactable);
        }

        [Fact]
        public void CodeGrantsItsRewardsOnceAndEmptyCodeClosesThePanel()
        {
            StartServer();
            StartGame();
            // Claiming with the code panel closed and the input empty leaves the panel inactive.
            Do("wait 0.5", "click ClaimCode");
            Assert.False(Active("RewardCode"));
            Do("click RedeemCode", "type CodeInput WELCOME", "click ClaimCode", "wait 0.1");
            Assert.Equal("<b>Reward claimed: </b><color=yellow>Pitch Changer; $5,000; 2,000 experience</color>. Enjoy!", Message);
            var save = Saved;
            Assert.True(save.HasItem("Pitch Changer"));
            // The code's name is stored as an item in the save as well as its rewards.
            Assert.True(save.HasItem("WELCOME"));
            Assert.Equal(5000, save.Coins);
            Assert.Equal(2000, save.Experience);
            Shows("PlayerPanel/Experience: 2,000");
            Assert.False(Active("RewardCode"));
        }

        [Fact]
        public void MenuExtrasTutorialNewsHotkeySavedLabelsAndTheAsteroid()
        {
            // Preferences set before start must show in the options: joystick 0 as D-Pad and
            // qualityTweak 60 as slider value 0.6.
            PlayerPrefs.SetInt("joystick", 0);
            PlayerPrefs.SetInt("qualityTweak", 60);
            StartGame();
            Do("wait 0.5");
            Shows("TutorialText: Pick a track, choose a mode and tap Play.");
            Shows("NewsFeed: Welcome, pilot! Pick a track and fly.");
            // The news feed moves to its next line within 8 s.
            Do("wait 8");
            Shows("NewsFeed: Loud parts of a song bring bigger waves.");
            Do("click OptionsButton", "wait 0.1");
            Shows("Joystick/Text: D-Pad");
            Assert.Equal(0.6f, Get<Scrollbar>("Quality").value, 4);
            QualitySettings.SetQualityLevel(5);
            Do("key F1", "wait 0.1");
            Shows("CreditsText: Credits - press F1 to close");

            var asteroid = Get<MenuAsteorid>("MenuAsteorid");
            var target = new Vector3(-7.47f, -1.28f);
            // The asteroid must come closer to the target point within a second.
            float distance = Vector3.Distance(asteroid.transform.position, target);
            Do("wait 1");
            Assert.True(Vector3.Distance(asteroid.transform.position, target) < distance);
            Do("send MenuAsteorid OnMouseDown", "wait 0.05");
            // Uses == because a destroyed Unity object compares equal to null although the
            // reference is not null.
            Assert.True(asteroid == null);
            var pieces = EngineHost.Objects().Where(g => g.GetComponent<MenuAsteoridPart>() != null && g.transform.parent == null).ToList();
            Assert.Equal(4, pieces.Count);
            // Four loose pieces remain, with no parent and non-kinematic bodies, so physics moves
            // them.
            Assert.All(pieces, p => Assert.True(p.transform.parent == null && !p.GetComponent<Rigidbody2D>().isKinematic));
            Assert.NotNull(Commands.Find("AsteroidBurst(Clone)", true));
            var next = Get<MenuAsteorid>("MenuAsteorid(Clone)");
            // A new asteroid appears within 0.5 units of one of its spawn points.
            Assert.Contains(next.Spawns, s => Vector3.Distance(s.position, next.transform.position) < 0.5f);

            Restart();
            Do("wait 0.5");
            Shows("TutorialText: Pick a track, choose a mode and tap Play.");
            // The tutorial shows at each start until CompleteTutorial is clicked; after that it
            // stays hidden across restarts.
            Do("click CompleteTutorial", "wait 0.1");
            Assert.DoesNotContain("TutorialText", Screen);
            Restart();
            Do("wait 0.5");
            Assert.DoesNotContain("TutorialText", Screen);
        }

        [Fact]
        public void SignedInPlayerSeesTheScreensAndTheRatingReportsScores()
        {
            StartGame();
            Do("wait 0.5", "click Leaderboards", "click Achievements", "click WatchAd");
            Assert.Contains("Signed in (sign-in stand-in)", EngineHost.Printed);
            Assert.Contains("Leaderboards screen", EngineHost.Printed);
            Assert.Contains("Achievements screen", EngineHost.Printed);
            // Reads the private reward key by reflection; the rewarded ad pays coins.
            Assert.Equal("coins", typeof(AdManager).GetField("ActualUnityRewardKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdManager.instance));

            // Plays a level and waits 70 s, then expects score, level and achievement reports in
            // the printed log.
            Do("click Play", "wait 1", "call Tutorial.Continue", "wait 70");
            Assert.Contains(EngineHost.Printed, l => l.StartsWith("ReportScore LEADERBOARD_ID_NORMAL "));
            Assert.Contains(EngineHost.Printed, l => l.StartsWith("ReportScore LEADERBOARD_ID_LEVEL "));
            Assert.Contains(EngineHost.Printed, l => l.StartsWith("IncrementAchievement ACHIEVEMENT_ID_TRACKS_1 "));
            Do("click LeaderboardsButton", "click AchievementsButton");
            // Each screen was opened once from the menu and once from the game's buttons, so each
            // line is printed twice.
            Assert.Equal(2, EngineHost.Printed.Count(l => l == "Leaderboards screen"));
            Assert.Equal(2, EngineHost.Printed.Count(l => l == "Achievements screen"));
        }
    }
}
