/*
 * Sets up the store's dependency-injection context. It registers the store signals, pairs each
 * store view with its mediator, and routes signals to the commands that handle them. The start
 * signal runs StoreStartupCommand, the guild-store request runs GetGuildStoreCommand, and the
 * rank-upgrade signal runs GuildUpgradeItemRankCommand. base.mapBindings runs first, so the shared
 * ContentContext bindings exist before these are added.
 */
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.store.commands;
using Assets.scripts.mastermind.hol.store.popups;
using Assets.scripts.mastermind.hol.store.prefabs;
using Assets.scripts.mastermind.hol.vip.prefabs;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.item;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store
{
    public class GuildUpgradeItemRankSignal : Signal<IStaticItem>
    {
    }

    public class StoreJumpToItemSignal : Signal<IStaticItem>
    {
    }

    public class GetGuildStoreSignal : Signal
    {
    }

    public class StoreContext : ContentContext
    {
        public StoreContext(MonoBehaviour contextView)
            : base(contextView)
        {
        }

        protected override void mapBindings()
        {
            base.mapBindings();
            injectionBinder.Bind<GetGuildStoreSignal>().ToSingleton();
            // ToSingleton gives every injection point the same signal instance, so a dispatch
            // reaches its listeners. CrossContext also exposes the signal to other contexts, so
            // code outside the store can trigger an upgrade or a jump to an item.
            injectionBinder.Bind<GuildUpgradeItemRankSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<StoreJumpToItemSignal>().ToSingleton().CrossContext();

            mediationBinder.Bind<StoreView>().To<StoreMediator>();
            mediationBinder.Bind<GemsStoreCellView>().To<GemsStoreCellMediator>();
            mediationBinder.Bind<GuildStoreCellView>().To<GuildStoreCellMediator>();
            mediationBinder.Bind<GuildRestockStoreCellView>().To<GuildRestockStoreCellMediator>();
            mediationBinder.Bind<GuildUpgradeItemPopupView>().To<GuildUpgradeItemPopupMediator>();

            commandBinder.Bind<StartSignal>().To<StoreStartupCommand>();
            commandBinder.Bind<GetGuildStoreSignal>().To<GetGuildStoreCommand>();
            commandBinder.Bind<GuildUpgradeItemRankSignal>().To<GuildUpgradeItemRankCommand>();
        }
    }
}
