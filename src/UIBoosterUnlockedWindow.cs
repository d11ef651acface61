using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Announces a newly unlocked booster, with its picture and name. The button closes it as
/// Accepted.
/// </summary>
public class UIBoosterUnlockedWindow : UIPopupWindow
{
    public RectTransform boosterContainer;
    public GameObjectArraySO boosters;
    public TMP_Text boosterName;

    private RectTransform m_Booster;

    public void SetData(BoosterType boosterType)
    {
        if (m_Booster)
        {
            Destroy(m_Booster.gameObject);
        }

        // The picture is the boosters prefab named after the booster type; without one, none shows.
        GameObject prefab = boosters != null ? boosters.array.FirstOrDefault(x => x.name == boosterType.ToString()) : null;
        if (prefab)
        {
            m_Booster = Instantiate(prefab).transform as RectTransform;
            m_Booster.SetParent(boosterContainer, false);
            m_Booster.localPosition = Vector3.zero;
        }

        boosterName.text = Language.Get($"Gift.{boosterType}", "Match3");
    }

    public void OnOkButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnOkButtonClick();
    }
}
