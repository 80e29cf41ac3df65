/*
 * Checks hold-to-fire weapons through scene commands. It covers claw scratch timing and auto mode,
 * that only the dummy's layer pays, shotgun pellets, and the lightning spell's per-frame casting
 * and aim. Each test then reads decals, money, one-shot sounds, HitParticles and limb velocity.
 */
using System.Linq;
using DigitalRuby.ThunderAndLightning;
using iRobi;
using UnityEngine;
using Xunit;

public class HoldWeaponTests : SceneTest
{
    [Fact]
    public void ClawScratchesAtOnceThenAfterEachWaitOnTheSurface()
    {
        // One second of holding yields two scratches, one at once and one after the wait.
        Run("select Claw", "fire 400 300 1");
        Assert.Equal(2, UVPaint.decals.Count);
        Assert.Equal(2, Money);
        Assert.Equal(2, scene.audioSource.oneShots.Count(clip => clip.name == "claw"));
        Assert.Equal(2, Count("HitParticles"));
        Assert.Equal(20, Limb("Torso").GetComponent<Rigidbody>().velocity.magnitude, 3);
        Vector3 camera = Camera.main.transform.position;
        foreach (UVPaint.Decal decal in UVPaint.decals)
        {
            // Each decal must face out of the dummy's surface. Its rotation applied to -forward
            // has to match the normal of a ray cast from the camera through the decal point.
            Physics.Raycast(new Ray(camera, decal.point - camera), out RaycastHit hit, 100, 1 << SmashScene.DUMMY_LAYER);
            Assert.True(Vector3.Distance(hit.normal, decal.rotation * -Vector3.forward) < 1e-3f);
        }
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 3)]
    public void ClawWaitsThreeTimesLongerByHand(bool autoClaw, int scratches)
    {
        // With autoClaw off, half a second fits only the immediate scratch; with it on, three
        // scratches fit.
        Weapon("Claw").GetComponent<WeaponClawRaycast>().autoClaw = autoClaw;
        Run("select Claw", "fire 400 300 0.5");
        Assert.Equal(scratches, UVPaint.decals.Count);
    }

    [Fact]
    public void ReleaseLetsTheNextPressClawAtOnce()
    {
        // Two separate presses give two decals, so releasing resets the wait.
        Run("select Claw", "fire 400 300", "fire 400 300");
        Assert.Equal(2, UVPaint.decals.Count);
    }

    [Theory]
    [InlineData("Claw")]
    [InlineData("Shotgun")]
    public void OnlyLayerNinePays(string name)
    {
        Limb("Torso").layer = 0;
        // An all-ones mask lets the ray reach the torso, now on layer 0. A decal is still painted,
        // but money stays at 0.
        if (Weapon(name).GetComponent<WeaponClawRaycast>()) { Weapon(name).GetComponent<WeaponClawRaycast>().layerMask = ~0; }
        else { Weapon(name).GetComponent<WeaponShotgunRay>().layerMask = ~0; }
        Run("select " + name, "fire 400 300");
        Assert.Single(UVPaint.decals);
        Assert.Equal(0, Money);
    }

    [Fact]
    public void ShotgunShotPaintsPaysAndCastsOneRayPerPellet()
    {
        BigTorso();
        Run("select Shotgun", "fire 400 300");
        Assert.Single(UVPaint.decals);
        Assert.Equal(1, Money);
        Assert.Equal(new[] { "shot" }, scene.audioSource.oneShots.Select(clip => clip.name));
        // One shot sound and one decal, but three HitParticles, one per pellet ray on the enlarged
        // torso.
        Assert.Equal(3, Count("HitParticles"));
        Assert.Equal(30, Limb("Torso").GetComponent<Rigidbody>().velocity.magnitude, 3);
    }

    [Fact]
    public void LightningCastsEveryHeldFrameAndBurnsAtBurnRate()
    {
        Run("select Electro", "fire 400 300 1");
        LightningSpellScript spell = Weapon("Electro").GetComponent<WeaponElectro>().Spell;
        // 31 is round(1 × 30) + 1, one cast per held frame over one second. Casting has stopped
        // once the hold ends.
        Assert.Equal(31, spell.castCount);
        Assert.False(spell.isCasting);
        Assert.Equal(new Vector3(0, 0.6f, -9), spell.SpellStart.transform.position);
        Assert.Equal(new Vector3(0, 0.4f, 8.5f).normalized, spell.Direction);
        Assert.Equal(5, UVPaint.decals.Count);
        Assert.Equal(5, Money);
        Assert.True(scene.dummy.limbsRigidbody.Sum(limb => limb.velocity.magnitude) > 0);

        Run("fire 10 10");
        Ray miss = Camera.main.ScreenPointToRay(new Vector3(10, 10, 0));
        // A click at 10,10 misses the dummy, so the spell aims at the point 100 units along the
        // camera ray instead.
        Assert.Equal((miss.origin + miss.direction * 100 - spell.SpellStart.transform.position).normalized, spell.Direction);
    }
}
