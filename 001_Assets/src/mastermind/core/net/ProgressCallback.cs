namespace mastermind.core.net
{
	/// <summary>
	/// Progress of an HTTP request, each from 0 to 1.
	/// </summary>
	public delegate void ProgressCallback(float downloadProgress, float uploadProgress);
}
