using System;
using System.Collections;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs ThreadFunction on its own thread; Update or WaitFor then calls OnFinished once.
/// </summary>
public abstract class ThreadedJob
{
    private readonly object _lock = new object();

    private bool _isDone;

    private bool _finishedCalled;

    public bool IsDone
    {
        get
        {
            lock (_lock)
            {
                return _isDone;
            }
        }
        private set
        {
            lock (_lock)
            {
                _isDone = value;
            }
        }
    }

    public void Start()
    {
        IsDone = false;
        _finishedCalled = false;
        Thread thread = new Thread(Run);
        thread.IsBackground = true;
        thread.Start();
    }

    protected abstract void ThreadFunction();

    protected virtual void OnFinished()
    {
    }

    /// <summary>
    /// True once the job is done; OnFinished runs on the first such call.
    /// </summary>
    public bool Update()
    {
        if (!IsDone)
            return false;
        if (!_finishedCalled)
        {
            _finishedCalled = true;
            OnFinished();
        }
        return true;
    }

    public IEnumerator WaitFor()
    {
        while (!Update())
        {
            yield return null;
        }
    }

    private void Run()
    {
        try
        {
            ThreadFunction();
        }
        catch (Exception e)
        {
            // Logged like an engine thread would, instead of ending the process.
            Debug.LogException(e);
        }
        finally
        {
            IsDone = true;
        }
    }
}
