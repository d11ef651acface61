/*
 * Collects every per-feature save section into one serializable object, and ToString renders it as
 * JSON through JsonUtility. Update and Apply both call the matching method on all eighteen
 * sections in a fixed order; in those calls adsData comes after iapData even though its field is
 * declared earlier. Every section is created by its field initializer, so none is null right after
 * construction.
 */
using UnityEngine;

/// <summary>
/// Класс сохранения игрока
/// </summary>
[System.Serializable]
public class SaveUserData
{
    public ProgressData progressData = new ProgressData();
    public QuestData questData = new QuestData();
    public BuildingData buildingData = new BuildingData();
    public BusinessData businessData = new BusinessData();
    public CharacterData characterData = new CharacterData();
    public AreaData areaData = new AreaData();
    public AdvertisementData adsData = new AdvertisementData();
    public RequestData requestData = new RequestData();
    public UserData userData = new UserData();
    public IAPData iapData = new IAPData();
    public AdjustData adjustData = new AdjustData();
    public MailData mailData = new MailData();
    public FUEData fueData = new FUEData();
    public ABTestData abData = new ABTestData();
    public ShopData shopData = new ShopData();
    public TrainingData trainingData = new TrainingData();
    public EventData eventData = new EventData();
    public DailyBonusData dailyBonusData = new DailyBonusData();

    public SaveUserData()
    {
    }

    /// <summary>
    /// Passing true also seeds the starting currency in progressData; the parameterless constructor
    /// skips that step and leaves every section in its default state.
    /// </summary>
    public SaveUserData(bool init)
    {
        if (init)
        {
            progressData.InitCurrency();
        }
    }

    /// <summary>
    /// Asks each section to update itself, one after another, in the same order that Apply uses.
    /// </summary>
    public void Update()
    {
        progressData.Update();
        questData.Update();
        buildingData.Update();
        businessData.Update();
        characterData.Update();
        areaData.Update();
        requestData.Update();
        userData.Update();
        iapData.Update();
        adsData.Update();
        adjustData.Update();
        mailData.Update();
        fueData.Update();
        abData.Update();
        shopData.Update();
        trainingData.Update();
        eventData.Update();
        dailyBonusData.Update();
    }

    public void Apply()
    {
        progressData.Apply();
        questData.Apply();
        buildingData.Apply();
        businessData.Apply();
        characterData.Apply();
        areaData.Apply();
        requestData.Apply();
        userData.Apply();
        iapData.Apply();
        adsData.Apply();
        adjustData.Apply();
        mailData.Apply();
        fueData.Apply();
        abData.Apply();
        shopData.Apply();
        trainingData.Apply();
        eventData.Apply();
        dailyBonusData.Apply();
    }

    /// <summary>
    /// Serializes every public section field, so the returned string holds the full player save.
    /// </summary>
    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
