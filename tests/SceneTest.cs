using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new scene through the example's commands.
/// </summary>
public abstract class SceneTest
{
    protected readonly SmashScene scene = new SmashScene();

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) { Assert.Null(scene.Execute(command)); }
    }

    protected static int Money => PlayerPrefs.GetInt("money");

    protected static int Count(string template) => GameObject.FindGameObjectsWithTag(template).Length;

    protected static GameObject Limb(string name) => GameObject.Find(name);

    protected GameObject Weapon(string name) => scene.weapons[name].armoryWeaponObject;

    protected void Hold(float seconds)
    {
        Input.mousePosition = new Vector3(400, 300, 0);
        Input.SetButton("Fire1", true);
        for (int i = 0; i < System.Math.Round(seconds * 30) + 1; i++) { PlayerLoop.Frame(); }
    }

    protected void Release()
    {
        Input.SetButton("Fire1", false);
        PlayerLoop.Frame();
    }

    /// <summary>Every scattered ray lands on a torso this large.</summary>
    protected static void BigTorso() => Limb("Torso").GetComponent<SphereCollider>().radius = 2;

    /// <summary>A 24-bit BMP of the given size in the temp folder.</summary>
    protected static string Image(int width, int height)
    {
        string path = Path.Combine(Path.GetTempPath(), "photo" + width + "x" + height + ".bmp");
        int row = (width * 3 + 3) & ~3;
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            w.Write((byte)'B'); w.Write((byte)'M'); w.Write(54 + row * height); w.Write(0); w.Write(54);
            w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24);
            w.Write(0); w.Write(row * height); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(new byte[row * height]);
        }
        return path;
    }
}
