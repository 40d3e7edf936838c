/*
 * Sets up the home content context. After the base bindings, it pairs the home screen, the
 * daily-reward widget and the VIP home button views with their mediators, and routes the start
 * signal to HomeStartupCommand.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.vip.prefabs;
using mastermind.hol.common;
using strange.extensions.command.api;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.home
{
    public class HomeContext : ContentContext
    {
        public HomeContext(MonoBehaviour contextView)
            : base(contextView)
        {
        }

        protected override void mapBindings()
        {
            base.mapBindings();
            mediationBinder.Bind<HomeView>().To<HomeMediator>();
            mediationBinder.Bind<DailyRewardView>().To<DailyRewardMediator>();
            mediationBinder.Bind<VipHomeButtonView>().To<VipHomeButtonMediator>();
            commandBinder.Bind<StartSignal>().To<HomeStartupCommand>();
        }
    }
}
