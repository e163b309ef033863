/*
 * Checks that a routine handed to StaticCoroutine runs its first step at once and then resumes
 * over simulated frames, including a one-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StaticCoroutineTests
{
    [Fact]
    public void RoutineRunsAcrossFramesThroughWaitForSeconds()
    {
        List<string> steps = new List<string>();
        IEnumerator Routine()
        {
            steps.Add("start");
            yield return null;
            steps.Add("next frame");
            yield return new WaitForSeconds(1f);
            steps.Add("after a second");
        }

        // The first step runs inside AddCoroutine itself.
        StaticCoroutine.AddCoroutine(Routine());
        Assert.Equal(new[] { "start" }, steps);
        Host.Frame(0.5f);
        Assert.Equal(2, steps.Count);
        // The wait began on the previous frame, so 0.5 seconds is not enough, and the further 0.6
        // brings the total past one second.
        Host.Frame(0.5f);
        Assert.Equal(2, steps.Count);
        Host.Frame(0.6f);
        Assert.Equal("after a second", steps[2]);
    }
}
