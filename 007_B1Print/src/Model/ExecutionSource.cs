/*
 * Where an execution starts; External is 0, the default value.
 */
namespace B1Print.Model
{
	public enum ExecutionSource
	{
		External = 0,
        Window = 1
	}
}
