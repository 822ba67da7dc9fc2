/*
 * Defines the single-member State enum that Module1's reset methods assign.
 */
namespace ModuleStartup
{
	public class Progress
	{
		internal enum State
		{
			Uninitialized,
		}
	}
}
