/*
 * Shows the saved ship-parts count, with group separators, in the Text on this object, once at
 * Start and again whenever UpdateInfo is called.
 */
using UnityEngine;

using UnityEngine.UI;



public class PartsCounter : Singleton<PartsCounter>, IUpdateUI

{

	void Start ()

    {

        UpdateInfo();

    }

    public void UpdateInfo()

    {

        GetComponent<Text>().text = GoogleAPIHelper.Instance.ActualUserData.Parts.ToString("N0");

    }

}
