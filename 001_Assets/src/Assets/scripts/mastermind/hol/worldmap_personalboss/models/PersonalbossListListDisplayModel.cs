/*
 * Display model for one personal raid boss dungeon and its battles. The constructor rejects any
 * other dungeon type, builds one battle model per battle from the static battle categories, and
 * picks the first incomplete battle as the active one. Update pushes the server state of the
 * player's dungeon into the battles, refreshes the cooldown for this dungeon's group and picks the
 * active battle again.
 */
namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
    using System;
    using global::mastermind.hol.gamedata.models;
    using global::mastermind.hol.gamedata.models.dungeon;
    using System.Collections.Generic;
    using System.Linq;
    using global::Assets.scripts.mastermind.hol.worldmap_raidboss.models;

    public class PersonalbossListListDisplayModel : IPersonalbossListDisplayModel
    {
        public PersonalbossListListDisplayModel(IStaticDungeon staticDungeon)
        {
            if (staticDungeon.Type != DungeonType.personal_raid_boss)
            {
                throw new Exception("static dungeon is of type [" + staticDungeon.Type + "], but should be personal_raid_boss");
            }

            this.StaticDungeon = staticDungeon;

            this.Battles = new List<IPersonalbossBattleDisplayModel>(staticDungeon.NumBattles);

            var categories = StaticDataModel.Instance.GetWhere<IStaticBattleCategory>(x => x.DungeonId == staticDungeon.Id);
            // Battle index i takes the categories whose BattleNum is i + 1, so NumBattles 3 gives
            // battles for numbers 1, 2 and 3. FindAll runs at once, so the loop variable is read
            // at its current value.
            for (var i = 0; i < staticDungeon.NumBattles; ++i)
            {
                this.Battles.Add(new PersonalbossBattleDisplayModel(categories.FindAll(x => x.BattleNum == (i + 1))));
            }

            // Null when every battle is complete.
            this.ActiveBattle = this.Battles.Find(x => x.IsComplete == false);
        }

        public IBossBattleDisplayModel ActiveBattle { get; private set; }

        public IStaticDungeon StaticDungeon { get; private set; }

        public string DisplayLimitedTimeText
        {
            get
            {
                return this.StaticDungeon.IsActive() ? this.StaticDungeon.GetTimeRemaining() : global::mastermind.hol.gamedata.models.localization.LocalizationModel.Instance.Get("FINISHED_LABEL");
            }
        }

        public global::mastermind.hol.gamedata.models.dungeon.DungeonCooldownInfo CooldownInfo { get; set; }

        public List<IPersonalbossBattleDisplayModel> Battles { get; private set; }

        public void Update(global::mastermind.hol.gamedata.models.raidboss.PlayerRaidBossDungeon playerRaidBossDungeon)
        {
            this.UpdateBattles(playerRaidBossDungeon);
            // Picked again even when UpdateBattles returns early on a count mismatch.
            this.ActiveBattle = this.Battles.Find(x => x.IsComplete == false);
        }

        private void UpdateBattles(global::mastermind.hol.gamedata.models.raidboss.PlayerRaidBossDungeon activeDungeon)
        {
            if (activeDungeon != null)
            {
                // A mismatch logs an error and leaves every battle and the cooldown unchanged.
                if (activeDungeon.Battles.Count != this.Battles.Count)
                {
                    global::mastermind.core.util.Logger.Error("battle count missmatch");
                    return;
                }

                for (var i = 0; i < activeDungeon.Battles.Count; ++i)
                {
                    this.Battles[i].Update(activeDungeon.Battles[i]);
                }

                // Null when the server sent no cooldown list or none of its entries matches this
                // group id.
                this.CooldownInfo = activeDungeon.CooldownInfo != null ? activeDungeon.CooldownInfo.Find(x => x.GroupId == this.StaticDungeon.GroupId) : null;
            }
            else
            {
                // With no server dungeon, each battle is updated with null.
                foreach (var battle in Battles)
                {
                    battle.Update(null);
                }
            }
        }
    }
}
