/*
 * Animates the experience label counting up to the player's stored total. On start, it replays any
 * experience recorded as just gained, or shows the stored value directly if there is none. Each
 * count-up rewinds Experience by the amount and re-adds it in ticks until the stored goal is
 * reached, then restores the exact goal and runs a final level check. UpdateInfo uses the variant
 * that afterwards refreshes the experience, next-level and level labels and saves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExperienceCounter : Singleton<ExperienceCounter>
{

    private void Start()
    {
        // A nonzero pending gain is animated; the parameterless AddExperience resets it to 0 at
        // the end, so a later Start does not replay it.
        if (GoogleAPIHelper.instance.ActualAddedExperience != 0)
        {
            StartCoroutine(AddExperience());
        }
        else
        {
            GetComponent<Text>().text = GoogleAPIHelper.instance.ActualUserData["experience"].ToString("N0");
        }
    }


    /// <summary>
    /// Expects exps to be already included in the stored Experience, because the count-up first
    /// subtracts it.
    /// </summary>
    public void UpdateInfo(int exps)
    {
        StartCoroutine(AddExperienceWithLevelUp(exps));
    }

    /// <summary>
    /// Rewinds Experience by the pending amount, then re-adds a tenth (at least 1) every 0.04 s,
    /// checking for level-ups each tick. For 2000 pending that is a step of 200 and 10 ticks. The
    /// value is then snapped to the goal in case a step overshot.
    /// </summary>
    private IEnumerator AddExperience()
    {
        int addingValue = GoogleAPIHelper.instance.ActualAddedExperience;
        long goalExp = GoogleAPIHelper.instance.ActualUserData.Experience;
        // Rewinds the stored value so the loop can add it back; goalExp keeps the true total to
        // stop at and restore.
        GoogleAPIHelper.instance.ActualUserData.Experience -= addingValue;
        GetComponent<Text>().text = (goalExp - addingValue).ToString("N0");
        int step = Mathf.Max(1, addingValue / 10);
        Text tex = GetComponent<Text>();
        WaitForSeconds w = new WaitForSeconds(0.04f);
        while (GoogleAPIHelper.instance.ActualUserData.Experience < goalExp)
        {
            GoogleAPIHelper.instance.ActualUserData.AddExperience(step);
            tex.text = GoogleAPIHelper.instance.ActualUserData.Experience.ToString("N0");
            GoogleAPIHelper.instance.ActualUserData.CanLevelUp();
            yield return w;
        }
        GoogleAPIHelper.instance.ActualUserData.Experience = goalExp;
        tex.text = GoogleAPIHelper.instance.ActualUserData.Experience.ToString("N0");
        GoogleAPIHelper.instance.ActualUserData.CheckLevel();
        GoogleAPIHelper.instance.ActualAddedExperience = 0;
    }

    /// <summary>
    /// Same count-up with the amount passed in; unlike the parameterless version, it leaves
    /// ActualAddedExperience untouched and has no Mathf.Max floor on its step.
    /// </summary>
    private IEnumerator AddExperience(int expToAdd)
    {
        long goalExp = GoogleAPIHelper.instance.ActualUserData.Experience;
        GoogleAPIHelper.instance.ActualUserData.Experience -= expToAdd;
        GetComponent<Text>().text = (goalExp - expToAdd).ToString("N0");
        int step = expToAdd / 10;
        Text tex = GetComponent<Text>();
        WaitForSeconds wait = new WaitForSeconds(0.04f);
        while (GoogleAPIHelper.instance.ActualUserData.Experience < goalExp)
        {
            GoogleAPIHelper.instance.ActualUserData.AddExperience(step);
            tex.text = GoogleAPIHelper.instance.ActualUserData.Experience.ToString("N0");
            GoogleAPIHelper.instance.ActualUserData.CanLevelUp();
            yield return wait;
        }
        GoogleAPIHelper.instance.ActualUserData.Experience = goalExp;
        tex.text = GoogleAPIHelper.instance.ActualUserData.Experience.ToString("N0");
        GoogleAPIHelper.instance.ActualUserData.CheckLevel();
    }

    /// <summary>
    /// Same count-up as above. It pauses 0.5 s before the final level check, then refreshes all
    /// labels and saves the goal value.
    /// </summary>
    private IEnumerator AddExperienceWithLevelUp(int expToAdd)
    {
        long goalExp = GoogleAPIHelper.instance.ActualUserData.Experience;
        GoogleAPIHelper.instance.ActualUserData.Experience -= expToAdd;
        GetComponent<Text>().text = (goalExp - expToAdd).ToString("N0");
        int step = Mathf.Max(1, expToAdd / 10);
        Text tex = GetComponent<Text>();
        WaitForSeconds wait = new WaitForSeconds(0.04f);
        while (GoogleAPIHelper.instance.ActualUserData.Experience < goalExp)
        {
            GoogleAPIHelper.instance.ActualUserData.AddExperience(step);
            tex.text = GoogleAPIHelper.instance.ActualUserData.Experience.ToString("N0");
            GoogleAPIHelper.instance.ActualUserData.CanLevelUp();
            yield return wait;
        }
        GoogleAPIHelper.instance.ActualUserData.Experience = goalExp;
        tex.text = GoogleAPIHelper.instance.ActualUserData.Experience.ToString("N0");
        yield return new WaitForSeconds(0.5f);
        GoogleAPIHelper.instance.ActualUserData.CheckLevel();
        Set();
        GoogleAPIHelper.instance.Save();
    }

    /// <summary>
    /// Refreshes the labels. The next-level and level texts are found as the parent's children at
    /// indices 3 and 6, so that sibling order in the hierarchy must stay fixed.
    /// </summary>
    public void Set()
    {
        GetComponent<Text>().text = GoogleAPIHelper.instance.ActualUserData.Experience.ToString("N0");
        transform.parent.GetChild(3).GetComponent<Text>().text = GoogleAPIHelper.instance.ActualUserData._nextLevelUpExperience.ToString("N0");
        transform.parent.GetChild(6).GetComponent<Text>().text = GoogleAPIHelper.instance.ActualUserData.Level.ToString();
    }
}
