/*
 * Scroll list whose cells are GuildJoinCellView built from GuildInfo items; GuildJoinMediator
 * wires its create button, search input and search button.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.guild;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild.join
{
    public class GuildJoinView : GenericScrollView<GuildJoinCellView, GuildInfo>
    {
        [SerializeField] public UIButton CreateGuildButton;
        [SerializeField] public UIInput SearchInput;
        [SerializeField] public UIButton SearchButton;
    }
}
