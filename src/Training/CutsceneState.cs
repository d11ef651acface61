namespace Training
{
    /// <summary>
    /// The state of a training item's closing cutscene: not earned yet, earned by finishing the
    /// item's levels, or played.
    /// </summary>
    public enum CutsceneState
    {
        None,
        Available,
        Viewed
    }
}
