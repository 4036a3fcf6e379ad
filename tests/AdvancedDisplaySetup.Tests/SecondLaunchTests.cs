using System;
using System.Threading;
using Frontend;
using Xunit;

public class SecondLaunchTests
{
    [Fact]
    public void SecondInstanceSignalsTheRunningOne()
    {
        var appInstanceGuid = Guid.NewGuid().ToString();
        using (var signaled = new ManualResetEventSlim())
        using (var running = new SingleInstanceGuard(appInstanceGuid))
        {
            Assert.True(running.TryRegisterNewInstance());
            running.ExistingInstanceWasSignaledFromAnotherProcess += (s, e) => signaled.Set();

            using (var second = new SingleInstanceGuard(appInstanceGuid))
            {
                Assert.False(second.TryRegisterNewInstance());
                second.SignalToExistingInstance();
                Assert.True(signaled.Wait(TimeSpan.FromSeconds(10)));
            }
        }
    }
}
