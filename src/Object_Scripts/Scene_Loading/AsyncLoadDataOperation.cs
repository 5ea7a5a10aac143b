// A load from disk that runs beside the frames: callers poll isDone, then read data (null when there was nothing to load).
using System;
using System.Threading.Tasks;

public class AsyncLoadDataOperation<T> where T : class
{
	volatile bool done;
	T loadedData;

	public bool isDone { get { return done; } }
	public T data { get { return done ? loadedData : null; } }

	public AsyncLoadDataOperation(Func<T> load)
	{
		Task.Run(() =>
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
		});
	}
}
