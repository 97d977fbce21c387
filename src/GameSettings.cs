/*
 * Scales down non-player particle limits and the Unity quality level from one saved percentage,
 * and keeps joystick and bloom choices in PlayerPrefs. Start reads the saved values, records each
 * particle system's original limit, and applies a saved percentage through AssignValues. The
 * options slider only updates the percentage; a coroutine applies it two seconds after the first
 * move, so a burst of moves costs one AssignValues call. The bloom choice is only stored when
 * toggled, and reaches the camera inside AssignValues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Random = UnityEngine.Random;

public class GameSettings : MonoBehaviour
{
    public bool isJoystickEnabled = true;
    [Range(0, 90)]
    public int GlobalParticleDecreasePercentage;
    /// <summary>
    /// Original maxParticles of each system, so every new percentage is applied to the first limit
    /// and not to an already reduced one.
    /// </summary>
    private Dictionary<ParticleSystem, int> _defaultValues;
    private bool isSliderMoving;
    private bool _bloomActive;
    public void Start()
    {
        // GetInt yields 0 for a missing key, so bloom reads as off until a value is saved.
        _bloomActive = PlayerPrefs.GetInt("bloomEnabled") == 1;
        if (PlayerPrefs.HasKey("joystick"))
        {
            isJoystickEnabled = PlayerPrefs.GetInt("joystick") == 1;
            if (GameManager.instance)
                GameManager.instance.SetJoystick(isJoystickEnabled);
        }
        else
        {
            // On first run the true default is stored, and GameManager is left with its own
            // control layout.
            PlayerPrefs.SetInt("joystick", 1);
        }
        _defaultValues = new Dictionary<ParticleSystem, int>(20);

        foreach (var ps in FindObjectsOfType<ParticleSystem>())
            if (!ps.transform.root.CompareTag("Player"))
                _defaultValues.Add(ps, ps.maxParticles);

        if (PlayerPrefs.HasKey("qualityTweak"))
        {
            GlobalParticleDecreasePercentage = PlayerPrefs.GetInt("qualityTweak");
            AssignValues();
        }
    }

    private void AssignValues()
    {
        PlayerPrefs.SetInt("qualityTweak", GlobalParticleDecreasePercentage);
        foreach (var ps in FindObjectsOfType<ParticleSystem>())
            if (!ps.transform.root.CompareTag("Player"))
            {
                // A system made after Start, such as an explosion, has its limit captured here.
                if (!_defaultValues.ContainsKey(ps)) _defaultValues.Add(ps, ps.maxParticles);
                // Example: a limit of 100 at 30 percent gives 1 + 70 = 71; the added 1 keeps the
                // limit above zero at any percentage.
                ps.maxParticles = 1 + Mathf.RoundToInt(_defaultValues[ps] * (1 - GlobalParticleDecreasePercentage / 100f));
            }

        // Maps 0 percent to level 6, 30 to ceil(4.2) = 5, 50 to 3 and 90 to ceil(0.6) = 1.
        QualitySettings.SetQualityLevel(Mathf.CeilToInt((1f - GlobalParticleDecreasePercentage / 100f) * 6));
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            // Below level 4 bloom is forced off whatever the stored choice; from 4 up the stored
            // choice applies if one exists.
            if (QualitySettings.GetQualityLevel() < 4)
                Camera.main.GetComponent<BloomOptimized>().enabled = false;
            else if (PlayerPrefs.HasKey("bloomEnabled"))
                Camera.main.GetComponent<BloomOptimized>().enabled = PlayerPrefs.GetInt("bloomEnabled") == 1;
            if (QualitySettings.GetQualityLevel() < 3)
                GameObject.Find("ImaginiBG").SetActive(false);
        }
    }


    public void OnSliderInOptions(float val)
    {
        if (val > 0.75f)
        {
            Menu.instance.OptionsTooltip.text = "<color=#92FF00FF>Simple</color>";
        }
        else if (val > 0.5f)
        {
            Menu.instance.OptionsTooltip.text = "<color=#FFD800FF>Best</color>";
        }
        else if (val > 0.25f)
        {
            Menu.instance.OptionsTooltip.text = "<color=#FF8E00FF>Fancy</color>";
        }
        else if (val > 0)
        {
            Menu.instance.OptionsTooltip.text = "<color=red>Intensive</color>";
        }

        if (!isSliderMoving)
        {
            StartCoroutine(Assigning());
            isSliderMoving = true;
        }
        // Set after the coroutine check and read only when the wait ends, so the last slider value
        // wins; 0.37 becomes 37.
        GlobalParticleDecreasePercentage = Mathf.RoundToInt(val * 100);
    }

    private IEnumerator Assigning()
    {
        yield return new WaitForSeconds(2f);
        isSliderMoving = false;
        AssignValues();
    }

    public void SetBloom(Text tx)
    {
        _bloomActive = !_bloomActive;
        tx.text = _bloomActive ? "Bloom: ON" : "Bloom: OFF";
        PlayerPrefs.SetInt("bloomEnabled", _bloomActive ? 1 : 0);
    }
    public void SetJoystick(Text tx)
    {
        isJoystickEnabled = !isJoystickEnabled;
        tx.text = isJoystickEnabled ? "Joystick" : LocalizationCore.Get(16);
        PlayerPrefs.SetInt("joystick", isJoystickEnabled ? 1 : 0);
    }
}
