/*
 * On each CloudManager timer tick, spawns a cloud for every built business item that is ready and
 * has no active cloud. It then lets the base class prune destroyed clouds and update the rest.
 * Items not in the Built state get activeCloud cleared, which makes any cloud they still own
 * destroy itself on its next update.
 */
namespace Business
{
    public class UIBusinessCloudManager : CloudManager<UIBusinessCloud>
    {
        public override void UpdateClouds()
        {
            // Any missing piece returns early, which also skips base.UpdateClouds for this tick.
            if (!MonoSingleton<GameController>.HasInstance)
                return;

            if (MonoSingleton<GameController>.Instance.BuildManager == null)
                return;

            if (MonoSingleton<GameController>.Instance.BuildManager.items == null)
                return;

            for (int i = 0; i < MonoSingleton<GameController>.Instance.BuildManager.items.Count; i++)
            {
                BusinessItem item = MonoSingleton<GameController>.Instance.BuildManager.items[i];
                if (item.state == BusinessItem.State.Built)
                {
                    if (!item.activeCloud)
                    {
                        if (item.Ready())
                        {
                            UIBusinessCloud c = this.InstantiateClone(this.cloudTemplate);

                            c.gameObject.SetActive(true);
                            // Clouds of items with a store icon show that sprite;
                            // UIBusinessCloud.Action plays its flying-icon effect only when
                            // storeIcon is null.
                            if(item.storeIcon)
                            {
                                c.Icon.sprite = item.storeIcon;
                            }


                            // Init marks the item's activeCloud true, so later passes skip this
                            // item.
                            c.Init(item, item.businessBuilding.incomeBtnOffset);
                            this.clouds.Add(c);
                        }
                    }
                }
                else
                    item.activeCloud = false;
            }

            base.UpdateClouds();
        }
    }
}
