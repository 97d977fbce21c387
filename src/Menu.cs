/*
 * Drives the main menu. Each panel toggle plays a named clip on one Animation and flips a
 * visibility flag. Update treats Escape or an Exit call as a back action that closes the topmost
 * open layer before quitting. Start caches the pitch button color, builds the mode list and
 * launches the roulette check, which enables the roulette only when the remote time is at least a
 * day past the stored last spin. SelectMode cycles the index that StartLevel later reads to set
 * the analyzer's mode, and mission entries are rebuilt from the objective manager each time they
 * are shown.
 */
using System.Collections;
using System.Collections.Generic;
using Welteria;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class Menu : Singleton<Menu>
{
    private Animation anim;

    public GameObject LoadingAnimation;
    public GameObject RouletteObject;

    public Text OptionsTooltip;
    public Text PitchSetter;
    public Button pitchObj;
    public Image pitchImage;

    public bool pressedExit;

    /// <summary>
    /// Color of the pitch image captured in Start, which ShowPitchSetter restores after a locked
    /// tint.
    /// </summary>
    private Color pitchClr;

    void Start()
    {
        pressedExit = false;
        anim = GetComponent<Animation>();
        pitchClr = pitchImage.color;
        StartCoroutine(RouletteShow());
        // Index 0 is the normal mode, and _actpos starts at 0, so that mode is selected until
        // SelectMode is used.
        Modes = new string[]
        {
            LocalizationCore.Get((int)LOCALIZATION.GAMEMODE_NORMAL),LocalizationCore.Get(20),"Relax"
        };
    }

    IEnumerator RouletteShow()
    {
        var timeRequest = new WWW("https://time-service.example/actualTime.php");
        yield return timeRequest;

        // If the request fails, the coroutine ends without showing the roulette.
        if (!string.IsNullOrEmpty(timeRequest.error))
        {
            yield break;
        }

        var lastSpin = "";
        if (!string.IsNullOrEmpty(GoogleAPIHelper.instance.ActualUserData._lastRouletteSpin))
        {
            lastSpin = GoogleAPIHelper.instance.ActualUserData._lastRouletteSpin;
        }

        // With no stored last spin, the roulette is offered at once and no time is parsed.
        if (string.IsNullOrEmpty(lastSpin))
        {
            RouletteObject.SetActive(true);
            yield break;
        }



        // Both timestamps are read as day.month.year~hour.minute.second, so index 2 of the date
        // part is the year and index 0 the day; a string without '~' or with fewer fields throws
        // here.
        var splitted = timeRequest.text.Split('~');
        var splittedForDate = splitted[0].Split('.');
        var splittedForHours = splitted[1].Split('.');

        var actualTime = new System.DateTime(int.Parse(splittedForDate[2]), int.Parse(splittedForDate[1]),
            int.Parse(splittedForDate[0]), int.Parse(splittedForHours[0]), int.Parse(splittedForHours[1]),
            int.Parse(splittedForHours[2]));

        splitted = lastSpin.Split('~');
        splittedForDate = splitted[0].Split('.');
        splittedForHours = splitted[1].Split('.');

        var lastSpinTime = new System.DateTime(int.Parse(splittedForDate[2]), int.Parse(splittedForDate[1]),
            int.Parse(splittedForDate[0]), int.Parse(splittedForHours[0]), int.Parse(splittedForHours[1]),
            int.Parse(splittedForHours[2]));

        var diff = actualTime - lastSpinTime;

        // Days counts whole days only, so a difference of 23 hours 59 minutes gives 0 and keeps
        // the roulette hidden.
        if (diff.Days >= 1)
        {
            RouletteObject.SetActive(true);
        }
    }

    public void StartLevel(string lev)
    {
        // Starting is refused with a message while no track is playing.
        if (!FFTAnalyzer.instance.AudioSource.isPlaying)
        {
            Messages.ShowMessage(LocalizationCore.Get(27));
            return;
        }
        LoadingAnimation.SetActive(true);

        // The mode chosen through SelectMode is handed to the analyzer before any scene loads.
        FFTAnalyzer.instance.Mode = Modes[_actpos];

        if (Modes[_actpos] == "Visualize")
        {
            SceneManager.LoadScene("Visualization");
            return;
        }

        SceneManager.LoadScene(lev);
    }

    public void ShowPitchSetter()
    {
        if (GoogleAPIHelper.instance.ActualUserData.HasItem("Pitch Changer"))
        {
            pitchObj.interactable = true;
            pitchImage.color = pitchClr;
        }
        else
        {
            pitchObj.interactable = false;
            // Locked look: the button cannot be pressed and its image gets a yellow tint at alpha
            // 66 of 255.
            pitchImage.color = new Color32(255, 237, 0, 66);
        }
    }

    public void OnChangePitchSlider(float num)
    {
        // The slider value goes through Helper.FloorToSpecifier with step 0.01, and the result
        // drives both the stored pitch and the playing source; the label keeps at most two
        // decimals, so 1.5 shows as "1.5".
        num = Helper.FloorToSpecifier(num, 0.01f);
        FFTAnalyzer.instance.sourcePitch = num;
        FFTAnalyzer.instance.AudioSource.pitch = num;
        PitchSetter.text = num.ToString("0.##");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || pressedExit)
        {
            // The flag is cleared first so that one Escape or Exit closes exactly one layer. The
            // checks run from shop to browser to options to play settings and then to quitting,
            // and the first open layer wins.
            pressedExit = false;
            if (Singleton<Shop>.instance && Singleton<Shop>.instance.gameObject.activeSelf)
            {
                Singleton<Shop>.instance.MenuUpdateTranslate();
                return;
            }

            if (RTestBrowser.instance.IsOpen)
            {
                RTestBrowser.instance.Close();
                return;
            }
            if (optionsVisible)
            {
                Options();
                return;
            }
            if (_playSettingsVisible)
            {
                PlaySettings();
                return;
            }
            Application.Quit();
        }

    }

    public void ShowLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }

    }
    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }

    }

   

    /// <summary>
    /// Only sets a flag; the next Update handles it like an Escape press.
    /// </summary>
    public void Exit()
    {
        pressedExit = true;
    }

    bool optionsVisible;

    public void Options()
    {
        // The clip is chosen from the state before the flag flips, so repeated calls alternate
        // between show and hide.
        anim.Play(optionsVisible ? "HideOptions" : "ShowOptions");
        optionsVisible = !optionsVisible;
    }

    private bool _playSettingsVisible = false;



    public void PlaySettings()
    {
        anim.Play(_playSettingsVisible ? "HidePlaySet" : "ShowPlaySet");
        _playSettingsVisible = !_playSettingsVisible;

        //Ak nie je viditelný nastavši Play, skry Missions.
        if (!_playSettingsVisible)
            MissionsHide();
    }

    public void SetLang(string type)
    {
        // Only "sk" selects Slovak; any other code falls back to English.
        LocalizationCore.TranslateType t = type == "sk" ? LocalizationCore.TranslateType.Slovak : LocalizationCore.TranslateType.English;

        LocalizationCore.getInstance().CurrentType = t;


        // Reloading the active scene makes its objects start again under the new language.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public Transform MissionsParent;
    public ObjectiveInspector MissionPrefab;
    internal bool MissionsShown = false;

    public GameObject MissionObject;

    public void MissionsShow()
    {
        //Zmaz predosle misie len ak sme aspon raz zobrazili misie.
        if (MissionsParent.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so the old entries still exist while
            // the new ones are added below.
            foreach (Transform child in MissionsParent)
            {
                Destroy(child.gameObject);
            }
        }

        //Instantiate
        byte i = 0;
        foreach (var mission in ObjectiveManager.instance.AllMissions)
        {
            ObjectiveInspector mPref = Instantiate(MissionPrefab, MissionsParent);
            mPref.MissionInfo.text = mission.Info.MissionSpecification;
            mPref.MissionName.text = mission.Info.MissionName;
            // Progress is shown as current/maximum, for example 3/5.
            mPref.MissionProgress.text = mission.GetProgress() + "/" + mission.GetMaxProgress();

            mPref.RealObjective = mission;

            // Completed missions hide the progress text and show either the claim button, if not
            // yet claimed, or the completed marker.
            if (mission.IsCompleted)
            {
                if (!mission.IsClaimed)
                {

                    mPref.ClaimButton.SetActive(true);
                    mPref.MissionProgress.gameObject.SetActive(false);
                }

                else
                {

                    mPref.CompletedAlready.SetActive(true);
                    mPref.MissionProgress.gameObject.SetActive(false);
                }
            }


            //Nastav zvacsovanie panelu (nepoznam dovod preco to nefunguje, ale takto to bude fungovat!)
            mPref.transform.localScale = MissionPrefab.transform.localScale;

            // Entries alternate between two background colors by position, with the first entry
            // using the first color.
            mPref.ToggleImage.color = i % 2 == 0 ? new Color32(203, 255, 105,255) : new Color32(255, 212, 167, 255);

            i++;
        }
        
        MissionsShown = true;
       
    }

    public void MissionsHide()
    {
        // Clears MissionsShown; the instantiated entries stay until the next MissionsShow removes
        // them.
        MissionObject.SetActive(false);
        MissionsShown = false;
    }

    public void Shop()
    {
        anim.Play(shopVisible ? "HideShop" : "ShowShop");
        shopVisible = !shopVisible;
    }

    private string[] Modes;
    int _actpos;

    public void SelectMode(Text btnText)
    {
        // Advances the mode index and shows the new mode's name on the pressed button.
        btnText.text = Modes[Add()];
    }

    public int Add()
    {
        // Steps forward and wraps, so with three modes the index goes 0, 1, 2 and then back to 0.
        _actpos++;

        if (_actpos > Modes.Length - 1)
        { _actpos = 0; }
        else if (_actpos < 0)
        { _actpos = Modes.Length - 1; }

        return _actpos;
    }

    private bool shopVisible;
}
