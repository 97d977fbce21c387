/*
 * Manages the player's mission list, which lives in the saved user data, and moves it through
 * phases. Start seeds phase 0 on an empty list. Once every mission is both completed and claimed,
 * CheckCompletion clears the list, raises the stored phase and assigns the next set. Phases 0 to 3
 * are fixed pairs, and every later phase gets two randomly generated missions of different types.
 * OnCompleted pays a claimed mission's reward and then runs that check.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using UnityEngine;



public class ObjectiveManager : Singleton<ObjectiveManager>

{

    /// <summary>
    /// Mission ids passed to GetObjective; id 4 is buying respawn tokens.
    /// </summary>
    public static class OBJECTIVE_TYPES

    {

        /// <summary>
        /// These IDs double as mission types and lookup keys for GetObjective; id 4 has no constant
        /// here and is written as a literal in phase 3.
        /// </summary>
        public const int PLAY_TRACKS = 0, KILL_ENEMIES = 1, USE_RESPAWN_TOKEN = 2, COLLECT_PARTS = 3, RELAX_TRACKS = 5;

    }



    /// <summary>
    /// This returns the saved list itself, so adding or clearing missions changes the user data
    /// directly, and a later Save persists it.
    /// </summary>
    internal List<Objective> AllMissions { get { return GoogleAPIHelper.Instance.ActualUserData.ActualObjectives; } }



    public void Start()

    {

        if (AllMissions.Count == 0)

        {

            AssignPhaseMissions(0);

            GoogleAPIHelper.Instance.Save();

        }

    }



    public void AddMission(Objective obj)

    {

        AllMissions.Add(obj);

    }



    public void CheckCompletion()

    {

        // List.TrueForAll returns true for an empty list, so an empty mission list would also move
        // to the next phase.
        if(AllMissions.TrueForAll(x => x.IsCompleted && x.IsClaimed))

        {

            AllMissions.Clear();



            PlayerData data = GoogleAPIHelper.Instance.ActualUserData;

            // Pre-increment stores and uses the new phase; for example, a stored 3 becomes 4,
            // which falls to the generated default branch.
            int phase = ++data.MissionPhase;





            AssignPhaseMissions(phase); 

            GoogleAPIHelper.Instance.Save();



            // The mission panel is redrawn only if it is open, so it shows the new set.
            if (Menu.Instance.MissionsShown)

                Menu.Instance.MissionsShow();



        }

    }



    public Objective GetObjective(int id)

    {

        // Returns the first mission with the given type ID, or null when none is active, so
        // callers must handle null.
        return AllMissions.FirstOrDefault(x => x.Info.ID == id);

    }



    internal void AssignPhaseMissions(int phase)

    {

        switch(phase)

        {

            case 0:

                // "#" in the localized text is replaced with the target count, here 3 tracks for
                // 1000 experience.
                AddMission(new Objective(new MissionInfo("Welcome party", LocalizationCore.Get(21).Replace("#", "3"), OBJECTIVE_TYPES.PLAY_TRACKS, 1000), 3));

                AddMission(new Objective(new MissionInfo("Basics", "Kill 200 enemies.", OBJECTIVE_TYPES.KILL_ENEMIES, 2000), 200));

                break;

            case 1:

                AddMission(new Objective(new MissionInfo("Starter party", LocalizationCore.Get(21).Replace("#","5"), OBJECTIVE_TYPES.PLAY_TRACKS, 5000), 5));

                AddMission(new Objective(new MissionInfo("Survival basics", LocalizationCore.Get(22).Replace("#", "2"), OBJECTIVE_TYPES.USE_RESPAWN_TOKEN, 5000), 2));

                break;

            case 2:

                AddMission(new Objective(new MissionInfo("Killing it", LocalizationCore.Get(23).Replace("#", "666"), OBJECTIVE_TYPES.KILL_ENEMIES, 8000), 666));

                AddMission(new Objective(new MissionInfo("Making my own", LocalizationCore.Get(24).Replace("#", "5"), OBJECTIVE_TYPES.COLLECT_PARTS, 5000), 5));

                break;

            case 3:

                AddMission(new Objective(new MissionInfo("I will survive!", LocalizationCore.Get(25), 4, 10000), 5));

                // This is the only fixed mission with a coin reward, 2000; its experience is 8000.
                AddMission(new Objective(new MissionInfo("Immortality?", LocalizationCore.Get(26), OBJECTIVE_TYPES.RELAX_TRACKS, 8000, 2000),5));

                break;

            // Covers phase 4 and above; passing the first mission's info keeps the second from
            // repeating its type.
            default:

                Objective phase4_part1 = GenerateMission();

                AddMission(phase4_part1);

                Objective phase4_part2 = GenerateMission(phase4_part1.Info);

                AddMission(phase4_part2);

                break;

        }

    }



    private Objective GenerateMission(MissionInfo previous = null)

    {

        // Templates are rebuilt on every call, so the rewards and text changed below never carry
        // over into another mission.
        List<MissionInfo> allMissions = new List<MissionInfo>

        {

                new MissionInfo("Party", LocalizationCore.Get(21), OBJECTIVE_TYPES.PLAY_TRACKS, 0),

                new MissionInfo("Killing spree", LocalizationCore.Get(23), OBJECTIVE_TYPES.KILL_ENEMIES, 0),

                new MissionInfo("Surviving", LocalizationCore.Get(22), OBJECTIVE_TYPES.USE_RESPAWN_TOKEN, 0),

                new MissionInfo("Making my own", LocalizationCore.Get(24), OBJECTIVE_TYPES.COLLECT_PARTS, 0)

        };



        if (previous != null)

            allMissions.RemoveAll(x => x.MissionName == previous.MissionName);



        // The integer Random.Range excludes its maximum, so every remaining template can be drawn,
        // one of 4 or one of 3.
        MissionInfo missionInfo = allMissions.ElementAt(UnityEngine.Random.Range(0,allMissions.Count));



        allMissions.Remove(missionInfo);



        Objective obj = new Objective(missionInfo, 0);



        switch (missionInfo.ID)

        {

            // randomly generated party mission

            case OBJECTIVE_TYPES.PLAY_TRACKS:

                // 3 to 14 tracks at 1000 experience each; for example, 7 tracks give 7000. Coins
                // are drawn from 1000 to 2999 and passed through Helper.FloorToSpecifier with 100.
                obj.SetMaxProgress(UnityEngine.Random.Range(3, 15));

                obj.Info.MissionExperience = obj.GetMaxProgress() * 1000;

                obj.Info.RewardCoins = (int)Helper.FloorToSpecifier(UnityEngine.Random.Range(1000,3000),100); 



                break;



            // randomly generated killing spee mission

            case OBJECTIVE_TYPES.KILL_ENEMIES:



                // The kill target comes from a draw of 500 to 4999 passed through FloorToSpecifier
                // with 100. For a target of 2000 kills that gives 16000 experience and 3000 + 4000
                // = 7000 coins.
                obj.SetMaxProgress((int)Helper.FloorToSpecifier(UnityEngine.Random.Range(500, 5000),100));

                obj.Info.MissionExperience = obj.GetMaxProgress() * 8;

                obj.Info.RewardCoins = 3000 + (obj.GetMaxProgress() * 2);



                break;



            // randomly generated surviving mission

            case OBJECTIVE_TYPES.USE_RESPAWN_TOKEN:



                // 1 to 3 tokens at 3000 experience each. The coin draw's upper bound grows with
                // the target, so a target of 1 draws from 500 to 999.
                obj.SetMaxProgress(UnityEngine.Random.Range(1, 4));

                obj.Info.MissionExperience = obj.GetMaxProgress() * 3000;

                obj.Info.RewardCoins = (int)Helper.FloorToSpecifier(UnityEngine.Random.Range(500, obj.GetMaxProgress() * 1000), 100);

                break;



            // randomly generated making my own mission

            case OBJECTIVE_TYPES.COLLECT_PARTS:



                // 10 to 99 parts at 200 experience each; for example, 25 parts give 5000.
                obj.SetMaxProgress(UnityEngine.Random.Range(10, 100));

                obj.Info.MissionExperience = obj.GetMaxProgress() * 200;

                obj.Info.RewardCoins = (int)Helper.FloorToSpecifier(UnityEngine.Random.Range(500, 3000), 100);

                break;

        }



        // Fills in the target and appends the coin amount, for example " (coins: 1,500)".
        obj.Info.MissionSpecification = obj.Info.MissionSpecification.Replace("#", obj.GetMaxProgress().ToString());

        obj.Info.MissionSpecification += " (coins: " + obj.Info.RewardCoins.ToString("N0") + ")";



        return obj;

    }



    public void OnCompleted(Objective objective)

    {



        // The reward is credited before CheckCompletion, which may clear and replace the mission
        // list.
        GoogleAPIHelper.Instance.ActualUserData.AddExperience(objective.Info.MissionExperience);

        GoogleAPIHelper.Instance.ActualUserData.AddCoins(objective.Info.RewardCoins);

        CheckCompletion();



        ExperienceCounter.Instance.Set();

        MoneyCounter.Instance.UpdateInfo();

        GoogleAPIHelper.Instance.Save();

    }



    public void Progress(Objective objective, int step)

    {

        objective.Progress(step);

    }



    public void Progress(Objective objective)

    {

        // Adds the full target, so a mission that has made no progress is completed in one call.
        objective.Progress(objective.GetMaxProgress());

    }

}
