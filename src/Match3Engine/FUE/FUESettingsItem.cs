/*
 * Empty FUEItem subclass that its NodeGroup attribute places in the "FUE" group.
 */
using Assets.Scripts.Cutscene;

namespace Match3Engine.FUE
{
    [NodeGroup("FUE")]
    public class FUESettingsItem : FUEItem
    {
    }
}
