/*
 * Drives a scene through text commands to check clicking with each weapon, reading which weapon
 * shows, the saved money, paint decals, sounds, the torso's velocity and spawned hit particles. It
 * also checks that a click over a UI element or with the face menu open does nothing, that every
 * weapon hits on a Windows player, and that an attackHit message with no click behind it pays and
 * paints nothing.
 */
using System.Linq;
using iRobi;
using UnityEngine;
using Xunit;

public class ClickWeaponTests : SceneTest
{
    [Fact]
    public void ArmoryShowsOnlyTheSelectedWeapon()
    {
        Run("select Punch", "select Claw");
        Assert.True(Weapon("Claw").activeSelf);
        Assert.False(Weapon("Punch").activeSelf);
        Assert.StartsWith("money 0 | weapon Claw |", scene.Status());
        Assert.Equal(1, PlayerPrefs.GetInt("boxe"));
    }

    [Fact]
    public void PunchFliesOneHandThatHitsOnContact()
    {
        WeaponPunch punch = Weapon("Punch").GetComponent<WeaponPunch>();
        Run("select Punch", "fire 400 300");
        // Exactly one of the two hands has left its start position after the click.
        Assert.Single(new[] { (punch.handR, punch.startR), (punch.handL, punch.startL) }, h => h.Item1.transform.position != h.Item2.position);
        Run("wait 1");
        Assert.Equal(punch.startR.position, punch.handR.transform.position);
        Assert.Equal(punch.startL.position, punch.handL.transform.position);
        Assert.Equal(1, Money);
        Assert.Single(UVPaint.decals);
        Assert.Equal(new[] { "punch_hit" }, scene.audioSource.oneShots.Select(clip => clip.name));
        // The Rigidbody stub only adds forces to the velocity, so its magnitude, checked to three
        // decimals, is the whole push the hit gave.
        Assert.Equal(10, Limb("Torso").GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.Equal(1, Count("HitParticles"));
    }

    [Fact]
    public void MeleeStrikesAtTheHitPointAndReturns()
    {
        Run("select Melee");
        Vector3 rest = Weapon("Melee").transform.position;
        Run("fire 400 300");
        Assert.Equal(new Vector3(0, 1, -0.5f), Weapon("Melee").transform.position);
        Run("wait 1");
        Assert.Equal(rest, Weapon("Melee").transform.position);
        Assert.Equal(1, Money);
        Assert.Single(UVPaint.decals);
        Assert.Equal(10, Limb("Torso").GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.Equal(1, Count("HitParticles"));
    }

    [Fact]
    public void MoneyCounterShowsTheSavedTotalAcrossWeapons()
    {
        PlayerPrefs.SetInt("money", 5);
        Run("select Punch", "fire 400 300", "wait 1", "select Melee", "fire 400 300", "wait 1");
        // The saved 5, plus one from each of the two hits, gives 7.
        Assert.Equal("7", scene.moneyText.text);
    }

    [Theory]
    [InlineData("Melee", "ui")]
    [InlineData("Shotgun", "ui")]
    [InlineData("Melee", "menu")]
    public void NothingFiresOverTheUIOrOutOfPlay(string weapon, string blocker)
    {
        Run("select " + weapon);
        // Rect(300, 200, 200, 200) covers x 300 to 500 and y 200 to 400, so the click at 400, 300
        // lands on the money text; the other case opens the face menu, which takes the game out of
        // play.
        if (blocker == "ui") { scene.moneyText.screenRect = new Rect(300, 200, 200, 200); } else { Run("face init"); }
        Run("fire 400 300 1", "wait 1");
        Assert.Empty(UVPaint.decals);
        Assert.Equal(0, Money);
    }

    [Theory]
    [InlineData("Punch")]
    [InlineData("Melee")]
    [InlineData("Claw")]
    [InlineData("Shotgun")]
    [InlineData("Electro")]
    [InlineData("Flamethrower")]
    public void DesktopBuildAimsAtThePointer(string weapon)
    {
        Application.platform = RuntimePlatform.WindowsPlayer;
        Run("select " + weapon, "fire 400 300 1", "wait 1");
        Assert.NotEmpty(UVPaint.decals);
    }

    [Fact]
    public void StrayAttackHitPaysAndPaintsNothing()
    {
        Run("select Punch");
        Weapon("Punch").SendMessage("attackHit");
        Assert.Empty(UVPaint.decals);
        Assert.Equal(0, Money);
    }
}
