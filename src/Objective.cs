/*
 * Tracks one mission's progress as a step count measured against a target, and pairs it with a
 * MissionInfo that holds the mission's name, description text, type ID and experience and coin
 * rewards. Claiming is recorded separately from completion, so a mission can be completed and
 * still be waiting to be claimed.
 */
using UnityEngine;



[System.Serializable]

public class Objective

{

    public MissionInfo Info;

    private int _missionActualSteps;

    private int _missionMaxSteps;

    /// <summary>
    /// Completion is the count reaching or passing the target, so a target of 0 counts as completed
    /// at once.
    /// </summary>
    public bool IsCompleted { get { return _missionActualSteps >= _missionMaxSteps; } }

    public bool IsClaimed { get; set; }



    public Objective(MissionInfo mInfo, int maxMissionSteps)

    {

        Info = mInfo;

        _missionMaxSteps = maxMissionSteps;

    }



    public void Progress(int step)

    {

        // No clamping is applied, so the count can pass the maximum; for example, 4 steps against
        // a target of 3 leaves progress at 4.
        _missionActualSteps += step;

    }



    public int GetProgress()

    {

        return _missionActualSteps;

    }



    public void SetMaxProgress(int val)

    {

        _missionMaxSteps = val;

    }



    public int GetMaxProgress()

    {

        return _missionMaxSteps;

    }

}



[System.Serializable]

public class MissionInfo

{

    public string MissionName;

    public int MissionExperience;

    public int ID;

    public string MissionSpecification;



    public int RewardCoins;



    /// <summary>
    /// Reward coins default to 0, and most fixed missions leave them at that value.
    /// </summary>
    public MissionInfo(string missionName, string missionSpecification , int id, int missionExperience, int reward = 0)

    {

        MissionExperience = missionExperience;

        MissionName = missionName;

        MissionSpecification = missionSpecification;

        ID = id;

        RewardCoins = reward;

    }

}
