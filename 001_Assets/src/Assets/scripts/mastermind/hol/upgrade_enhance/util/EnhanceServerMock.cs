/*
 * Computes an enhance preview locally. PreviewEnhance copies the equipment through a JSON round
 * trip, so the caller's object is not changed. ComputeEnhanceXp sums the materials' xp and caps it
 * at the max level's xp, and the cost comes from the capped gain.
 * ComparePlayerEquipmentEnhanceProperties logs differences between the copy and the source.
 */
using System;
using System.Collections.Generic;

using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using Newtonsoft.Json;

using Assets.scripts.mastermind.hol.net;

namespace Assets.scripts.mastermind.hol.upgrade_enhance.util
{
    /// <summary>
    /// BaseXp holds the total xp after the enhance, not the gain, and PreviewEnhance sets BonusXp
    /// to 0.
    /// </summary>
    public struct EnhancePreviewResult
    {
        public PlayerEquipment PlayerEquipment { get; set; }
        public int EnhanceCost { get; set; }
        public int BaseXp { get; set; }
        public int BonusXp { get; set; }
    }

    class EnhanceServerMockException : Exception
    {
        public EnhanceServerMockException(string str) : base(str) { }
    }

    public class EnhanceServerMock
    {

        public static EnhancePreviewResult PreviewEnhance(PlayerEquipment playerEquipment, List<EnhanceMaterial> sacrificeItemsInfo)
        {
            // Serializing and then deserializing with HolContractResolver gives a separate object,
            // so UpdateXp on newItem leaves playerEquipment as it was; the JSON is logged.
            string enhanceItemJson = JsonConvert.SerializeObject(playerEquipment, Formatting.None, new JsonSerializerSettings { ContractResolver = new HolContractResolver() });
            Logger.Log("enhanceItemJson = \n{0}", enhanceItemJson);
            var newItem = JsonConvert.DeserializeObject<PlayerEquipment>(enhanceItemJson, new JsonSerializerSettings { ContractResolver = new HolContractResolver() });
            if (!ComparePlayerEquipmentEnhanceProperties(newItem, playerEquipment))
                throw new EnhanceServerMockException("didn't properly copy player equipment");
            
            
            var xpResult = ComputeEnhanceXp(playerEquipment, sacrificeItemsInfo);
            // Cost scales with the capped gain, not the raw material xp, and the int cast drops
            // any fraction.
            var enhanceCost = xpResult.XpGained * StaticGameProp.EnhancedEquipmentCostScalar;
            int finalEnhanceCost = (int) enhanceCost;
                        
            newItem.UpdateXp(xpResult.Xp);
            
            return new EnhancePreviewResult
            {
                PlayerEquipment = newItem,
                EnhanceCost = finalEnhanceCost,
                BaseXp = xpResult.Xp,
                BonusXp = 0
            };
        }

        /// <summary>
        /// Compares Xp and Level, then each p1 skill's level with the p2 skill of the same
        /// StaticId, logging each mismatch. It returns true in every case, so mismatches only reach
        /// the log. Skills found only in p2 are not checked.
        /// </summary>
        public static bool ComparePlayerEquipmentEnhanceProperties(PlayerEquipment p1, PlayerEquipment p2)
        {
            Dictionary<Func<PlayerEquipment, PlayerEquipment, string>, Func<PlayerEquipment, PlayerEquipment, bool>> comparers = new Dictionary<Func<PlayerEquipment, PlayerEquipment, string>, Func<PlayerEquipment, PlayerEquipment, bool>>()
            {   
                {(a, b) => "xp doesn't match " + a.Xp + " : " + b.Xp, (a, b) => a.Xp != b.Xp},
                {(a, b) => "Level doesn't match " + a.Level + " : " + b.Level, (a, b) => a.Level != b.Level}
            };


            foreach (var kvp in comparers)
            {
                if (kvp.Value(p1, p2))
                    Logger.Error("Compare PlayerEquipment Failed - " + kvp.Key(p1, p2), p1, p2);
            }

            foreach (var skill in p1.Skills)
            {
                var p2Skill = p2.Skills.Find(x => x.StaticId == skill.StaticId);
                if (p2Skill == null)
                {
                    Logger.Error("Compare PlayerEquipment Failed - Skill with static id [" + skill.StaticId +
                                 "] wasn't found in p2 ");
                    continue;
                }

                if (skill.Level != p2Skill.Level)
                {
                    Logger.Error("Compare PlayerEquipment Failed - Skill with static id [" + skill.StaticId +
                                 "]'s level [" + skill.Level + "] doesn't match p2 skills level of [" +
                                 p2Skill.Level + "]");
                }
            }

            return true;
        }

        class EnhanceXpResult
        {
            public int XpGained { get; set; }
            public int Xp { get; set; }
        }

        /// <summary>
        /// Each material adds BaseEnhanceXp times Quantity, looked up by StaticId in
        /// StaticDataModel. Example: xp 850, max 1000 and materials worth 300 give newXp 1000 and
        /// xpGained 150.
        /// </summary>
        static EnhanceXpResult ComputeEnhanceXp(PlayerEquipment playerEquipemnt, List<EnhanceMaterial> enhanceMaterials)
        {
            int unrestrictedXpGained = 0;
            foreach (var material in enhanceMaterials)
                unrestrictedXpGained += StaticDataModel.Instance.Get<IStaticItem>(material.StaticId, null).BaseEnhanceXp * material.Quantity;

            int maxXp = StaticEquipmentLevel.GetXpByLevel(playerEquipemnt.StaticEquipment.XpCurve, playerEquipemnt.StaticEquipment.MaxLevel);
            int newXp = Math.Min(playerEquipemnt.Xp + unrestrictedXpGained, maxXp);
            int xpGained = Math.Min(unrestrictedXpGained, newXp - playerEquipemnt.Xp);

            return new EnhanceXpResult {Xp = newXp, XpGained = xpGained};
        }
    }
}
