/*
 * Plays levels end to end through the host's typed commands. A shared base reaches a level from
 * the menu the way a player does, and each test reads the outcome from screen text, live
 * singletons, the save and, through reflection, private fields. Helpers wait in steps of 0.1 s, so
 * the timings in the assertions are waits given to the host. The tests cover level start,
 * movement, spawning by loudness, kills and bosses, pickups, bombs, death and respawn, the end of
 * a track, and effects that follow loudness.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Starts a level the way a player does: pick a track in the menu, pick a mode, Play, Continue.</summary>
    public abstract class LevelTest : GameTest
    {
        protected const string Quiet = "Quiet Track.mp3", Loud = "Loud Track.mp3";

        /// <summary>The menu, then <paramref name="setup"/> on the player's data, then the level with this track and mode.</summary>
        protected static void StartLevel(string track = Quiet, string mode = "Normal", Action<PlayerData> setup = null)
        {
            EngineHost.LoadScene(0);
            Do("wait 0.5");
            // The setup action runs after the menu has had half a second, on the data it loaded,
            // and before a track is chosen.
            setup?.Invoke(GoogleAPIHelper.instance.ActualUserData);
            Do($"click \"{track}\"", "wait 1");
            Play(mode);
        }

        /// <summary>From the menu: cycles the mode button to <paramref name="mode"/> and starts the level.</summary>
        protected static void Play(string mode)
        {
            // The mode button cycles on each press; after three tries the level starts in whatever
            // mode the button shows.
            for (int i = 0; i < 3 && Get<Text>("ModeText").text != mode; i++) Do("call Menu.SelectMode ModeText");
            Do("call Menu.StartLevel Game", "wait 0.1");
            // A tutorial panel freezes the level, so it is dismissed to start play.
            if (Tutorial != null) Do("call Tutorial.Continue");
        }

        protected static GameObject Tutorial => EngineHost.Objects().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Tutorial>() != null);

        protected static GameManager GM => GameManager.instance;
        protected static AudioSource Music => FFTAnalyzer.instance.AudioSource;
        protected static Vector3 ShipAt => Ship.instance.transform.position;
        /// <summary>
        /// Read by reflection from private fields: the ship's current hit points and whether the
        /// spawner has a boss out.
        /// </summary>
        protected static int ShipHp => Internal<int>(Ship.instance, "currHp");
        protected static bool BossIsSpawned => Internal<bool>(Spawner.instance, "BossIsSpawned");

        /// <summary>An internal field that neither the screen nor a public member shows.</summary>
        protected static T Internal<T>(object target, string field) =>
            (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        protected static List<GameObject> Active(string name) =>
            EngineHost.Objects().Where(g => g.activeInHierarchy && g.name.StartsWith(name)).ToList();

        /// <summary>The active pooled enemies (AI components), by name.</summary>
        protected static List<GameObject> Enemies() =>
            EngineHost.Objects().Where(g => g.activeInHierarchy && g.GetComponent<AI>() != null && g.CompareTag("Enemy")).ToList();

        /// <summary>
        /// Polls in 0.1 s waits until the condition holds or the time is spent, then asserts once
        /// more so that a timeout fails with a message.
        /// </summary>
        protected static void WaitFor(Func<bool> condition, float seconds)
        {
            for (float t = 0; t < seconds && !condition(); t += 0.1f) Do("wait 0.1");
            Assert.True(condition(), "condition not met within " + seconds + " s");
        }
    }

    public class LevelTests : LevelTest
    {
        [Fact]
        public void LevelStartSpawnsTheSavedShipFillsTheBarsAndFreezesForTheTutorial()
        {
            StartGame();
            Do("wait 0.5");
            // The ship choice, the mission phase and two powerup items are set in the loaded menu
            // before the level starts, which reads them.
            PlayerPrefs.SetString("PlayerShip", "Interceptor");
            var data = GoogleAPIHelper.instance.ActualUserData;
            data.MissionPhase = 2;
            data.AddItem("Multiplier Powerup");
            data.AddItem("Volume Powerup");
            // The level is started directly, so the tutorial is still up.
            Do($"click \"{Quiet}\"", "wait 1", "call Menu.StartLevel Game", "wait 0.5");

            Assert.NotNull(Tutorial);
            // Under the tutorial, time and music stand still: time scale 0, pitch 0, and the track
            // at its start.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0f, Music.pitch);
            Assert.Equal(0f, Music.time);
            Assert.Equal(0.7f, Music.volume, 3);
            Assert.Equal(6.5f, Get<Ship>("Interceptor(Clone)").Speed);
            Assert.Equal(1f, Get<LoadElement>("HPBar").transform.localScale.x);
            Assert.Equal(0.25f, Get<LoadElement>("VolumeBar").transform.localScale.x, 3);
            // Phase 2 starts the multiplier at x3, and the owned multiplier item is offered as
            // +10.
            Assert.Contains("Canvas/Multiplier: x3", Screen);
            Assert.Contains("MultiplierPowerup/Text: Multiplier +10", Screen);

            // Continue resumes time, so after one second the track is past 0.9 s.
            Do("click Continue", "wait 1");
            Assert.Null(Tutorial);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Music.time > 0.9f);

            // Using the offer adds 10 (x3 to x13), spends the item and removes its button.
            Do("click \"Multiplier +10\"", "wait 0.1");
            Assert.Contains("Canvas/Multiplier: x13", Screen);
            Assert.False(data.HasItem("Multiplier Powerup"));
            Assert.DoesNotContain("Multiplier +10", Screen);
            Do("call Ship.Damage 1");
            // For this ship, one point of damage takes a quarter of the bar.
            Assert.Equal(0.75f, Get<LoadElement>("HPBar").transform.localScale.x, 3);
            typeof(Ship).GetField("currHp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Ship.instance, 1000); // no death while the powerup waits
            // The volume offer appears only after about 8.5 s of play and is gone a second later,
            // with the item kept.
            Do("wait 8.5");
            Assert.Contains("VolumePowerup/Text: Full volume", Screen);
            Do("wait 1");
            Assert.DoesNotContain("Full volume", Screen);
            Assert.True(data.HasItem("Volume Powerup"));

            // In a new level the unspent volume item is offered again and the spent multiplier
            // item is not.
            Do("call GameManager.LoadLevel 0", "wait 0.5");
            Play("Normal");
            Assert.Contains("VolumePowerup/Text: Full volume", Screen);
            Assert.DoesNotContain("Multiplier +10", Screen);
        }

        [Fact]
        public void TheAxesMoveTheShipDiagonalsSlowerAndItTurnsToTheNearestEnemy()
        {
            StartLevel();
            var start = ShipAt;
            // The horizontal axis alone moves the ship 2.5 units in 0.5 s, a speed of 5, with y
            // unchanged.
            Do("axis Horizontal 1", "wait 0.5");
            Assert.Equal(start.x + 2.5f, ShipAt.x, 1);
            Assert.Equal(start.y, ShipAt.y, 3);
            Do("axis Vertical 1", "wait 0.5", "axis Horizontal 0", "axis Vertical 0");
            // With both axes, each component moves at 5/1.5 per second, or 1.67 units in 0.5 s, so
            // the diagonal speed is about 4.71 instead of 5.
            Assert.Equal(start.x + 2.5f + 5f / 1.5f * 0.5f, ShipAt.x, 1);
            Assert.Equal(start.y + 5f / 1.5f * 0.5f, ShipAt.y, 1);

            WaitFor(() => Enemies().Count >= 2, 6);
            // Two enemies are placed 5.39 and 2.5 units away. The nearest is recomputed after the
            // wait because enemies move, and the ship must face it to within about 11 degrees.
            Enemies()[0].transform.position = ShipAt + new Vector3(-5, 2);
            Enemies()[1].transform.position = ShipAt + new Vector3(2.5f, 0);
            Do("wait 0.6");
            var nearest = Enemies().OrderBy(e => (e.transform.position - ShipAt).sqrMagnitude).First();
            var toEnemy = (Vector2)(nearest.transform.position - ShipAt);
            Assert.True(Vector2.Dot(((Vector2)Ship.instance.transform.up).normalized, toEnemy.normalized) > 0.98f, "the ship should face " + nearest.name);
        }

        [Fact]
        public void QuietMusicSpawnsAsteroidsAndPlanesLoudMusicFormationsAndTheBossComesAtThirtyPercent()
        {
            StartLevel(Quiet, "Relax");
            var seen = new HashSet<string>();
            // After 17.5 s on the quiet track there are only asteroids and planes, and no boss
            // yet.
            for (int i = 0; i < 35; i++)
            {
                Do("wait 0.5");
                seen.UnionWith(Enemies().Select(e => e.name));
            }
            Assert.False(BossIsSpawned);
            Assert.Equal(new[] { "AsteoridAI(Clone)", "SpacePlaneAI(Clone)" }, seen.OrderBy(n => n));

            // 1.2 s later the boss is out, and while it lives the only objects not seen before are
            // asteroids.
            Do("wait 1.2");
            Assert.True(BossIsSpawned);
            var before = Enemies().ToHashSet();
            var newcomers = new HashSet<string>();
            for (int i = 0; i < 16; i++)
            {
                Do("wait 0.5");
                newcomers.UnionWith(Enemies().Where(e => !before.Contains(e)).Select(e => e.name));
            }
            Assert.True(BossIsSpawned);
            Assert.Equal(new[] { "AsteoridAI(Clone)" }, newcomers);

            Do("call GameManager.LoadLevel 0", "wait 0.5", $"click \"{Loud}\"", "wait 1");
            Play("Relax");
            seen.Clear();
            for (int i = 0; i < 16; i++)
            {
                Do("wait 0.5");
                seen.UnionWith(Enemies().Select(e => e.name));
            }
            Assert.Contains("AIBaseQuick(Clone)", seen);
            Assert.Contains("RandomMovement(Clone)", seen);
        }

        [Fact]
        public void AHitKillsAPooledEnemyForScoreWeightedByLoudnessAndAnEnemyRammingTheShipCostsHp()
        {
            StartLevel();
            WaitFor(() => Active("SpacePlaneAI(Clone)").Any(), 6);
            var plane = Active("SpacePlaneAI(Clone)")[0];
            float rms = FFTAnalyzer.instance.rmsValue;
            // Three hits take the plane down; it is pooled, so it is deactivated rather than
            // destroyed.
            Do(Enumerable.Repeat("send \"SpacePlaneAI(Clone)\" OnParticleCollision 1", 3).ToArray());
            Assert.False(plane.activeSelf);
            Assert.Equal(1, GM.ThisLevelKills);
            // The score of 40 is weighted by rms plus 0.2, clamped to 0..1 and rounded, then
            // halved at x1. At rms 0.3, 40 * 0.5 = 20 gives 10.
            Assert.Contains("Canvas/Score: " + Mathf.RoundToInt(40 * Mathf.Clamp01(0.2f + rms)) / 2, Screen);

            WaitFor(() => Active("AsteoridAI(Clone)").Any(), 4);
            var asteroid = Active("AsteoridAI(Clone)")[0];
            // An asteroid moved onto the ship hits it within 0.1 s: the asteroid is deactivated,
            // hp drops from 5 to 4, and the bar shows 0.8.
            asteroid.transform.position = ShipAt;
            Do("wait 0.1");
            Assert.False(asteroid.activeSelf);
            Assert.Equal(4, ShipHp);
            Assert.Equal(0.8f, Get<LoadElement>("HPBar").transform.localScale.x, 3);
        }

        [Fact]
        public void EachOfTheSevenBossesCanBeBeatenForItsScore()
        {
            // Part names to shoot for each boss, in the order of Spawner.Bosses; the same index
            // picks both.
            string[] targets = { "CaterpillarPart", "boss", "KillarCore", "LaserCore", "TankBoss(Clone)", "UfoBoss(Clone)", "UfoBoss2(Clone)" };
            for (int i = 0; i < targets.Length; i++)
            {
                if (i == 0) StartLevel(Quiet, "Relax");
                else
                {
                    Do("call GameManager.LoadLevel 0", "wait 0.5");
                    Play("Relax");
                }
                // Only the boss under test is left in the list, so it is the one that spawns
                // within 18.5 s.
                Spawner.instance.Bosses = new[] { Spawner.instance.Bosses[i] };
                Do("wait 18.5");
                Assert.True(BossIsSpawned, targets[i]);
                Do("wait 3");

                int score = GM.Score, expected = 0;
                foreach (var part in Active(targets[i]).Where(g => g.name == targets[i]))
                {
                    var acceptor = part.GetComponent<DamageAcceptor>();
                    // A BossDamageAcceptor pays its MaxScore in full, while other parts are
                    // weighted by loudness like ordinary enemies. Each result is then multiplied
                    // and halved, so 500 at x2 gives 500.
                    float weight = acceptor is BossDamageAcceptor ? 1f : Mathf.Clamp01(0.2f + FFTAnalyzer.instance.rmsValue);
                    expected += Mathf.RoundToInt(acceptor.MaxScore * weight) * GM.Multiplier / 2;
                    GameManager.rageDamageMultiplier = 6; // a late phase's rage: hits of 7, so the last one overkills
                    while (acceptor.HitPoints > 0) Do($"send \"{targets[i]}\" OnParticleCollision 1");
                    Do($"send \"{targets[i]}\" OnParticleCollision 1"); // a hit in the same frame, before the destroy
                    if (acceptor is BossDamageAcceptor) Assert.Equal(0f, GM.BossHPBarGlobal.transform.localScale.x, 3); // the bar empties and stops there
                    Do("wait 0.05");
                }
                // The first boss also pays 2,000, multiplied and halved like other score.
                if (i == 0) expected += 2000 * GM.Multiplier / 2;
                Do("wait 1");
                // Each round is a new level, so exactly one boss kill is counted and the spawned
                // flag is cleared.
                Assert.Equal(1, GM.BossesKilled);
                Assert.False(BossIsSpawned, targets[i]);
                Assert.Equal(expected, GM.Score - score);
            }
        }

        [Fact]
        public void EachPickupAndThePresentTakeEffectOnTheShip()
        {
            StartLevel();
            void Pick(PowerType type)
            {
                // A pickup spawned on the ship is collected within 0.1 s.
                PowerupManager.instance.Spawn(ShipAt, type);
                Do("wait 0.1");
            }
            Pick(PowerType.Volume);
            Assert.Equal(0.8f, Music.volume, 3);
            Pick(PowerType.Coins);
            // The coins pickup pays 10 plus rms * 5, rounded; at rms 0.4 that is 12.
            Assert.Contains("Canvas/Coins: " + (10 + Mathf.RoundToInt(FFTAnalyzer.instance.rmsValue * 5)), Screen);
            Pick(PowerType.Missle);
            // The missile pickup recolours the lasers with one of the manager's colour choices.
            var color = Ship.instance.BasicLaserParticleSystems[0].startColor;
            Assert.Contains(color, GM.ColorChoices);
            Pick(PowerType.Multiplier);
            // The multiplier goes from x1 to x2, and the bombs from 1 to 2.
            Assert.Contains("Canvas/Multiplier: x2", Screen);
            Pick(PowerType.Bomb);
            Assert.Contains("Canvas/Bombs: 2", Screen);
            PowerupManager.instance.SpawnPart(ShipAt);
            Do("wait 0.1");
            Assert.Equal(1, Internal<int>(GM, "parts"));
            // The present is a resource prefab, not a powerup; touching it marks it as collected.
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Present"), ShipAt, Quaternion.identity);
            Do("wait 0.1");
            Assert.True(GM.IsPresentCollected);
            Assert.DoesNotContain(EngineHost.Objects(), g => g.activeInHierarchy && (g.GetComponent<PowerUp>() != null || g.GetComponent<Present>() != null));
        }

        [Fact]
        public void ABombKillsTheEnemiesItTouchesAndOnlyAPickupRearmsIt()
        {
            StartLevel();
            WaitFor(() => Enemies().Any(), 6);
            var enemy = Enemies()[0];
            // An enemy about 2.24 units from the ship is within the bomb's reach.
            enemy.transform.position = ShipAt + new Vector3(2, 1);
            int kills = GM.ThisLevelKills;
            Do("click BombButton", "wait 0.7");
            Assert.Contains("Canvas/Bombs: 0", Screen);
            Assert.False(enemy.activeSelf);
            Assert.True(GM.ThisLevelKills > kills);

            Do("wait 0.5");
            // With no bombs left the button refuses the click, and calling ExplodeBomb directly
            // makes no explosion and leaves the count at 0.
            Assert.Equal("BombButton is not interactable", Do("click BombButton"));
            Do("call GameManager.ExplodeBomb", "wait 0.1");
            Assert.Empty(Active("BigExplosion"));
            Assert.Contains("Canvas/Bombs: 0", Screen);

            PowerupManager.instance.Spawn(ShipAt, PowerType.Bomb);
            Do("wait 0.1");
            Assert.Contains("Canvas/Bombs: 1", Screen);
            Assert.Equal("", Do("click BombButton"));
            Assert.NotEmpty(Active("BigExplosion"));
            Assert.Contains("Canvas/Bombs: 0", Screen);
        }

        [Fact]
        public void DeathSlowsTimeCountsDownAndRespawnsWithATokenOrABoughtOneElseFails()
        {
            // Setup spends one token, leaving the one the death screen counts, and 600 coins buy
            // exactly one more.
            StartLevel(setup: data => { data.UseItem("Respawn Token"); data.AddCoins(600); });
            var data = GoogleAPIHelper.instance.ActualUserData;
            // Five damage kills the ship: time slows to 0.4 and a countdown starts at 4.
            Do("call Ship.Damage 5");
            Assert.Equal(0.4f, Time.timeScale, 3);
            Assert.Contains("DeathScreen/DeathCounter: 4", Screen);
            Assert.Contains("DeathScreen/TokensLeft: 1", Screen);
            Do("wait 1.1");
            Assert.Contains("DeathScreen/DeathCounter: 3", Screen);

            // Respawning spends the token and raises hp above 1000 for about 3 s, after which it
            // is 5.
            Do("click Respawn");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("Your ship is destroyed", Screen);
            Assert.Equal(0, data.GetItemAmount("Respawn Token"));
            Assert.True(ShipHp > 1000);
            Do("wait 3.1");
            Assert.Equal(5, ShipHp);

            // Without tokens, Respawn offers one for 600 coins and pauses time; buying spends the
            // coins and uses the token at once.
            Do("call Ship.Damage 5", "click Respawn");
            Assert.Contains("TokenPanel/TokenText: Buy a respawn token for 600 coins?", Screen);
            Assert.Equal(0f, Time.timeScale);
            Do("click Buy");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, Saved.Coins);
            Assert.Equal(0, data.GetItemAmount("Respawn Token"));
            Assert.True(ShipHp > 1000);

            // With neither tokens nor coins there is no offer, slow motion goes on, and the
            // countdown ends in Failed.
            Do("wait 3.1", "call Ship.Damage 5", "click Respawn");
            Assert.DoesNotContain("Buy a respawn token", Screen);
            Assert.Equal(0.4f, Time.timeScale, 3);
            Do("wait 5.5");
            Assert.Contains("RatingSingle/EndText: Failed", Screen);
        }

        [Fact]
        public void TheEndOfTheTrackRatesAndPaysSharesAndReturnsToTheMenuAndEndlessPlaysOn()
        {
            StartLevel();
            PowerupManager.instance.Spawn(ShipAt, PowerType.Coins);
            PowerupManager.instance.SpawnPart(ShipAt);
            Do("wait 0.1");
            // The score is set to 150,000 and the track moved to 60 s, so the rating is expected
            // within 7 s.
            GM.Score = 150000;
            Music.time = 60f;
            var scores = new HashSet<string>();
            for (int i = 0; i < 70; i++)
            {
                Do("wait 0.1");
                // Sampling the label every 0.1 s shows the score counting up.
                scores.Add(Get<Text>("SingleScore").text);
            }
            Assert.Contains("RatingSingle/EndText: Track complete", Screen);
            Assert.True(scores.Count > 5, "the score should count up");
            Assert.Contains("RatingSingle/SingleScore: " + GM.Score.ToString("N0"), Screen);
            Assert.Contains("RatingSingle/SingleCoins: " + GM.CollectedCoins, Screen);
            // Bonus coins are score/8000, truncated, and experience is score/75, so 150,000 gives
            // 18 and 2,000.
            Assert.Contains("RatingSingle/SingleBonus: " + GM.Score / 8000, Screen);
            var saved = Saved;
            Assert.Equal(GM.Score / 75, saved.Experience);
            Assert.Equal(GM.CollectedCoins + GM.Score / 8000, saved.Coins);
            Assert.Equal(1, saved.Parts);
            Assert.Equal(1, saved.ActualObjectives.Single(o => o.Info.ID == 0).GetProgress());

            Do("click Share");
            // The host prints the share as a startActivity call that carries the formatted score
            // and the track name.
            Assert.Contains(EngineHost.Printed, p => p.StartsWith("startActivity") && p.Contains("scored " + GM.Score.ToString("N0") + " points on Quiet Track"));

            float at = Music.time;
            Do("click Menu", "wait 1");
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("Quiet Track", FFTAnalyzer.instance.TrackName);
            Assert.True(Music.isPlaying && Music.time > at, "the track plays on");

            // Endless skips the rating: past the end, the next track starts from its beginning.
            Play("Endless");
            Music.time = 60.5f;
            Do("wait 1.5");
            Assert.DoesNotContain("Track complete", Screen);
            Assert.True(Music.isPlaying && Music.time < 2f, "the next track plays from its start");

            // An undecodable file given to the level loader is skipped for another clip, which
            // loads and plays from its start.
            var broken = Path.Combine(Player, "Music", "Broken.mp3");
            File.WriteAllText(broken, "not an mp3");
            var playing = Music.clip;
            Do($"call RTestBrowser.GetTrackLevel \"{broken}\"", "wait 0.5");
            Assert.True(Music.isPlaying && Music.clip != playing && Music.clip.loadState == AudioDataLoadState.Loaded && Music.time < 2f,
                "an undecodable track is skipped for the next one");
        }

        [Fact]
        public void LasersSparksAndEmissionFollowTheLoudness()
        {
            StartLevel(Loud, "Relax");
            var lasers = Ship.instance.BasicLaserParticleSystems[0];
            var emission = Get<ParticleSystem>("RMSEmission");
            var sparks = Get<ParticleSystem>("Sparks");
            foreach (var wait in new[] { "wait 1", "wait 4" })
            {
                Do(wait);
                float rms = FFTAnalyzer.instance.rmsValue;
                // Each effect is linear in rms: at 0.8 the lasers emit 7.7, the glow emits 32, and
                // sparks live 2.03 s and emit 8.
                Assert.Equal(0.5f + rms * 9, lasers.emissionRate, 4);
                Assert.Equal(20f * rms * 2, emission.emissionRate, 4);
                Assert.Equal(0.03f + (10 - 10 * rms), sparks.startLifetime, 4);
                Assert.Equal(rms * 10, sparks.emissionRate, 4);
                Assert.Equal(Music.time / Music.clip.length, Get<Transform>("SongBar").localScale.x, 2);
            }
            // By 5 s the loud track is above 0.7 rms, and the background blink's alpha is half of
            // it, within 0.05.
            Assert.True(FFTAnalyzer.instance.rmsValue > 0.7f);
            Assert.InRange(Get<SpriteRenderer>("BGBlink").color.a, FFTAnalyzer.instance.rmsValue / 2 - 0.05f, FFTAnalyzer.instance.rmsValue / 2 + 0.05f);
        }
    }
}
