/*
 * Empty AdditionalItem subclass that adds no members and differs only by its type.
 */
namespace Match3Engine.FUE
{
    public class AdditionalSwapItem : AdditionalItem
    {
    }
}
