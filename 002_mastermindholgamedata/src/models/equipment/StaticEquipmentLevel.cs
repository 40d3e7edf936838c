using System.Linq;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// Experience needed for a level on one experience curve.
    /// </summary>
    [ProtoContract]
    public class StaticEquipmentLevel : StaticModel, IStaticEquipmentLevel
    {
        [ProtoMember(1)]
        public int XpCurve { get; set; }

        [ProtoMember(2)]
        public int Level { get; set; }

        [ProtoMember(3)]
        public int Xp { get; set; }

        /// <summary>
        /// Total experience needed to reach a level on a curve; 0 when the curve has no such level.
        /// </summary>
        public static int GetXpByLevel(int xpCurve, int level)
        {
            IStaticEquipmentLevel row = StaticDataModel.Instance.GetWhere<IStaticEquipmentLevel>(x => x.XpCurve == xpCurve && x.Level == level).FirstOrDefault();
            return row != null ? row.Xp : 0;
        }
    }
}
