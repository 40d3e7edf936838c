/*
 * Builds the request that refills a resource: the resource type's name is converted with
 * TitleCaseToKey and sent together with the amount to the refill-resource path.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    internal class RefillResourceServerCommand : JSONServerCommand
    {
        public RefillResourceServerCommand(ServerCommandCallback callback, ResourceType resourceType, int amount) 
            : base(callback, new object[]{resourceType.ToString().TitleCaseToKey(),amount})
        {
            
        }
        
        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint,"/player/refill-resource"); }
        }
    }
}
