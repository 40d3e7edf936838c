/*
 * Mediator that only receives the injected ItemEnchantDetailsView and adds no behaviour.
 */
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class ItemEnchantDetailsMediator : Mediator
    {
        [Inject] public ItemEnchantDetailsView View { get; set; }
    }
}
