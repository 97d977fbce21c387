/*
 * Redeems a reward code typed into an input field. Empty input just closes the panel. Otherwise
 * the code list is downloaded, the first line whose text before the first '-' matches the code is
 * found, and the code is rejected if absent or already stored as an item. Otherwise the rewards in
 * the remaining '-' fields are granted and summarized in a message. The code is then recorded as
 * an item, and the data is saved before the panel closes.
 */
using System.Collections;

using System.Collections.Generic;

using System.Linq;

using UnityEngine;

using UnityEngine.UI;





public class RewardCode : MonoBehaviour

{

    public void ClaimReward(InputField codeText)

    {

        string code = codeText.text;

        if(string.IsNullOrEmpty(code))

        {

            gameObject.SetActive(false);

            return;

        }



        StartCoroutine(ClaimRewardCo(code));



    }



    IEnumerator ClaimRewardCo(string code)

    {

        WWW load = new WWW("https://codes.example/tls/master/ts");

        yield return load;



        // Any download error stops here before anything is granted.
        if (!load.isDone || !string.IsNullOrEmpty(load.error))

        {

            Messages.ShowMessage("Error has occured. Check you internet connection, please.");

            yield break;

        }



        string rewardCodeRow = SearchCode(load.text, code);

        // SearchCode returns "" when no line matches.
        if (rewardCodeRow == "")

        {

            Messages.ShowMessage("This code does not exist!");

            yield break;

        }

            



        string[] splitted = rewardCodeRow.Split('-');

        // Codes are recorded as items once redeemed, so HasItem rejects a second redemption.
        if(code != splitted[0].Trim() || GoogleAPIHelper.Instance.ActualUserData.HasItem(code))

        {

            Messages.ShowMessage("Your reward code does not exist or is no longer valid.");

            yield break;

        }



        string str = "<b>" + LocalizationCore.Get(32) + "</b><color=yellow>";



        // Each later field has the form type:value or items:a:b. A line such as
        // "CODE-coins:500-items:X:Y" grants 500 coins and the items X and Y.
        for (int i = 1; i < splitted.Length; i++)

        {

            string[] splittedType = splitted[i].Split(':');

            int amount = 0;

            // The type name is compared without trimming, so it must follow the '-' directly;
            // unknown types are skipped.
            switch(splittedType[0])

            {

                case "items":



                    for (int j = 1; j < splittedType.Length; j++)

                    {

                        GoogleAPIHelper.Instance.ActualUserData.AddItem(splittedType[j].Trim());

                        str += splittedType[j].Trim() + "; ";



                    }



                    break;

                case "coins":

                    // int.Parse throws on a non-numeric amount, which ends the coroutine before
                    // the code is recorded or saved.
                    amount = int.Parse(splittedType[1].Trim());



                    GoogleAPIHelper.Instance.ActualUserData.AddCoins(amount);



                    str += "$" + amount.ToString("N0") + "; ";

                    break;

                case "experience":

                    amount = int.Parse(splittedType[1].Trim());

                    

                    GoogleAPIHelper.Instance.ActualUserData.AddExperience(amount);

                    str += amount.ToString("N0") + " " + LocalizationCore.Get(33) + "; ";

                    break;

            }

        }



        // Removes the trailing "; " that the last reward entry left, if any.
        if (str.EndsWith("; "))
            str = str.Remove(str.Length - 2);

        str += "</color>. " + LocalizationCore.Get(34);



        Messages.ShowMessage(str);



        // Recording the code after granting makes later attempts fail the HasItem check.
        GoogleAPIHelper.Instance.ActualUserData.AddItem(code);

        ExperienceCounter.Instance.Set();

        GoogleAPIHelper.Instance.Save();

        gameObject.SetActive(false);

    }



    string SearchCode(string text, string code)

    {

        // Lines are matched on their trimmed text before the first '-'; only the first match is
        // returned, or "" if none.
        IEnumerable<string> codes =  text.Split('\n').Where(line => line.Split('-')[0].Trim() == code);



        foreach (string c in codes)

            return c;



        return "";

    }



}
