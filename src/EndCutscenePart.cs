/// <summary>
/// Plays the part's cutscene when the event ends and keeps its viewed flag in the record's
/// viewedFinishCutscene field, so a viewed cutscene is not replayed after loading.
/// </summary>
public class EndCutscenePart : CutscenePart
{
	public override void EndEvent()
	{
		base.EndEvent();

		PlayCutScene();
	}

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);

        sEvent.viewedFinishCutscene = Viewed;
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);

        Viewed = sEvent.viewedFinishCutscene;
    }
}
