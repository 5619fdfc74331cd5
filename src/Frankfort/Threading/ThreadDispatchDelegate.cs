/*
 * Signatures for dispatched work, with or without an object argument and an object return value.
 */
namespace Frankfort.Threading
{
	//Arg = Argument
	public delegate void ThreadDispatchDelegate();
	public delegate object ThreadDispatchDelegateReturn();
	
	public delegate void ThreadDispatchDelegateArg(object arg);
	public delegate object ThreadDispatchDelegateArgReturn(object arg);
}
