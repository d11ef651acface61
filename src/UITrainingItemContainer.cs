/*
 * Lists the TrainingController's training items keyed by their key, and on every container update
 * refreshes each row before the base update runs.
 */
using Training;

/// <summary>
/// The trainings of the journal's training tab.
/// </summary>
public class UITrainingItemContainer : UIContainer<UITrainingItemObject, TrainingItem, string>
{
    protected override string GetKey(TrainingItem origin)
    {
        return origin.key;
    }

    public override void Init()
    {
        base.Init();
        Init(TrainingController.Instance.trainingItems);
    }

    public override void UpdateContainer()
    {
        Foreach(x => x.UpdateObject());
        base.UpdateContainer();
    }
}
