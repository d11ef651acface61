/*
 * Advances a building to ProgressSkin during a quest, either at once or by starting the parent
 * quest's timer, and finishes at once; a missing building is ignored.
 */
using System;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup ( "Building" )]
  public class BuildingBuildNode : BuildingBaseNode
  {
    public string ProgressSkin;

    protected bool _ignoreQuestTimer;

    public override void Start()
    {
      base.Start();
      Build();
      Finish();
    }

    public override void Finish()
    {
      base.Finish();
    }

    public override void Update()
    {
    }

    public override void ForceFinish()
    {
      base.ForceFinish();
      Build();
    }

    void Build()
    {
      var b = Building;
      if (b != null)
      {
        // A quest with Duration 0, or _ignoreQuestTimer set, progresses the building at once. Any
        // other duration stores the building on the quest, starts its timer and shows the progress
        // skin while the timer runs.
        if (_ignoreQuestTimer || ParentQuest.Duration == 0)
        {
          MonoSingleton<GameController>.Instance.Locations.ProgressBuilding(BuildingName, ProgressSkin);
        }
        else
        {
          ParentQuest.TimedBuilding = BuildingName;
          ParentQuest.StartTimer();
          b.ChangeProgressSkin(ProgressSkin);
        }
      }
    }
  }
}
