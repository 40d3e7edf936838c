/*
 * Two server requests built on JSONServerCommand. Each passes its arguments to the base
 * constructor and adds its own path to the base endpoint: one fetches all devices for a
 * third-party account, the other updates the stored third-party player id.
 */
using mastermind.hol.gamedata.net;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.gamecenter.net
{
    public class GetAllDevicesServerCommand : JSONServerCommand
    {
        /// <summary>
        /// The login type reaches the base command as the enum's name run through TitleCaseToKey,
        /// not as the enum value.
        /// </summary>
        public GetAllDevicesServerCommand(ServerCommandCallback callback, string thirdPartyId, ThirdPartyLoginType loginType) : base(callback, thirdPartyId, loginType.ToString().TitleCaseToKey())
        {
        }

        protected override string EndPoint
        {
            get { return base.EndPoint + "/user/get-all-devices"; }
        }
    }

    public class UpdateThirdPartyPlayerId : JSONServerCommand
    {
        public UpdateThirdPartyPlayerId (ServerCommandCallback callback, ThirdPartyLoginType loginType, string thirdPartyPlayerId, bool useDefaultDevice) : base(callback, loginType.ToString().TitleCaseToKey(), thirdPartyPlayerId, useDefaultDevice)
        {
        }

        protected override string EndPoint
        {
            get { return base.EndPoint + "/user/update-third-party-player-id"; }
        }
    }
}
