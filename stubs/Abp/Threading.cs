// Stand-in for the framework's OneTimeRunner: runs an action once, however often it is called.
using System;

namespace Volo.Abp.Threading;

public class OneTimeRunner
{
    private volatile bool _runBefore;

    public void Run(Action action)
    {
        if (_runBefore)
        {
            return;
        }

        lock (this)
        {
            if (_runBefore)
            {
                return;
            }

            action();
            _runBefore = true;
        }
    }
}
