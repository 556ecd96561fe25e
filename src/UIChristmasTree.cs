/*
 * Daily gift panel. When the stored unlock time has passed and fewer than ten days have been
 * claimed, it picks a reward, shows it and grants it at once. On two month-day pairs it first
 * tries to give an unowned skin or weapon skin. Otherwise, or when none is free, it picks money or
 * radios at random. Each grant pushes the unlock time 24 hours ahead, raises the day count and
 * saves to PlayFab. Both buttons only hide the panel.
 */
using Battle_Royale;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChristmasTree : BaseUI
{
    [SerializeField] private GameObject panel;

    [SerializeField] private GameObject skinItem;
    [SerializeField] private GameObject weaponSkinItem;
    [SerializeField] private GameObject radioItem;
    [SerializeField] private GameObject moneyItem;

    [SerializeField] private Text moneyText;
    [SerializeField] private Text radioText;

    [SerializeField] private Image weaponSkinSetWeaponIcon;
    [SerializeField] private Image weaponSkinSetSkinIcon;
    [SerializeField] private Image skinIcon;

    [SerializeField] private ButtonAdvanced getButton;
    [SerializeField] private ButtonAdvanced closeButton;

    [Header("Localication")]
    [SerializeField] private Text rewardLabel;
    [SerializeField] private Text getButtonLabel;

    private enum RewardType { Money, Radio, Skin, WeaponSkin}
    private RewardType rewardType;
    private SkinData rewardSkin;
    private WeaponSkinData rewardWeaponSkin;

    /// <summary>
    /// The fixed amounts granted by a money or radio reward, also shown as text on the panel.
    /// </summary>
    private int moneyGift = 1000;
    private int radioGift = 3;

    protected override void OnSpawn()
    {
        base.OnSpawn();

        panel.SetActive(false);
        SetEnabled(false);

        // Removing each handler before adding it keeps repeated spawns from subscribing twice.
        getButton.OnClick -= OnBackButton;
        getButton.OnClick += OnBackButton;

        closeButton.OnClick -= OnBackButton;
        closeButton.OnClick += OnBackButton;

        // Labels are refreshed only when the language changes. Nothing here sets them on spawn.
        Boot.Localization.OnLanguageChanged -= InitLocalization;
        Boot.Localization.OnLanguageChanged += InitLocalization;
    }

    public void ShowChristmasTreeDaily()
    {
        // UTC seconds from the epoch. GetReward stores its time the same way, as an
        // invariant-culture string, so the two compare on one scale.
        System.TimeSpan time = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc));
        double currentTime = time.TotalSeconds;
        // The stored time is parsed with the invariant culture, to match how GetReward writes it.
        // Whatever the decimal separator of the local culture, it reads the same number.
        double serverTime = System.Convert.ToDouble(Boot.Data.Profile.dailyChristmas.time, System.Globalization.CultureInfo.InvariantCulture);
        
        // The claim opens once the present second reaches the stored one. No gift is given once
        // the day counter reaches 10.
        if(currentTime >= serverTime && Boot.Data.Profile.dailyChristmas.day < 10)
        {
            CheckDate();
        }
    }

    private void GetReward()
    {
        switch (rewardType)
        {
            case RewardType.Money:
                Boot.Data.AddMoney(moneyGift);
                break;
            case RewardType.Radio:
                Boot.Data.AddRadios(radioGift);
                break;
            case RewardType.Skin:
                Boot.Data.Profile.AddSkin(rewardSkin.identifier.id);
                break;
            case RewardType.WeaponSkin:
                Boot.Data.Profile.AddWeaponSkin(rewardWeaponSkin.weaponID, rewardWeaponSkin.SkinID);
                break;
            default:
                Debug.LogError("Unknown reward type!");
                break;
        }

        // The next claim opens 24 hours after this one, on the same UTC scale. Example: a claim
        // at second 1000 opens the next at 87400.
        System.TimeSpan time = System.DateTime.UtcNow + System.TimeSpan.FromDays(1) - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
       
        // Stored as text in seconds, for example 87400 for a claim at second 1000.
        Boot.Data.Profile.dailyChristmas.time = time.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
        // Counts the claims that the day limit in ShowChristmasTreeDaily is checked against.
        Boot.Data.Profile.dailyChristmas.day = Boot.Data.Profile.dailyChristmas.day + 1;
        Boot.Data.SavePlayFab();
    }

    /// <summary>
    /// Hides the panel only. The reward has already been granted by CheckDate.
    /// </summary>
    private void OnBackButton(ButtonAdvanced button)
    {
        panel.SetActive(false);
        SetEnabled(false);
    }

    #region testCodeSecret

    /// <summary>
    /// Compares only the month and day of the local date with the two reference dates, so the years
    /// in them play no part. A matching day tries a special reward first.
    /// </summary>
    private void CheckDate()
    {
        var NewYear = new System.DateTime(2018, 12, 31);
        var Chistmas = new System.DateTime(2019, 1, 1);

        var today = System.DateTime.Now;

        if (today.Month == NewYear.Month && today.Day == NewYear.Day)
        {
            SkinData skin = Boot.Data.Profile.GetVacantSkin(new List<SkinData.SkinGroupType>()
            {
                SkinData.SkinGroupType.Simple,
                SkinData.SkinGroupType.Special
            });

            // An empty skin name means GetVacantSkin found no unowned skin, so the gift falls back
            // to money or radios.
            if(string.IsNullOrEmpty(skin.name))
            {
                ShowReward();
            }
            else
            {
                ShowSkinReward(skin);
            }
        }
        else if(today.Month == Chistmas.Month && today.Day == Chistmas.Day)
        {
            WeaponSkinData weaponSkin = Boot.Data.Profile.GetVacantWeaponSkin();
            // A weapon skin with both IDs zero means no unowned weapon skin was found.
            if (weaponSkin.SkinID == 0 && weaponSkin.weaponID == 0)
            {
                ShowReward();
            }
            else
            {
                ShowWeaponSkinReward(weaponSkin);
            }
        }
        else
        {
            ShowReward();
        }

        // Runs after the branch that set rewardType, so the grant matches what the panel shows.
        GetReward();
    }

    private void ShowSkinReward(SkinData skin)
    {
        rewardType = RewardType.Skin;
        rewardSkin = skin;

        SetEnabled(true);

        panel.SetActive(true);

        skinItem.SetActive(true);
        weaponSkinItem.SetActive(false);
        radioItem.SetActive(false);
        moneyItem.SetActive(false);

        skinIcon.sprite = skin.icon;
    }

    private void ShowWeaponSkinReward(WeaponSkinData weaponSkin)
    {
        rewardType = RewardType.WeaponSkin;
        rewardWeaponSkin = weaponSkin;

        SetEnabled(true);

        panel.SetActive(true);

        skinItem.SetActive(false);
        weaponSkinItem.SetActive(true);
        radioItem.SetActive(false);
        moneyItem.SetActive(false);

        weaponSkinSetWeaponIcon.sprite = Boot.Data.Weapons.GetWeaponById(weaponSkin.weaponID).View.icon;
        weaponSkinSetSkinIcon.sprite = weaponSkin.Icon;
    }

    private void ShowReward()
    {
        SetEnabled(true);
        panel.SetActive(true);

        List<RewardType> rewardTypesList = new List<RewardType>()
        {
            RewardType.Money,
            RewardType.Radio,
        };

        // Random.Range with integer bounds excludes the upper one, so this yields index 0 or 1.
        // Money and radios are equally likely.
        rewardType = rewardTypesList[Random.Range(0, rewardTypesList.Count)];

        skinItem.SetActive(false);
        weaponSkinItem.SetActive(false);
        radioItem.SetActive(rewardType == RewardType.Radio);
        moneyItem.SetActive(rewardType == RewardType.Money);

        // Both amounts are written every time. Only the matching item is active.
        moneyText.text = moneyGift.ToString();
        radioText.text = radioGift.ToString();
    }
    #endregion testCodeSecret

    /// <summary>
    /// Fills the get button and title labels from the localization table of the current language.
    /// </summary>
    private void InitLocalization()
    {
        getButtonLabel.text = Boot.Localization.Get("shop_sale_get");
        rewardLabel.text = Boot.Localization.Get("tops_rewards_title");
    }
}
