/*
 * Contract for a unit of work run on a thread, with an abort hook.
 */
using UnityEngine;

namespace Frankfort.Threading
{
	public interface IThreadWorkerObject
	{
		void ExecuteThreadedWork();
		void AbortThreadedWork();
	}
}
