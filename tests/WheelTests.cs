/*
 * Drives the Wheel scene with arrow keys and checks the motion amount handed to the MotionVectors
 * renderer, which stops at 0.25 either way while the rigidbody's spin keeps changing.
 */
using UnityEngine;
using Xunit;

public class WheelTests : GameTest
{
    [Fact]
    public void ArrowKeysSpinTheWheelAndItsMotionReachesTheRendererClamped()
    {
        Start("Wheel");
        Assert.Contains("MotionVectors: _MotionAmount = 0\n", Run("show"));

        Assert.Contains("MotionVectors: _MotionAmount = 0.083", Run("key UpArrow 10", "show"));
        Assert.Contains("MotionVectors: _MotionAmount = 0.25\n", Run("key UpArrow 60", "show"));
        // After 70 up-arrow steps the wheel spins at -58.3 about x while the motion amount is held
        // at 0.25. 300 down-arrow steps reach +100 with the amount at -0.25, so the two always
        // have opposite signs.
        Assert.Equal(-58.3f, Find<ExampleWheelController>("Wheel").GetComponent<Rigidbody>().angularVelocity.x, 1);

        Assert.Contains("MotionVectors: _MotionAmount = -0.25\n", Run("key DownArrow 300", "show"));
        Assert.Equal(100f, Find<ExampleWheelController>("Wheel").GetComponent<Rigidbody>().angularVelocity.x, 1);
    }
}
