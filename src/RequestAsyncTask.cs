/*
 * Wraps a RequestAsync in a coroutine started on a caller-supplied MonoBehaviour. The coroutine
 * waits through NetworkManager.WaitRequest, stores the request's result and disposes it, and
 * isDone lets callers poll for that point.
 */
using System.Collections;
using UnityEngine;

public class RequestAsyncTask {
    RequestAsync _requestAsync;

    int _result;

    private RequestAsyncTask(RequestAsync req) {
        _requestAsync = req;
        _result = -1;
    }

    public bool isDone
    {
        // The result stays -1 until TaskRoutine finishes. If the hosting MonoBehaviour stops its
        // coroutines first, isDone stays false.
        get { return _result == -1 ? false : true; }
    }

    private IEnumerator TaskRoutine() {
        yield return NetworkManager.WaitRequest(_requestAsync);

        _result = _requestAsync.GetResult();
        _requestAsync.Dispose();
        _requestAsync = null;

    }

    public static RequestAsyncTask Task(RequestAsync req, MonoBehaviour mono) {
        RequestAsyncTask Task = new RequestAsyncTask(req);
        mono.StartCoroutine(Task.TaskRoutine());
        return Task;
    }
}
