/*
 * Experience widget that shows the player's level and the XP earned within it.
 */
using Assets.scripts.mastermind.hol.common.view;
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class ExperienceWidget : AbstractPlayerResourceWidget
    {
        [UnityEngine.SerializeField]
        public UILabel LevelLabel;

        [UnityEngine.SerializeField]
        public HolProgressBar ProgressBar;

        /// <summary>
        /// Replaces the base counter, so the label and bar are set straight from XP on each player
        /// change: 300 of 1200 gives "300/1200" and 0.25, with no step animation.
        /// </summary>
        protected override void UpdateCount()
        {
            var xp = RemoteDataModel.Instance.Player.XpForLevel;
            var total = RemoteDataModel.Instance.Player.TotalXpForLevel;

            Label.text = string.Format("{0}/{1}", xp, total);
            ProgressBar.SetPercent(xp/(float)total);
            LevelLabel.text = RemoteDataModel.Instance.Player.Level.ToString();
        }

        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.XpForLevel;
        }
    }
}
