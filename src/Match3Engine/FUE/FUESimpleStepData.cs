/*
 * Concrete step data that adds nothing to FUEBaseStepData, for actions that need only the base
 * step fields.
 */
namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESimpleStepData : FUEBaseStepData
    {
    }
}
