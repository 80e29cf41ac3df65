/*
 * Throws objects at a screen point through scene commands and advances time with wait. It then
 * checks where each throwable ends up, the decal point and color it leaves, the money paid and the
 * push on the torso. The bomb test also checks the explosion and which limb joints it leaves
 * breakable.
 */
using iRobi;
using UnityEngine;
using Xunit;

public class ThrowTests : SceneTest
{
    Rigidbody Torso => Limb("Torso").GetComponent<Rigidbody>();

    [Fact]
    public void KnifeSticksInWhatItTouchesAndHitsOnce()
    {
        // The second wait checks that a knife stuck in the torso adds no second hit: still one
        // decal, one money and one HitParticles.
        Run("throw Knife 400 300", "wait 1", "wait 1");
        GameObject knife = GameObject.FindGameObjectWithTag("Knife");
        Assert.Equal(Torso.transform, knife.transform.parent);
        Assert.Contains(knife, Object.FindObjectOfType<GameManager>().weaponsSpawned);
        UVPaint.Decal decal = Assert.Single(UVPaint.decals);
        Assert.Equal(new Vector3(0, 1, -1.45f), decal.point);
        Assert.Equal(0.5f, decal.color.r);
        Assert.Equal(1, Money);
        Assert.Equal(10, Torso.velocity.magnitude, 3);
        Assert.Equal(1, Count("HitParticles"));
    }

    [Fact]
    public void EggHitsAndIsGone()
    {
        Run("throw Egg 400 300", "wait 1");
        Assert.Null(GameObject.FindGameObjectWithTag("Egg"));
        Assert.Equal(0.6f, Assert.Single(UVPaint.decals).color.b);
        Assert.Equal(1, Money);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void TomatoSplatsOnceAndIsDestroyed(bool destroyOnHit, bool thereAfterASecond)
    {
        // With destroyOnHit off, the tomato stays for a second, hidden and broken into spinning
        // parts; with it on, it is gone. Either way it is gone after two more seconds, with a
        // single decal left.
        scene.throwables["Tomato"].GetComponent<SplattObject>().destroyOnHit = destroyOnHit;
        Run("throw Tomato 400 300", "wait 1");
        Assert.Equal(0.8f, Assert.Single(UVPaint.decals).color.r);
        Assert.Equal(1, Money);
        Assert.Equal(10, Torso.velocity.magnitude, 3);
        GameObject tomato = GameObject.FindGameObjectWithTag("Tomato");
        Assert.Equal(thereAfterASecond, tomato != null);
        if (tomato)
        {
            SplattObject splatt = tomato.GetComponent<SplattObject>();
            Assert.False(splatt.meshRenderer.enabled);
            Assert.True(splatt.rootFracturedParts.activeSelf);
            foreach (Transform part in splatt.rootFracturedParts.transform) { Assert.NotEqual(Vector3.zero, part.GetComponent<Rigidbody>().angularVelocity); }
        }
        Run("wait 2");
        Assert.Null(GameObject.FindGameObjectWithTag("Tomato"));
        Assert.Single(UVPaint.decals);
    }

    [Fact]
    public void BombArmsOnContactAndDetonatesOnceLater()
    {
        // After one second the bomb is still shown; after one more it is gone, leaving one
        // explosion and one explosion sound.
        Run("throw Bomb 400 300", "wait 1");
        ExplosiveObject bomb = GameObject.FindGameObjectWithTag("Bomb").GetComponent<ExplosiveObject>();
        Assert.True(bomb.meshRenderer.enabled);
        Run("wait 1");
        Assert.Null(GameObject.FindGameObjectWithTag("Bomb"));
        Assert.False(bomb.meshRenderer.enabled);
        Assert.Equal(1, Count("Explosion"));
        Assert.Single(scene.audioSource.oneShots, clip => clip.name == "explosion");
        Assert.Equal(50, Torso.velocity.y, 3);
        // Only the torso's joint is made breakable; LegL keeps an infinite break force.
        Assert.Equal(0, Torso.GetComponent<CharacterJoint>().breakForce);
        Assert.Equal(float.PositiveInfinity, Limb("LegL").GetComponent<CharacterJoint>().breakForce);
    }

    [Fact]
    public void ThrowAtNothingSaysSoAndSpawnsNothing()
    {
        // Execute returns a message instead of null when the point hits nothing. Run asserts null,
        // so this test calls Execute directly.
        Assert.Equal("nothing to hit at 10 10", scene.Execute("throw Knife 10 10"));
        Assert.Null(GameObject.FindGameObjectWithTag("Knife"));
    }
}
