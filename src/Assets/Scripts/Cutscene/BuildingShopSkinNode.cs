using System;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup ( "Building" )]
  public class BuildingShopSkinNode : BuildingBaseNode
  {
    public string CurrentSkin;

    public override void Start ()
    {
      base.Start ();
      SetCurrentSkin();
      Finish();
    }

    public override void ForceFinish ()
    {
      base.ForceFinish ();
      // A skipped node still applies the skin.
      SetCurrentSkin();
    }

    /// <summary>
    /// CurrentSkin is stored before the visual change, which uses no transition.
    /// </summary>
    void SetCurrentSkin()
    {
      var building = Building;
      building.CurrentSkin = CurrentSkin;
	  building.ChangeCustomizeSkin ( CurrentSkin, BuildingTransitionType.None );
	  					  
    }
  }
}
