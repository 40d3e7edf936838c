/*
 * Describes equipment asset JSON through Newtonsoft.Json mappings: a list of bones, each linked to
 * its parent by name and carrying a local position and rotation as MMVector3 values.
 */
namespace mastermind.hol.battle {
    using Newtonsoft.Json;
    using mastermind.core.util;
    using System.Collections.Generic;

    public class EquipmentAssetData {
        [JsonProperty("bones")]
        public List<BoneData> Bones { get; set; }

        public class BoneData {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("parent")]
            public string Parent { get; set; }

            [JsonProperty("local_position")]
            public MMVector3 LocalPosition { get; set; }

            [JsonProperty("local_rotation")]
            public MMVector3 LocalRotation { get; set; }
        }
    }
}
