/*
 * String constants for node groups, which FUE step classes pass to their NodeGroup attributes.
 */
namespace Match3Engine.FUE
{
    public class FUEAttribute
    {
        public const string CONDITION = "Condition";
        public const string ACTION = "Action";
        public const string ANALYTICS = "Analytics";
    }
}
