/*
 * Each time the panel is enabled, it picks a random reward kind, rolls an amount, shows the name,
 * amount and icon in ItemHolder's children, credits the reward to the user data and saves.
 * Re-enabling the panel grants another reward.
 */
using UnityEngine;

using UnityEngine.UI;



public class PresentManager : MonoBehaviour
{
    private enum DisplayItem

    {

        Money,

        Parts,

        FullVolume,

        Multiplier,

        Experience

    }



    public Transform ItemHolder;



    void OnEnable()
    {

        // The children are found by name, so ItemHolder needs children named ItemImage, ItemName
        // and ItemCount.
        Image itemImage = ItemHolder.Find("ItemImage").GetComponent<Image>();
        Text itemName = ItemHolder.Find("ItemName").GetComponent<Text>();
        Text itemCount = ItemHolder.Find("ItemCount").GetComponent<Text>();



        // Draws one of the five DisplayItem values through Helper.GetRandomEnum.
        DisplayItem displayItem = Helper.GetRandomEnum<DisplayItem>();

        int count = 1;

        switch (displayItem)
        {

            case DisplayItem.Money:

                // Range(0, 5) gives 0 to 4, so values 0 and 1 (two chances in five) give 2000 to
                // 3000 coins; otherwise it gives 400 to 1000.
                count = ((UnityEngine.Random.Range(0, 5) <= 1) ? UnityEngine.Random.Range(2000, 3001) : UnityEngine.Random.Range(400, 1001));
                itemName.text = "ts-Dollars";
                // The label shows count passed through FloorToSpecifier with 100, while AddCoins
                // receives count itself.
                itemCount.text = "<size=10>x</size>" + Helper.FloorToSpecifier(count, 100).ToString("N0");
                itemImage.sprite = Resources.Load<Sprite>("Money");
                GoogleAPIHelper.Instance.ActualUserData.AddCoins(count);
                break;

            case DisplayItem.Parts:

                // The integer maximum is exclusive, so this gives 3 to 20 parts.
                count = Random.Range(3, 21);
                itemName.text = "ship parts";
                itemCount.text = "<size=10>x</size>" + count;
                itemImage.sprite = Resources.Load<Sprite>("PartImged");
                GoogleAPIHelper.Instance.ActualUserData.Parts += count;

                break;

            case DisplayItem.FullVolume:

                // This gives 1 to 3 volume powerups, stored as the "Volume Powerup" item.
                count = Random.Range(1, 4);
                itemName.text = "volume powerup"; 
                itemCount.text = "<size=10>x</size>" + count;
                itemImage.sprite = Resources.Load<Sprite>("Volume");
                GoogleAPIHelper.Instance.ActualUserData.AddItem("Volume Powerup", count);

                break;

            case DisplayItem.Multiplier:


                // This gives 1 or 2 multiplier powerups.
                count = Random.Range(1, 3);
                itemName.text = "multiplier powerup (+10)";
                itemCount.text = "<size=10>x</size>" + count;
                itemImage.sprite = Resources.Load<Sprite>("Multiplierx10");
                GoogleAPIHelper.Instance.ActualUserData.AddItem("Multiplier Powerup", count);

                break;

            case DisplayItem.Experience:

                // Scales with the player's level. Two chances in five give 500 to 999 × level × 6,
                // otherwise 200 to 799 × level × 3; for example, level 4 with a roll of 600 on the
                // larger branch gives 600 × 4 × 6 = 14400.
                count = ((UnityEngine.Random.Range(0, 5) <= 1) ? UnityEngine.Random.Range(500, 1000) * GoogleAPIHelper.Instance.ActualUserData.Level * 6 : UnityEngine.Random.Range(200, 800) * GoogleAPIHelper.Instance.ActualUserData.Level * 3);
                itemName.text = "experience";
                itemCount.text = "<size=10>x</size>" + Helper.FloorToSpecifier(count, 100).ToString("N0");
                itemImage.sprite = Resources.Load<Sprite>("Experience");
                GoogleAPIHelper.Instance.ActualUserData.AddExperience(count);

                break;
        }
        // A single save runs after whichever branch was taken.
        GoogleAPIHelper.Instance.Save();

    }

}
