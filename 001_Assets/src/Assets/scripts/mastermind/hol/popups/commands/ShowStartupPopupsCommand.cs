/*
 * Shows the active home-news popups at startup, each up to its NumTimesShown limit, and stores a
 * per-news show count in user settings. Items are taken in DisplayOrder, and one popup is loaded
 * for each item still under its limit. Nothing is shown or saved while a tutorial is active.
 */
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.news;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.tutorial;
using System.Linq;

namespace Assets.scripts.mastermind.hol.popups.commands
{
    public class ShowStartupPopupsCommand : Command
    {
        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public ITutorialController TutorialController { get; set; }

        public override void Execute ()
        {
            // Don't allow popups during the tutorial
            if (TutorialController.HasActiveTutorial)
            {
                return;
            }

            var countDictionary = UserSettings.Instance.Settings.HomeNewsPopupShownCount;
            var homeNews = StaticDataModel.GetAllActive<IStaticHomeNews>(x => true);
            var sorted = homeNews.OrderBy (x=> x.DisplayOrder).ToList();
            foreach (var news in sorted)
            {
                // Unseen news starts at 0. For example, an item with NumTimesShown 2 is shown on
                // the first two passes and then never again.
                if (!countDictionary.ContainsKey(news.Id))
                {
                    countDictionary[news.Id] = 0;
                }
                var count = countDictionary[news.Id];
                if (count < news.NumTimesShown)
                {
                    PopupManager.LoadPopup<HomeNewsPopupView>(Popups.HomeNewsPopupView).Populate(news);
                    countDictionary[news.Id] = count + 1;
                }
            }

            // Writing the dictionary back and flushing saves the incremented counts, so the limits
            // hold across later launches.
            UserSettings.Instance.Settings.HomeNewsPopupShownCount = countDictionary;
            UserSettings.Instance.Flush ();
        }
    }
}
