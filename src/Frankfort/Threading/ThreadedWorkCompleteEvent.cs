/*
 * Handler called with a single worker object once its threaded work finishes.
 */
namespace Frankfort.Threading
{
	public delegate void ThreadedWorkCompleteEvent(IThreadWorkerObject finishedObject);
}
