/*
 * Builds the "guild/create" command from a CreateGuildParams, whose ToArray result becomes the
 * base constructor's arguments.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class CreateGuildParams {
		int MinLevel = 0;
		int MinTrophies = 0;

		public CreateGuildParams (string name, bool autoJoin) {

			this.AutoJoin = autoJoin;
			this.Name = name;
		}

		public bool AutoJoin {get;set;}
		public string Name {get;set;}
		/// <summary>
		/// The order is name, autojoin, minimum trophies, minimum level. Both minimums are private
		/// and stay 0, since nothing here changes them.
		/// </summary>
		public object[] ToArray () {
			return new object[] {Name, AutoJoin, MinTrophies, MinLevel};
		}
	}

	class GuildCreateServerCommand : JSONServerCommand
	{
		public GuildCreateServerCommand(ServerCommandCallback callback, CreateGuildParams createGuildParams) : base(callback, createGuildParams.ToArray())
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/create"); } }
	}
}
