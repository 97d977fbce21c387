using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the menu jobs rest on: levels and items, missions, the shop's and the loader's checks, the wheel's day, codes.</summary>
    public class MenuRulesTests : MenuTest
    {
        [Fact]
        public void ExperienceLevelsUpThroughGrowingThresholdsAndItemsGoAtZero()
        {
            // Level 1 is reached at exactly 5,000 experience, and the next thresholds are 7,000,
            // 10,000, 13,000, 17,000 and 23,000, so 20,000 in all gives level 5.
            var player = new PlayerData(5000);
            player.AddExperience(4999);
            Assert.Equal(0, player.Level);
            player.AddExperience(1);
            Assert.Equal(1, player.Level);
            Assert.Equal(7000, player["nextLevel"]);
            player.AddExperience(15000); // 20000: past 7000, 10000, 13000 and 17000
            Assert.Equal(5, player.Level);
            Assert.Equal(23000, player["nextLevel"]);

            // Using the last of an item removes it, and indexing a missing item reads 0.
            player.AddItem("Respawn Token", 2);
            player.UseItem("Respawn Token");
            Assert.Equal(1, player.GetItemAmount("Respawn Token"));
            player.UseItem("Respawn Token");
            Assert.False(player.HasItem("Respawn Token"));
            Assert.Equal(0, player["Respawn Token"]);
        }

        [Fact]
        public void ClaimingEveryMissionOpensTheNextPhaseAndPhaseFourDrawsTwoDifferentMissions()
        {
            StartGame();
            Do("wait 0.5", "click PlaySettings", "wait 0.1", "click Missions", "wait 0.1");
            var phases = new[] { "Welcome party", "Starter party", "Killing it", "I will survive!" };
            long experience = 0;
            int coins = 0;
            for (int phase = 0; phase < 4; phase++)
            {
                Shows("MissionName: " + phases[phase]);
                foreach (var mission in Live.ActualObjectives.ToList())
                {
                    ObjectiveManager.instance.Progress(mission);
                    experience += mission.Info.MissionExperience;
                    coins += mission.Info.RewardCoins;
                }
                // The panel is reopened to show the progress. The first Claim leaves the saved
                // phase unchanged; the second advances it and saves the summed rewards.
                Do("click \"Close missions\"", "click Missions", "wait 0.1", "click ClaimButton");
                Assert.Equal(phase, Saved.MissionPhase);
                Do("click ClaimButton", "wait 0.1");
                var save = Saved;
                Assert.Equal(phase + 1, save.MissionPhase);
                Assert.Equal(experience, save.Experience);
                Assert.Equal(coins, save.Coins);
            }
            // The four phases pay 2,000 coins in all.
            Assert.Equal(2000, coins);

            // Phase four draws two missions with different names from four kinds. Each has a
            // positive target that appears in its specification, and its name shows on screen.
            var drawn = Saved.ActualObjectives;
            Assert.Equal(2, drawn.Count);
            Assert.NotEqual(drawn[0].Info.MissionName, drawn[1].Info.MissionName);
            Assert.All(drawn, m =>
            {
                Assert.Contains(m.Info.MissionName, new[] { "Party", "Killing spree", "Surviving", "Making my own" });
                Assert.True(m.GetMaxProgress() > 0 && m.Info.MissionExperience > 0 && m.Info.RewardCoins > 0);
                Assert.Contains(m.GetMaxProgress().ToString(), m.Info.MissionSpecification);
                Shows("MissionName: " + m.Info.MissionName);
            });
        }

        [Fact]
        public void ShopRefusesRewardShipsLowLevelsMissingCoinsOrPartsAndOwnedItems()
        {
            // Saved before the menu starts: 49 parts, phase 3, and a respawn-token mission with
            // target 5, found later by ID 4.
            SaveBeforeStart(d =>
            {
                d.Parts = 49;
                d.MissionPhase = 3;
                d.ActualObjectives.Add(new Objective(new MissionInfo("I will survive!", "Buy 5 respawn tokens.", 4, 10000), 5));
            });
            StartGame();
            // With the Valia reward ship selected, the price and the buy label show "-", and both
            // buying and constructing are refused.
            Do("wait 0.5", "click ShopButton", "wait 0.1", "click RewardsButton", "click Valia", "click BackRewards", "click ShipsButton");
            Shows("PriceTx: -");
            Shows("BuyShip/Text: -");
            Do("click BuyShip");
            Assert.Equal(Text(13), Message);
            Do("click ConstructShip");
            Assert.Equal(Text(10), Message);

            // The Interceptor is refused for coins, and for parts at 49; at 50 parts it is built
            // and all 50 are used.
            Do("click Interceptor", "click BuyShip");
            Assert.Equal(Text(14), Message);
            Do("click ConstructShip");
            Assert.Equal(Text(12), Message);
            Live.Parts = 50;
            Do("click ConstructShip");
            Assert.True(Saved.HasItem("Interceptor"));
            Assert.Equal(0, Saved.Parts);

            // Pitch Changer is first refused for level; after 5,000 experience, and once owned, it
            // is refused as already owned.
            Do("click BackShips", "click ItemsButton", "click \"Pitch Changer\"", "click BuyItem");
            Assert.Equal(Text(11), Message);
            Live.AddExperience(5000);
            Live.AddItem("Pitch Changer");
            Do("click BuyItem");
            Assert.Equal(Text(15), Message);
            Do("click \"Respawn Token\"", "click BuyItem");
            Assert.Equal(Text(14), Message);
            // 1,200 coins buy two 600-coin tokens, taking the count from 2 to 4 and leaving 0
            // coins; the token mission counts both buys.
            Live.AddCoins(1200);
            Do("click BuyItem", "click BuyItem");
            Assert.Equal(4, Saved.GetItemAmount("Respawn Token"));
            Assert.Equal(0, Saved.Coins);
            Assert.Equal(2, Saved.ActualObjectives.Single(o => o.Info.ID == 4).GetProgress());
        }

        [Fact]
        public void TracksWithBadNamesOrOutOfSizeOrLengthAreRefused()
        {
            // There is one file per refusal: a name with % and #, a 26 MiB file, a track that is
            // too long, one that is too short, and text posing as MP3.
            var checks = Path.Combine(Player, "Music", "Checks");
            Directory.CreateDirectory(checks);
            File.Copy(Path.Combine(Data, "Music", "Quiet Track.mp3"), Path.Combine(checks, "50% Mix #1.mp3"));
            File.Copy(Path.Combine(Data, "Long", "Long Track.mp3"), Path.Combine(checks, "Long Track.mp3"));
            File.Copy(Path.Combine(Data, "Short", "Short Track.mp3"), Path.Combine(checks, "Short Track.mp3"));
            using (var huge = new FileStream(Path.Combine(checks, "Huge.mp3"), FileMode.Create)) huge.SetLength(26L << 20);
            File.WriteAllText(Path.Combine(checks, "Broken.mp3"), "not an mp3");
            StartGame();
            Do("wait 0.5", "click Browse", "click Checks", "wait 0.1");
            var playing = Music.clip;
            var refusals = new[]
            {
                ("50% Mix #1.mp3", "<color=#F8FFC9FF>50<color=red>%</color> Mix <color=red>#</color>1.mp3</color> " + Text(5)),
                ("Huge.mp3", Text(35)), ("Long Track.mp3", Text(6)), ("Broken.mp3", Text(7)), ("Short Track.mp3", Text(7))
            };
            foreach (var (file, message) in refusals)
            {
                // No refusal starts loading, replaces the playing clip, or stores Checks as the
                // last folder.
                Do("click \"" + file + "\"", "wait 0.1");
                Assert.Equal(message, Message);
                Assert.False(Active("Loading"));
                Assert.Same(playing, Music.clip);
                Assert.Equal(Path.Combine(Player, "Music"), PlayerPrefs.GetString("lastSongDirectory"));
            }
        }

        [Fact]
        public void WheelUnlocksOnlyADayAfterTheLastSpinAndNeedsTheTimeServer()
        {
            // With the last spin 23 h ago, the wheel stays shut at start; opened by hand, it stays
            // locked with about an hour left, shown as 0:59:ss.
            StartServer();
            SaveBeforeStart(d => SetLastSpin(d, DateTime.Now.AddHours(-23)));
            StartGame();
            Do("wait 0.5");
            Assert.False(Active("RouletteObject"));
            Do("click DailySpin", "wait 1.5");
            Assert.False(Get<Button>("SpinButton").interactable);
            Assert.Matches(@"RouletteCounter: 0:59:\d+\n", Screen + "\n");

            // With the last spin 25 h ago, the wheel opens by itself and can spin, with no
            // countdown.
            SaveBeforeStart(d => SetLastSpin(d, DateTime.Now.AddHours(-25)));
            Restart();
            Do("wait 1.5");
            Assert.True(Active("RouletteObject"));
            Assert.True(Get<Button>("SpinButton").interactable);
            Assert.DoesNotContain("RouletteCounter", Screen);

            // With the last spin a day less 3 s ago, the countdown ends during 3.5 s of real sleep
            // and the button then unlocks; the 45 s wait lets the spin finish and save.
            SaveBeforeStart(d => SetLastSpin(d, DateTime.Now.AddDays(-1).AddSeconds(3)));
            Restart();
            Do("wait 0.5", "click DailySpin", "wait 0.5");
            Assert.False(Get<Button>("SpinButton").interactable);
            string before = LastSpin(Live);
            Thread.Sleep(3500);
            Do("wait 3");
            Assert.True(Get<Button>("SpinButton").interactable);
            Do("click SpinButton", "wait 45");
            Assert.True(Stamp(LastSpin(Saved)) >= Stamp(before).AddDays(1), "the spin is stamped with the time the countdown ended");

            // Without GAME_SERVER the time cannot be checked, so an error message appears and the
            // button stays locked.
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            Do("click CloseRoulette", "click DailySpin", "wait 0.1");
            Assert.Equal(Text(17), Message);
            Assert.False(Get<Button>("SpinButton").interactable);
        }

        [Fact]
        public void CodesAreCheckedAgainstTheServerListAndWorkOnce()
        {
            StartGame();
            Do("wait 0.5", "type CodeInput COINS10K", "click ClaimCode", "wait 0.1");
            Assert.Equal("Error has occured. Check you internet connection, please.", Message);
            StartServer();
            Do("type CodeInput NOPE", "click ClaimCode", "wait 0.1");
            Assert.Equal("This code does not exist!", Message);
            // COINS10K pays 10,000 once; a second claim is refused, the coins stay the same, and
            // the code panel remains active.
            Do("type CodeInput COINS10K", "click ClaimCode", "wait 0.1");
            Assert.Equal(10000, Saved.Coins);
            Do("click RedeemCode", "type CodeInput COINS10K", "click ClaimCode", "wait 0.1");
            Assert.Equal("Your reward code does not exist or is no longer valid.", Message);
            Assert.Equal(10000, Saved.Coins);
            Assert.True(Active("RewardCode"));
        }
    }
}
