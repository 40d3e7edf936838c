/*
 * Handles a button deep link that carries a function kind and an integer target. For StoreItem the
 * target is looked up as a static item id, and the item is sent to the store-loading signal. For
 * IapPurchase the target is ignored and the purchase popup opens. Any other function kind does
 * nothing.
 */
using Assets.scripts.mastermind.hol.common.commands;
using mastermind.core;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.error;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.common.commands
{
    /// <summary>
    /// The two values match the command's injected ButtonFunction and int properties.
    /// </summary>
    public class DeepLinkButtonSignal : Signal<ButtonFunction, int> { }

    public class DeepLinkButtonCommand : Command
    {
        [Inject]
        public ButtonFunction ButtonFunction { get; set; }
        [Inject]
        public int ButtonFunctionTarget { get; set; }
        [Inject]
        public LoadStoreSignal LoadStoreSignal { get; set; }
        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }
        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute()
        {
            switch (ButtonFunction)
            {
                case ButtonFunction.StoreItem:
                    {                        
                        // The integer target is used directly as the static data id.
                        var item = StaticDataModel.Get<IStaticItem>(ButtonFunctionTarget);
                        var p = new LoadStoreSignalParams { StaticItem = item };
                        LoadStoreSignal.Dispatch(p);
                        break;
                    }
                case ButtonFunction.IapPurchase:
                    PopupManager.LoadPopup(Popups.Iap);
                    break;
            }
        }
    }

}
