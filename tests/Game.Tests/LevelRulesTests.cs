/*
 * Checks, in a live level driven by typed commands, how score is multiplied and halved, where the
 * multiplier stops, and what a rating pays in each mode, reading the screen, the live data and the
 * save.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the level's jobs rest on: score and multiplier arithmetic, rating rewards by mode.</summary>
    public class LevelRulesTests : LevelTest
    {
        [Fact]
        public void ScoreMultipliesBeforeHalvingAndTheMultiplierHasItsCaps()
        {
            StartLevel(setup: data => data.MissionPhase = 50);
            Assert.Contains("Canvas/Multiplier: x45", Screen);
            // At x45 a score of 1 gives 45, halved to 22; halving first would give 0. Then 10 at
            // x3 adds 15 and 1 at x1 adds 0, so the total is 37.
            Do("call GameManager.AddScore 1");
            Assert.Contains("Canvas/Score: 22", Screen);
            GM.Multiplier = 3;
            Do("call GameManager.AddScore 10");
            GM.Multiplier = 1;
            Do("call GameManager.AddScore 1");
            Assert.Contains("Canvas/Score: 37", Screen);

            // The second add of each pair is held back: 59 stops at 60 and 69 stops at 74.
            GM.Multiplier = 59;
            Do("call GameManager.AddMulti", "call GameManager.AddMulti");
            Assert.Contains("Canvas/Multiplier: x60", Screen);
            GM.Multiplier = 69;
            Do("call GameManager.AddMulti 5", "call GameManager.AddMulti 5");
            Assert.Contains("Canvas/Multiplier: x74", Screen);
        }

        [Fact]
        public void RelaxPaysAFifthOfNormalsExperienceOneScoreTierAndEveryAchievementTier()
        {
            StartLevel(mode: "Relax");
            var data = GoogleAPIHelper.instance.ActualUserData;
            (long, int) Rate(int score)
            {
                GM.Score = score;
                GM.CollectedCoins = 0;
                long experience = data.Experience;
                int coins = data.Coins;
                Do("call DeathAndRating.RatingSingleAssingValues", "wait 0.6");
                Assert.Equal(data.Experience, Saved.Experience);
                Assert.Equal(data.Coins, Saved.Coins);
                return (data.Experience - experience, data.Coins - coins);
            }
            // Each pair is the experience and coins from one rating: score/500 and score/8000,
            // truncated, plus the highest score tier's bonus past 1,000,000 and every achievement
            // tier reached from 10,000,001.
            Assert.Equal((2000L, 125), Rate(1000000));
            Assert.Equal((2000L + 20000, 125), Rate(1000001));
            Assert.Equal((5000L + 40000, 312), Rate(2500001));
            Assert.Equal((10000L + 60000, 625), Rate(5000001));
            Assert.Equal((20000L + 60000 + 100000, 1250 + 10000), Rate(10000001));
            Assert.Equal((30000L + 60000 + 100000 + 200000, 1875 + 10000 + 20000), Rate(15000001));
            Assert.Equal((70000L + 60000 + 100000 + 200000 + 450000, 4375 + 10000 + 20000 + 40000), Rate(35000001));
            Assert.Contains("ReportProgress ACHIEVEMENT_ID_RELAX_SCORE_3 100", EngineHost.Printed);

            // Normal pays score/75 and score/8000 with no bonuses, so 600 gives 8 and 0.
            FFTAnalyzer.instance.Mode = "Normal";
            Assert.Equal((35000001L / 75, 4375), Rate(35000001));
            Assert.Equal((8L, 0), Rate(600));
            Do("call GameManager.LoadLevel 0", "wait 1");
            Assert.Contains("PlayerPanel/Experience: " + Saved.Experience.ToString("N0"), Screen);
        }
    }
}
