/*
 * Declares a callback that reports only whether a step succeeded.
 */
namespace mastermind.hol.main
{
	public delegate void BaseContextAction(bool success);
}
