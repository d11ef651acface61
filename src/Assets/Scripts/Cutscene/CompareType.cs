/*
 * Names three ways of comparing values: equal, more or less.
 */
namespace Assets.Scripts.Cutscene
{
    public enum CompareType
    {
        Equal,
        More,
        Less
    }
}
