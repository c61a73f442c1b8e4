/*
 * Builds the player rig, holds keys and mouse axes for set spans of time, and reads back the
 * motor's walking and running state, the yaw from mouse look and the light detector's brightness.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Move and look around (the player's motor, mouse look and light detector).</summary>
public class PlayerTests : EngineTest
{
    [Fact]
    public void WalkRunAndLook()
    {
        Rig rig = Rig.Player();
        Engine.Run(0.5f);
        // Captured after the first half second, so the walk check measures only the movement made
        // while W is held.
        Vector3 start = rig.PS.transform.position;

        Engine.SetKey(KeyCode.W, true);
        Engine.Run(1f);
        Assert.True(rig.PMB.isMoving);
        Assert.True(rig.PS.transform.position.z - start.z > 1f);

        Engine.SetKey(KeyCode.LeftShift, true);
        Engine.Run(1f);
        Assert.True(rig.PMB.isRunning);
        // Running for a second must lower exhaustedSpeed below 1.
        Assert.True(rig.PMB.exhaustedSpeed < 1f);
        Engine.SetKey(KeyCode.LeftShift, false);
        Engine.SetKey(KeyCode.W, false);

        float yaw = rig.PS.transform.eulerAngles.y;
        Engine.SetAxis("Mouse X", 2f);
        Engine.Run(0.5f);
        Engine.SetAxis("Mouse X", 0f);
        // The precision argument rounds both yaws to one decimal place, so a turn that vanishes
        // after rounding would fail.
        Assert.NotEqual(yaw, rig.PS.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ALampNearbyLightsThePlayer()
    {
        Rig rig = Rig.Player();
        Engine.Run(0.5f);
        // Read before the lamp exists; the assertion further down expects this unlit reading to be
        // exactly 0.
        float dark = rig.PS.GetComponent<ShadowDetector>().bright;

        Light lamp = new GameObject("Lamp").AddComponent<Light>();
        lamp.type = LightType.Point;
        lamp.range = 10f;
        lamp.intensity = 2f;
        // One unit above the player, well inside the 10-unit range of the point light.
        lamp.transform.position = rig.PS.transform.position + Vector3.up;
        Engine.Run(0.5f);
        Assert.Equal(0f, dark);
        Assert.True(rig.PS.GetComponent<ShadowDetector>().bright > 0.8f);
    }
}
