// A load from disk: callers poll isDone, then read data (null when there was nothing to load). It completes as it is
// made, so that the frames that pass while it loads do not depend on the machine's speed.
using System;

public class AsyncLoadDataOperation<T> where T : class
{
	volatile bool done;
	T loadedData;

	public bool isDone { get { return done; } }
	public T data { get { return done ? loadedData : null; } }

	public AsyncLoadDataOperation(Func<T> load)
	{
		try
		{
			loadedData = load();
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogWarning("AsyncLoadDataOperation: load failed: " + e.Message);
			loadedData = null;
		}
		done = true;
	}
}
