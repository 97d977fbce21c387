/*
 * Runs the shop screen. Select tracks one selected ship and one selected ability item separately,
 * and updates the button label and info texts. ConstructShip pays for ships in parts, BuyShip pays
 * in coins, and both overloads of BuyItem pay in coins. Every purchase saves the user data through
 * GoogleAPIHelper and refreshes the money and parts counters. The equipped ship is stored in
 * PlayerPrefs under "PlayerShip", which ShopItem reads to colour its entries. The toggle methods
 * switch sub-panels against the shared Controls panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class Shop : Singleton<Shop>
{
    public AudioClip BuyClip;
    [SerializeField]
    private Text BuyShipButtonText;

    public Text NameTx;
    public Text InfoTx;
    public Text PriceTx;
    public Text PartsTx;
    

    /// <summary>
    /// Read from the parent object's Menu component in Start; MenuUpdateTranslate needs it.
    /// </summary>
    private Menu menu;

    public GameObject SpaceShips;
    public GameObject Controls;
    public GameObject Others;
    public GameObject Rewards;

    /// <summary>
    /// These flags mirror whether each sub-panel is open; only the Set methods change them.
    /// </summary>
    bool isSpaceShipsEnabled;
    bool isOthersEnabled;
    bool isRewardsEnabled;

    public ShopItem SelectedShipItem
    {
        get;
        set;
    }

    public ShopItem SelectedAbilityItem
    {
        get;
        set;
    }

    /// <summary>
    /// Set here and by ShopItem.OnEnable when an entry matches the stored ship name.
    /// </summary>
    public ShopItem OwnedShip
    {
        get;
        set;
    }

    void Start()
    {
        menu = transform.parent.GetComponent<Menu>();
    }
    
    public void UpdatePlayerInfo()
    {
        MoneyCounter.instance.UpdateInfo();
        PartsCounter.instance.UpdateInfo();
    }
    
    /// <summary>
    /// Ship items and ability items have their own selection slots, so selecting an ability leaves
    /// the selected ship and the info texts unchanged.
    /// </summary>
    public void Select(ShopItem item)
    {
        // The button label comes in three states: "-" for reward ships, text 8 for others, and
        // text 9 if the user already owns the ship (checked last, so it wins).
        if (item.Info.IsShip)
        {
            if(item.Info.IsReward)
            {
                BuyShipButtonText.text = "-";
            }
            else
            {
                BuyShipButtonText.text = LocalizationCore.Get(8);
            }

            if (SelectedShipItem)
            {
                SelectedShipItem.Deselect();
            }

            item.Select();
            SelectedShipItem = item;

            if (GoogleAPIHelper.instance.ActualUserData.HasItem(SelectedShipItem.Info.Name))
            {
                BuyShipButtonText.text = LocalizationCore.Get(9);
            }

            UpdateInfo();
            return;
        }

        if (SelectedAbilityItem)
        {
            SelectedAbilityItem.Deselect();
        }
        item.Select();
        SelectedAbilityItem = item;
    }

    private void UpdateInfo()
    {
        NameTx.text = SelectedShipItem.Info.Name;
        InfoTx.text = SelectedShipItem.Info.Info;

        if(SelectedShipItem.Info.IsReward)
        {
            PriceTx.text = "-";
            PartsTx.text = "-";
            return;
        }

        PriceTx.text = SelectedShipItem.Info.Price.ToString("N0");
        // The parts price is the coin price divided by 110 with integer division; a price of 5000
        // shows as "5,000" in the current culture's format and 45 parts.
        PartsTx.text = (SelectedShipItem.Info.Price/110).ToString();
    }

    /// <summary>
    /// Checks run in a fixed order: owned ships are equipped, reward ships are refused, then the
    /// level is checked, then parts are checked.
    /// </summary>
    public void ConstructShip()
    {
        
        if (SelectedShipItem)
        {
            if (GoogleAPIHelper.instance.ActualUserData.HasItem(SelectedShipItem.Info.Name))
            {
                // Storing the name before each OnEnable call lets the old entry recolor itself as
                // not equipped and the new entry mark itself as equipped.
                if (OwnedShip)
                {
                    OwnedShip.OnEnable();
                }
                PlayerPrefs.SetString("PlayerShip", SelectedShipItem.Info.Name);
                if (OwnedShip)
                {
                    OwnedShip.OnEnable();
                }
                SelectedShipItem.OnEnable();
                OwnedShip = SelectedShipItem;
                return;
            }

            if (SelectedShipItem.Info.IsReward)
            {
                Messages.ShowMessage(LocalizationCore.Get(10));
                return;
            }

            // Levels are compared with a strict greater-than, so a user at exactly MinLevel
            // passes.
            if (SelectedShipItem.Info.MinLevel > GoogleAPIHelper.instance.ActualUserData.Level)
            {
                Messages.ShowMessage(LocalizationCore.Get(11));
                return;
            }

            // Uses the same Price/110 parts cost as UpdateInfo; with price 5000, 45 parts are
            // needed and 45 are deducted.
            if (SelectedShipItem.Info.Price/110 <= GoogleAPIHelper.instance.ActualUserData.Parts)
            {
                AudioManager.instance.Play(BuyClip, 1f, 0.95f);
                BuyShipButtonText.text = LocalizationCore.Get(9);
                PlayerPrefs.SetString("PlayerShip", SelectedShipItem.Info.Name);

                GoogleAPIHelper.instance.ActualUserData.Parts -= SelectedShipItem.Info.Price / 110;
                GoogleAPIHelper.instance.ActualUserData.AddItem(SelectedShipItem.Info.Name);

                if (OwnedShip)
                {
                    OwnedShip.OnEnable();
                }
                SelectedShipItem.OnEnable();
                OwnedShip = SelectedShipItem;

                // Saving happens before the counters refresh, so the shown totals match the stored
                // data.
                GoogleAPIHelper.instance.Save();
                UpdatePlayerInfo();
            }
            else
            {
                Messages.ShowMessage(LocalizationCore.Get(12));
                return;
            }
        }
    }

    /// <summary>
    /// Follows the same steps as ConstructShip but charges the full Price in coins through AddCoins
    /// with a negative amount, and its refusal messages differ.
    /// </summary>
    public void BuyShip()
    {
        if (SelectedShipItem)
        {
            if (GoogleAPIHelper.instance.ActualUserData.HasItem(SelectedShipItem.Info.Name))
            {
                if (OwnedShip)
                {
                    OwnedShip.OnEnable();
                }
                PlayerPrefs.SetString("PlayerShip", SelectedShipItem.Info.Name);
                if (OwnedShip)
                {
                    OwnedShip.OnEnable();
                }
                SelectedShipItem.OnEnable();
                OwnedShip = SelectedShipItem;
                return;
            }

            if (SelectedShipItem.Info.IsReward)
            {
                Messages.ShowMessage(LocalizationCore.Get(13));
                return;
            }

            if (SelectedShipItem.Info.MinLevel > GoogleAPIHelper.instance.ActualUserData.Level)
            {
                Messages.ShowMessage(LocalizationCore.Get(11));
                return;
            }

            if (SelectedShipItem.Info.Price <= GoogleAPIHelper.instance.ActualUserData.Coins)
            {
                AudioManager.instance.Play(BuyClip, 1f, 0.95f);
                BuyShipButtonText.text = LocalizationCore.Get(9);
                PlayerPrefs.SetString("PlayerShip", SelectedShipItem.Info.Name);

                GoogleAPIHelper.instance.ActualUserData.AddCoins(-SelectedShipItem.Info.Price);
                GoogleAPIHelper.instance.ActualUserData.AddItem(SelectedShipItem.Info.Name);

                if (OwnedShip)
                {
                    OwnedShip.OnEnable();
                }
                SelectedShipItem.OnEnable();
                OwnedShip = SelectedShipItem;

                GoogleAPIHelper.instance.Save();
                UpdatePlayerInfo();
            }
            else
            {
                Messages.ShowMessage(LocalizationCore.Get(14));
                return;
            }
        }
    }

    public void BuyItem()
    {
        if(SelectedAbilityItem)
        {
            if (SelectedAbilityItem.Info.MinLevel > GoogleAPIHelper.instance.ActualUserData.Level)
            {
                Messages.ShowMessage(LocalizationCore.Get(11));
                return;
            }

            // Only non-stackable items are refused when already owned; stackable items can be
            // bought again and are added again.
            if(!SelectedAbilityItem.IsStackable && GoogleAPIHelper.instance.ActualUserData.HasItem(SelectedAbilityItem.Info.Name))
            {
                Messages.ShowMessage(LocalizationCore.Get(15));
                return;
            }

            if(SelectedAbilityItem.Info.Price <= GoogleAPIHelper.instance.ActualUserData.Coins)
            {
                AudioManager.instance.Play(BuyClip, 1f, 0.95f);

                GoogleAPIHelper.instance.ActualUserData.AddCoins(-SelectedAbilityItem.Info.Price);
                GoogleAPIHelper.instance.ActualUserData.AddItem(SelectedAbilityItem.Info.Name);

                GoogleAPIHelper.instance.Save();
                UpdatePlayerInfo();
            }
            else
            {
                Messages.ShowMessage(LocalizationCore.Get(14));
                return;
            }
        }
    }

    /// <summary>
    /// Adds one to the number shown in the label; int.Parse throws if the label text is not an
    /// integer.
    /// </summary>
    public void AddCount(Text text)
    {
        text.text = (int.Parse(text.text)+1).ToString();
    }

    /// <summary>
    /// Works like BuyItem, and also advances objective 4 for "Respawn Token" and increments the
    /// given count label after a successful purchase.
    /// </summary>
    public void BuyItem(Text text)
    {
        if (SelectedAbilityItem)
        {
            if (SelectedAbilityItem.Info.MinLevel > GoogleAPIHelper.instance.ActualUserData.Level)
            {
                Messages.ShowMessage(LocalizationCore.Get(11));
                return;
            }

            if (!SelectedAbilityItem.IsStackable && GoogleAPIHelper.instance.ActualUserData.HasItem(SelectedAbilityItem.Info.Name))
            {
                Messages.ShowMessage(LocalizationCore.Get(15));
                return;
            }

            if (SelectedAbilityItem.Info.Price <= GoogleAPIHelper.instance.ActualUserData.Coins)
            {
                AudioManager.instance.Play(BuyClip, 1f, 0.95f);

                GoogleAPIHelper.instance.ActualUserData.AddCoins(-SelectedAbilityItem.Info.Price);
                GoogleAPIHelper.instance.ActualUserData.AddItem(SelectedAbilityItem.Info.Name);

                if (SelectedAbilityItem.Info.Name == "Respawn Token")
                {
                    Objective token = ObjectiveManager.instance.GetObjective(4);
                    // The objective may be absent, in which case no progress is made.
                    if(token!=null)
                        ObjectiveManager.instance.Progress(token, 1);
                }

                GoogleAPIHelper.instance.Save();
                
                UpdatePlayerInfo();
                AddCount(text);
            }
            else
            {
                Messages.ShowMessage(LocalizationCore.Get(14));
                return;
            }
        }
    }


    public void SpaceShipsSet()
    {
        // The assignment flips the flag and passes the new value in one step, so Controls is
        // always shown when the panel is hidden and hidden when it is shown.
        SpaceShips.SetActive(isSpaceShipsEnabled = !isSpaceShipsEnabled);
        Controls.SetActive(!isSpaceShipsEnabled);
    }

    public void OthersSet()
    {
        Others.SetActive(isOthersEnabled = !isOthersEnabled);
        Controls.SetActive(!isOthersEnabled);
    }

    public void RewardsSet()
    {
        Rewards.SetActive(isRewardsEnabled = !isRewardsEnabled);
        Controls.SetActive(!isRewardsEnabled);
    }

    /// <summary>
    /// Closes the first open sub-panel, checked in the order ships, others, rewards. If none is
    /// open, it calls the menu's Shop method.
    /// </summary>
    public void MenuUpdateTranslate()
    {
        if (isSpaceShipsEnabled)
        {
            SpaceShipsSet();
            return;
        }

        if(isOthersEnabled)
        {
            OthersSet();
            return;
        }

        if(isRewardsEnabled)
        {
            RewardsSet();
            return;
        }

        menu.Shop();
    }
}
