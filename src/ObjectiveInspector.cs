/*
 * One UI entry for an objective. Claim swaps the progress text and claim button for the completed
 * marker, marks the objective claimed, and has ObjectiveManager credit the experience and coins.
 * It then spawns floating reward text, saves the user data and refreshes the experience display.
 */
using UnityEngine;

using UnityEngine.UI;



public class ObjectiveInspector : MonoBehaviour

{

    internal Objective RealObjective;



    public Text MissionName;

    public Text MissionInfo;

    public Text MissionProgress;

    public GameObject CompletedAlready;

    public GameObject ClaimButton;

    public Image ToggleImage;

    public Text FloatingText;



    public void Claim()

    {

        MissionProgress.gameObject.SetActive(false);

        CompletedAlready.SetActive(true);

        ClaimButton.SetActive(false);



        MissionProgress.gameObject.SetActive(false);

        // The claim flag has to be set before OnCompleted, because CheckCompletion only advances
        // the phase once every mission is both completed and claimed.
        RealObjective.IsClaimed = true;



        ObjectiveManager.Instance.OnCompleted(RealObjective);



        Text floatingText = Instantiate(FloatingText, CompletedAlready.transform.position,Quaternion.identity);

        // The copy is reparented three levels up, and the prefab's local scale is then reapplied
        // to it.
        floatingText.transform.SetParent(transform.parent.parent.parent);

        floatingText.transform.localScale = FloatingText.transform.localScale;

        // For 5000 coins and 1000 experience this reads "+$5,000" and "+1,000 exp" on two lines,
        // with group separators set by the current culture.
        floatingText.text = string.Format("+${0}\n+{1} exp", RealObjective.Info.RewardCoins.ToString("N0"), RealObjective.Info.MissionExperience.ToString("N0"));



        GoogleAPIHelper.Instance.Save();

        ExperienceCounter.Instance.Set();

    }

}
