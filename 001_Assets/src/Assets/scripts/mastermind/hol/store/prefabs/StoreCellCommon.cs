/*
 * Holds the widget references every store cell shares, together with the mediator base that wires
 * them to data and input. StoreCellMediatorBase reaches the view through the abstract GetView. It
 * subscribes to guild store changes to refresh the level label and hooks the more-info and buy
 * buttons. OnRemove undoes each of these with the same delegates. Both button handlers hide the
 * new marker; more-info then opens the item popup, while buy is left for subclasses to extend.
 */
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.main;
using mastermind.hol.store;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    /// <summary>
    /// Plain reference holder, assigned in the inspector and written by StoreCellViewBase and its
    /// subclasses.
    /// </summary>
    public class StoreCellCommon : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        public UIButton BuyItemButton;

        [UnityEngine.SerializeField]
        public UILabel CostLabel;

        [UnityEngine.SerializeField]
        public UILabel NewLabel;

        [UnityEngine.SerializeField]
        public UILabel DescriptionLabel;

        [UnityEngine.SerializeField]
        public UnityEngine.GameObject LimitedBanner;

        [UnityEngine.SerializeField]
        public UILabel LimitedLabel;

        [UnityEngine.SerializeField]
        public UIButton MoreInfoButton;

        [UnityEngine.SerializeField]
        public UILabel NameLabel;

        [UnityEngine.SerializeField]
        public UISprite IconSprite;

        [UnityEngine.SerializeField]
        public UILabel ItemLevelLabel;
    }

    public abstract class StoreCellMediatorBase : strange.extensions.mediation.impl.Mediator
    {
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel { get; set; }
        [Inject] public LoadGuildSignal LoadGuildSignal { get; set; }

        /// <summary>
        /// GetView must return a view whose StoreCellCommon is assigned by now, because the button
        /// hooks dereference it.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            RemoteDataModel.GuildStoreChanged += OnGuildStoreChanged;

            EventDelegate.Add(GetView().StoreCellCommon.MoreInfoButton.onClick, OnMoreInfoItemClicked);
            EventDelegate.Add(GetView().StoreCellCommon.BuyItemButton.onClick, OnBuyItemClicked);
        }

        public override void OnRemove()
        {
            // Removing the same delegates stops handlers firing on a removed cell.
            RemoteDataModel.GuildStoreChanged -= OnGuildStoreChanged;

            EventDelegate.Remove(GetView().StoreCellCommon.MoreInfoButton.onClick, OnMoreInfoItemClicked);
            EventDelegate.Remove(GetView().StoreCellCommon.BuyItemButton.onClick, OnBuyItemClicked);
            base.OnRemove();
        }

        /// <summary>
        /// Refreshes only the level label; subclasses subscribe separately for the description and
        /// cost.
        /// </summary>
        private void OnGuildStoreChanged(object sender, PropertyChangedEventArgs e)
        {
            GetView().RefreshLevel();
        }

        protected virtual void OnBuyItemClicked()
        {
            GetView().StoreCellCommon.NewLabel.gameObject.SetActive(false);
        }

        protected virtual void OnMoreInfoItemClicked()
        {
            GetView().StoreCellCommon.NewLabel.gameObject.SetActive(false);

            PopupManager.LoadItemPopup(GetView().Item);
        }

        /// <summary>
        /// Subclasses return their injected view, through which the base reaches the shared widgets
        /// and Item.
        /// </summary>
        protected abstract StoreCellViewBase GetView();
    }
}
