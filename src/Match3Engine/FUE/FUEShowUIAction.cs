namespace Match3Engine.FUE
{
    /// <summary>
    /// A tutorial step pointing at the HUD rather than the field: the board takes no input and
    /// the HUD buttons stay off while it shows.
    /// </summary>
    public abstract class FUEShowUIAction : FUEAction
    {
        public override void SetSceneBeforAction()
        {
            base.SetSceneBeforAction();
            HUDController.DisableButtons();
        }
    }
}
