/*
 * Shows one home news item. The title and button text are localization keys. The body is either a
 * description label or an asynchronously loaded image, and the description wins when both are set.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.news;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class HomeNewsPopupView : PopupView
    {
        [SerializeField] public UILabel TitleLabel;
        [SerializeField] public UILabel DescriptionLabel;
        [SerializeField] public UIButton ActionButton;
        [SerializeField] public MMAsyncSprite AsyncSprite;
        [SerializeField] public UILabel ButtonLabel;

        /// <summary>
        /// Kept for HomeNewsPopupMediator, which reads its button function and target on tap.
        /// </summary>
        internal IStaticHomeNews HomeNews;

        public void Populate(IStaticHomeNews homeNews)
        {
            this.HomeNews = homeNews;
            TitleLabel.SetKey(homeNews.Title);
            ButtonLabel.SetKey(homeNews.ButtonText);

            // If both the description and the image are empty, neither object is toggled and both
            // keep their earlier active state.
            if (!string.IsNullOrEmpty(homeNews.Description))
            {
                this.DescriptionLabel.gameObject.SetActive(true);
                this.AsyncSprite.gameObject.SetActive(false);
                DescriptionLabel.SetKey(homeNews.Description);
            }
            else if (!string.IsNullOrEmpty(homeNews.Image))
            {
                this.DescriptionLabel.gameObject.SetActive(false);
                this.AsyncSprite.gameObject.SetActive(true);
                AsyncSprite.PopulateAsyncSprite(homeNews.Image);
            }
        }
    }
}
