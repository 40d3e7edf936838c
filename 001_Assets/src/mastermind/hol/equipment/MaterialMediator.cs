/*
 * Connects the material details view to signals. A details signal with a non-null item shows that
 * item and remembers it. The view's sell button then dispatches a sell signal for one unit of that
 * item's static id. OnRegister adds the listeners; OnRemove removes them and forgets the item.
 */
using Assets.scripts.mastermind.hol.heroes;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.equipment
{
    public class MaterialMediator : Mediator
    {
        [Inject]
        public MaterialView View { get; set; }

        [Inject]
        public ViewMaterialDetailsSignal ViewMaterialDetailsSignal { get; set; }

        [Inject]
        public SellItemSignal SellItemSignal { get; set; }

        private PlayerItem _playerItem;

        public override void OnRegister()
        {
            ViewMaterialDetailsSignal.AddListener(OnViewMaterialDetailsSignal);

            EventDelegate.Add(View.SellButton.onClick, SellItem);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.SellButton.onClick, SellItem);

            ViewMaterialDetailsSignal.RemoveListener(OnViewMaterialDetailsSignal);

            _playerItem = null;
        }

        private void OnViewMaterialDetailsSignal(PlayerItem material)
        {
            // A null material leaves the view and the remembered item unchanged.
            if (material != null)
            {
                View.ShowMaterialDetails(material);

                _playerItem = material;
            }
        }

        private void SellItem()
        {
            SellItemSignal.Dispatch(new SellItemSignalArgs
            {
                StaticId = _playerItem.StaticId,
                Quantity = 1
            });
        }
    }
}
