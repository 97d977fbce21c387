/*
 * A daily prize wheel. On enable, the server time is fetched, and spinning is allowed when no spin
 * is recorded or a full day has passed; otherwise a countdown to the next spin starts. Spin
 * applies torque, and after a short delay LateUpdate waits for the wheel to almost stop. It then
 * reads the reward from the Reward collider, which this class reads but does not set, and applies
 * it. Finally it stamps the spin with the fetched server time, restarts a 24 hour countdown,
 * highlights the reward and saves.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class Roulette : MonoBehaviour

{

    /// <summary>
    /// Cached in OnEnable and used by LateUpdate to read the angular velocity.
    /// </summary>
    Rigidbody2D Rigidbody2D;

    [SerializeField] RouletteTransparency transparentManager;



    internal Collider2D Reward;

    public AudioClip winSound;



    [SerializeField] ParticleSystem[] fanfare;

    [SerializeField] Button spinButton;

    /// <summary>
    /// Set only after a delay so that LateUpdate does not treat the wheel's starting zero velocity
    /// as a finished spin.
    /// </summary>
    bool isSpinning;



    /// <summary>
    /// The raw server time text, kept so it can be stored as the last spin stamp.
    /// </summary>
    string timeRequestValue;



    void OnEnable() {



        Rigidbody2D = GetComponent<Rigidbody2D>();



        StartCoroutine(LoadLastSpin());



    }



    private IEnumerator LoadLastSpin()

    {



        // The button stays disabled, with its glow child hidden, until the time check allows a
        // spin.
        spinButton.interactable = false;

        GameObject spinButtonGlow = spinButton.transform.GetChild(0).gameObject;

        spinButtonGlow.SetActive(false);



        WWW timeRequest = new WWW("https://time.example/actualTime.php");

        yield return timeRequest;



        // Stored before the error check, so a failed request leaves the spin button disabled.
        timeRequestValue = timeRequest.text;



        if (!string.IsNullOrEmpty(timeRequest.error))

        {

            Messages.ShowMessage(LocalizationCore.Get(17));

            yield break;

        }

        string lastSpin = "";



        if(!string.IsNullOrEmpty(GoogleAPIHelper.Instance.ActualUserData._lastRouletteSpin))

        {

            lastSpin = GoogleAPIHelper.Instance.ActualUserData._lastRouletteSpin;

        }



        // A player who has never spun can spin at once.
        if(string.IsNullOrEmpty(lastSpin))

        {

           GoogleAPIHelper.Instance.ActualUserData._lastRouletteSpin = "";

            spinButton.interactable = true;

            spinButtonGlow.SetActive(true);

            yield break;

        }



        // Get difference



        string[] splitted = timeRequest.text.Split('~');

        // Both stamps read as day.month.year~hour.minute.second, so date[2] is the year and
        // date[0] the day.
        string[] date = splitted[0].Split('.');

        string[] time = splitted[1].Split('.');



        DateTime today = new DateTime(int.Parse(date[2]), int.Parse(date[1]), int.Parse(date[0]), int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]));



        splitted = lastSpin.Split('~');

        date = splitted[0].Split('.');

        time = splitted[1].Split('.');



        DateTime dateOfLastReward = new DateTime(int.Parse(date[2]), int.Parse(date[1]), int.Parse(date[0]), int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]));



        TimeSpan timeSinceLastReward = today - dateOfLastReward;



        // TimeSpan.Days counts whole days, so this needs at least 24 hours since the last spin.
        if (timeSinceLastReward.Days >= 1)

        {

            spinButton.interactable = true;

            spinButtonGlow.SetActive(true);

            RouletteCounter.Disable();

        }

        else

        {

            // The countdown shows the rest of the 24 hours; for example, 18 elapsed hours leave 6.
            RouletteCounter.Count(TimeSpan.FromHours(24) - timeSinceLastReward, this);

        }



    }



    public void Spin()

    {

        transparentManager.StopAllCoroutines();

        transparentManager.LightUpAll();



        // Three draws in ten use one of three fixed torques with drag 0.45; the rest use a random
        // torque of 100 to 180 and drag of 0.3 to 0.5.
        if (UnityEngine.Random.Range(0,10) < 3)

        {

            switch (UnityEngine.Random.Range(0,3))

            {

                case 0:

                    // Negative torque turns the body clockwise in Unity 2D physics.
                    GetComponent<Rigidbody2D>().AddTorque(-125);

                    break;

                case 1:

                    GetComponent<Rigidbody2D>().AddTorque(-141);

                    break;

                case 2:

                    GetComponent<Rigidbody2D>().AddTorque(-165);

                    break;

            }

            GetComponent<Rigidbody2D>().angularDrag = 0.45f;

            StartCoroutine(SpinDelayed());

        }

        else

        {

            GetComponent<Rigidbody2D>().AddTorque(-UnityEngine.Random.Range(100f,180f));

            GetComponent<Rigidbody2D>().angularDrag = UnityEngine.Random.Range(0.3f,0.5f);

            StartCoroutine(SpinDelayed());



        }

        

    }



    IEnumerator SpinDelayed()

    {

        yield return new WaitForSeconds(0.8f);

        isSpinning = true;



    }



    void LateUpdate() {

        if (!isSpinning)

            return;



        // Below 0.01 the wheel counts as stopped, and isSpinning is cleared so the reward is paid
        // once.
        if (Math.Abs(Rigidbody2D.angularVelocity) < 0.01f) {



            AudioManager.Instance.Play(winSound, 1, 1);

            isSpinning = false;



            RouletteReward reward = Reward.GetComponent<RouletteReward>();



            PlayerData playerData = GoogleAPIHelper.Instance.ActualUserData;



            switch (reward.Name) {

                case "Coins":

                    // Fanfare plays only for coin rewards above 10000.
                    if(reward.Amount > 10000)

                    {

                        foreach (ParticleSystem p in fanfare)

                            p.Play(true);

                    }



                    playerData.AddCoins(reward.Amount);

                    MoneyCounter.Instance.UpdateInfo();



                    transform.root.GetComponent<Animation>().Play("roulette_coinreward");



                    break;

                case "Parts":

                    playerData.Parts += reward.Amount;

                    PartsCounter.Instance.UpdateInfo();

                    break;

                case "Multiplier Powerup":

                    playerData.AddItem(reward.Name, reward.Amount);

                    break;

                case "LevelUp":



                    // Gives exactly enough experience to pass the next level threshold; for
                    // example, a threshold of 5000 with 4200 current gives 801.
                    int amount = (int)(playerData._nextLevelUpExperience - playerData.Experience + 1);



                    playerData.AddExperience(amount);

                    ExperienceCounter.Instance.UpdateInfo(amount);

                    break;

                case "Valia":

                    

                    // A repeated Valia reward turns into 50000 coins.
                    if (playerData.HasItem("Valia"))

                    {

                        Messages.ShowMessage(LocalizationCore.Get(18));

                        playerData.AddCoins(50000);

                        MoneyCounter.Instance.UpdateInfo();

                    }

                    else



                    {



                        foreach (ParticleSystem p in fanfare)

                            p.Play(true);



                        playerData.AddItem(reward.Name);

                    }

                        break;

            }



            // The spin is stamped with the server time fetched on enable or at the end of the
            // countdown, which starts a new 24 hour wait.
            GoogleAPIHelper.Instance.ActualUserData._lastRouletteSpin = timeRequestValue;

            // Starts a new full 24 hour wait after every spin.
            RouletteCounter.Count(TimeSpan.FromHours(24), this);

            transparentManager.Highlight(Reward);

            GoogleAPIHelper.Instance.Save();



        }



    }



    /// <summary>
    /// Called when the countdown ends: the server time is fetched again, so a spin is stamped with
    /// it.
    /// </summary>
    public void CanSpin()

    {

        StartCoroutine(LoadLastSpin());

    }

}
