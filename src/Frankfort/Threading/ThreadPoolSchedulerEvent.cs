/*
 * Handler that receives the worker objects whose work has finished.
 */
namespace Frankfort.Threading
{
	public delegate void ThreadPoolSchedulerEvent(IThreadWorkerObject[] finishedObjects);
}
