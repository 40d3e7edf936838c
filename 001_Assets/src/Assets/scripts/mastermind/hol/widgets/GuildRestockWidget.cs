/*
 * Guild restock currency counter that shows 0 while no guild store is loaded.
 */
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class GuildRestockWidget : AbstractPlayerResourceWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.GuildStore != null ? RemoteDataModel.Instance.GuildStore.GuildRestockCurrency : 0;
        }

        /// <summary>
        /// Replaces the base PlayerChanged subscription, so this widget updates only on guild store
        /// changes.
        /// </summary>
        protected override void AddListeners()
        {
            RemoteDataModel.Instance.GuildStoreChanged += UpdateCount;
        }

        protected override void RemoveListeners()
        {
            RemoteDataModel.Instance.GuildStoreChanged -= UpdateCount;
        }
    }
}
