/*
 * Previews a shop skin on a building and opens the shop customize window; the node finishes when
 * that window closes. The skin in place before the preview is saved in m_LastSkin. A Denied result
 * or ForceFinish puts that skin back, while any other result keeps the new skin.
 */
using System;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup ( "Building" )]
  public class BuildingCustomizeShopNode : BuildingBaseNode
  {
    public string skinName;
	/// <summary>
	/// Set only in Customize when the building exists; Cancel restores from it, so it holds the
	/// earlier skin only after Customize has run.
	/// </summary>
	protected string m_LastSkin;

    public override void Start ()
    {
      base.Start ();
      Customize();
    }

	public override void ForceFinish ()
	{
		base.ForceFinish ();
		Cancel();
	}


	void OnCustomizationWindowClosed(PopupCallbackType type)
	{   
		if (type == PopupCallbackType.Denied)
		{
			Cancel();
		}
		else
		{
			Success();
		}
		Finish();
	}

	void Cancel ()
	{
		var buildingInfo = Building;
		if ( buildingInfo != null )
		{
            buildingInfo.CurrentSkin = m_LastSkin;
            buildingInfo.ChangeCustomizeSkin(m_LastSkin,
                BuildingTransitionType.None);
		}
	}

	void Success()
	{

	}
    
    void Customize()
    {
		var buildingInfo = Building;
		if ( buildingInfo != null )
		{
            m_LastSkin = buildingInfo.CurrentSkin;
            buildingInfo.MakeCustomizeable();
            buildingInfo.CurrentSkin = skinName;
            buildingInfo.ChangeCustomizeSkin(skinName,
			BuildingTransitionType.None);
			                                         

			MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI")
		        .OpenCustomizeShopBuildingWindow(buildingInfo, OnCustomizationWindowClosed, true);
		}
    }
  }
}
