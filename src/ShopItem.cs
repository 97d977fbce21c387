/*
 * Colours a shop entry to show whether it is the equipped ship, a reward ship or neither, with a
 * highlight colour while it is selected. ItemInfo holds the serialized data that Shop reads for
 * prices, levels and ship status.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public ItemInfo Info;
    public bool IsStackable;

    /// <summary>
    /// OnEnable is also called by Shop after the equipped ship changes, to refresh this entry's
    /// colour. Non-ship items are left unchanged here.
    /// </summary>
    public void OnEnable()
    {
        if (Info.IsShip)
        {
            if (PlayerPrefs.GetString("PlayerShip") == Info.Name)
            {
                GetComponent<Image>().color = new Color32(0, 133, 12, 199);
                // The matching entry registers itself as the shop's owned ship.
                Shop.instance.OwnedShip = this;
            }
            else if (Info.IsReward)
            {
                GetComponent<Image>().color = new Color32(255, 216, 0, 100);
            }
            else
            {
                GetComponent<Image>().color = new Color32(79, 79, 79, 100);
            }
        }
    }

    public void Select()
    {
        GetComponent<Image>().color = new Color32(0, 202, 255, 130);
    }

    public void Deselect()
    {
        if(Info.IsShip)
        {
            if(Info.IsReward)
            {
                // Compares the stored ship name with the GameObject's name, not with Info.Name as
                // OnEnable does.
                GetComponent<Image>().color = (PlayerPrefs.GetString("PlayerShip") == name) ? new Color32(0, 133, 12, 199) : new Color32(255, 216, 0, 100);
            }
            else
            {
                GetComponent<Image>().color = (PlayerPrefs.GetString("PlayerShip") == name) ? new Color32(0, 133, 12, 199) : new Color32(79, 79, 79, 100);
            }
        }
        else
        {
            GetComponent<Image>().color = new Color32(79, 79, 79, 100);
        }
    }
}


[Serializable]
public class ItemInfo
{
    public string Name;
    public string Info;
    public int Price;
    public int MinLevel;
    public bool IsReward;
    /// <summary>
    /// Items count as ships unless this is cleared.
    /// </summary>
    public bool IsShip = true;
}
