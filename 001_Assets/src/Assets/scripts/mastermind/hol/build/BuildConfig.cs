namespace Assets.scripts.mastermind.hol.build
{
	/// <summary>
	/// The build configurations; each names its properties file, build_&lt;name&gt;.properties.
	/// </summary>
	public enum BuildConfig
	{
		Dev,
		Qa,
		Prod
	}
}
