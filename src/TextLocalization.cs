/*
 * Replaces the sibling Text with the inspector translation for the current language unless that
 * language is English. In both cases the component removes itself afterwards. First throws if no
 * pair matches the current type.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TextLocalization : MonoBehaviour
{
    [SerializeField]
    private InspectorLocalePair[] _translationPairs;

    void Start()
    {
        if (LocalizationCore.getInstance().CurrentType == LocalizationCore.TranslateType.English)
        {
            Destroy(this);
            return;
        }
        GetComponent<Text>().text = _translationPairs.First(x => x.TranslateType == LocalizationCore.getInstance().CurrentType).Data;
        Destroy(this);
    }
}

[Serializable]
public class InspectorLocalePair
{
    public LocalizationCore.TranslateType TranslateType;

    [Multiline]
    public string Data;
}
