/*
 * Names five comparisons, adding greater-or-equal and less-or-equal to equal, greater and less.
 */
namespace Assets.Scripts.Cutscene
{
    public enum ComparerType
    {
        Equal,
        Greater,
        Less,
        GreaterEqual,
        LessEqual
    }
}
