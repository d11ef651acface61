/*
 * Forces construction of the named business in ZoneId through BuildManager.ForceBuild. Build
 * itself calls Finish, so both Start and ForceFinish end by finishing the node.
 */
using Business;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Building")]
    public class BusinessBuildNode : ActionNode
    {
        public string BusinessName;
        public int ZoneId;

        public override void Start()
        {
            base.Start();
            Build();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            Build();
        }

        private void Build()
        {
            MonoSingleton<GameController>.Instance.BuildManager.ForceBuild(BusinessName, ZoneId);
            Finish();
        }
    }
}
