using System;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Frames
{
    /// <summary>Runs frames until the condition holds, for at most about ten seconds of waiting.</summary>
    public static void RunUntil(Func<bool> condition, float seconds = 0.1f)
    {
        for (int i = 0; i < 1000 && !condition(); i++)
        {
            Host.Frame(seconds);
            Thread.Sleep(10);
        }
        Assert.True(condition());
    }
}
