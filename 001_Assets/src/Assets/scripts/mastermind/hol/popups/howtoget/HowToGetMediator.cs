/*
 * Mediator that receives the how-to-get popup view by injection.
 */
namespace Assets.scripts.mastermind.hol.popups.howtoget
{
    using strange.extensions.mediation.impl;

    public class HowToGetMediator : Mediator
    {
        [Inject]
        public HowToGetView View { get; set; }
    }
}
