/*
 * Completion callbacks for a workload array, either whole or a first-to-last index range.
 */
namespace Frankfort.Threading
{
	public delegate void MultithreadedWorkloadPackageComplete<T>(T[] workLoad, int firstIndex, int lastIndex);
	public delegate void MultithreadedWorkloadComplete<T>(T[] workLoad);
}
