namespace Backoffice.SessionData
{
    /// <summary>
    /// Fruit slots of the progress finish event; the value is the fruit's number, the id of its slot in
    /// ProgressFinishEventParams.fruitProbabiltyData.
    /// </summary>
    public enum ProgressFinishType
    {
        fruit1_probabilty = 1,
        fruit2_probabilty = 2,
        fruit3_probabilty = 3,
        fruit4_probabilty = 4,
        fruit5_probabilty = 5,
        fruit6_probabilty = 6,
        fruit10_probabilty = 10
    }
}
