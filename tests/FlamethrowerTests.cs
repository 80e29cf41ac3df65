/*
 * Drives the flamethrower through the shared scene harness by pressing and releasing fire frame by
 * frame. It then checks the audio, the flame object, decals, money and objects tagged Burning or
 * Flames. Hold(0) runs a single frame, so the first two tests check what one frame of fire leaves
 * behind.
 */
using iRobi;
using UnityEngine;
using Xunit;

public class FlamethrowerTests : SceneTest
{
    /// <summary>
    /// Read from the weapon's armory object on each access, so the test sees the flame being
    /// switched on and off.
    /// </summary>
    GameObject Flame => Weapon("Flamethrower").GetComponent<Flamethrower>().flameDirection;

    [Fact]
    public void FlameBurnsWhileHeldAndCleansUpOnRelease()
    {
        BigTorso();
        Run("select Flamethrower");
        Hold(0);
        Assert.True(scene.audioSource.isPlaying && scene.audioSource.loop);
        Assert.True(Flame.activeSelf);
        Assert.Equal(new Vector3(0, 0.4f, 7).normalized, Flame.transform.forward);
        Assert.Equal(3, UVPaint.decals.Count);
        Assert.Equal(3, Money);
        GameObject[] burning = GameObject.FindGameObjectsWithTag("Burning");
        Assert.Equal(3, burning.Length);
        Assert.All(burning, burn => Assert.Equal(Limb("Torso").transform, burn.transform.parent));

        Release();
        Assert.False(scene.audioSource.isPlaying);
        Assert.Null(scene.audioSource.clip);
        Assert.False(Flame.activeSelf);
        // A new one-frame press after the release leaves the decal count at three.
        Hold(0);
        Assert.Equal(3, UVPaint.decals.Count);
    }

    [Fact]
    public void BurnFlamesSpawnOnWhatTheBurnRayHitsWhenTheAimMisses()
    {
        BigTorso();
        // A zero mask gives the aim ray nothing to hit, yet three Burning objects still land on
        // the torso.
        Weapon("Flamethrower").GetComponent<Flamethrower>().layerMask = 0;
        Run("select Flamethrower");
        Hold(0);
        GameObject[] burning = GameObject.FindGameObjectsWithTag("Burning");
        Assert.Equal(3, burning.Length);
        Assert.All(burning, burn => Assert.Equal(Limb("Torso").transform, burn.transform.parent));
    }

    [Fact]
    public void SwitchingWeaponMidFireStopsTheFlame()
    {
        Run("select Flamethrower");
        Hold(0.5f);
        Run("select Punch");
        Assert.False(scene.audioSource.isPlaying);
        Assert.False(Flame.activeSelf);
    }

    [Fact]
    public void FlameParticlesSpawnFlamesEveryCollisionsToFireAndPush()
    {
        Run("select Flamethrower");
        Hold(1);
        Release();
        Assert.Equal(2, Count("Flames"));
        Assert.All(GameObject.FindGameObjectsWithTag("Flames"), flames => Assert.Equal(Limb("Torso").transform, flames.transform.parent));
        Vector3 away = (Limb("Torso").transform.position - Flame.transform.position).normalized;
        // Hold(1) runs round(1 × 30) + 1 = 31 frames, so the expected push is 31 × 50 / 30 ≈ 51.67
        // along the line from the flame to the torso.
        Assert.True(Vector3.Distance(away * (31 * 50f / 30), Limb("Torso").GetComponent<Rigidbody>().velocity) < 1e-3f);

        Hold(0.8f);
        Release();
        // After OnFireEnd, another 16 frames of holding (round(0.5 × 30) + 1) leaves the Flames
        // count at two.
        Flame.SendMessage("OnFireEnd");
        Hold(0.5f);
        Assert.Equal(2, Count("Flames"));
    }
}
