using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// What the player must have reached before an optional tutorial step is offered.
    /// </summary>
    [ProtoContract]
    public class StaticTutorialPrereqConditions
    {
        [ProtoMember(1), JsonProperty("min_player_level")]
        public int MinPlayerLevel { get; set; }

        [ProtoMember(2), JsonProperty("dungeon_completed")]
        public int DungeonCompleted { get; set; }
    }
}
