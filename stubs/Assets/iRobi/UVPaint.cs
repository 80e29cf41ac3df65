// Stand-in for the iRobi UVPaint store package, a decal renderer: Create records each decal in a
// list the host can read, and nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace iRobi
{
    public static class UVPaint
    {
        public class Decal
        {
            public GameObject target;
            public Vector3 point;
            public Quaternion rotation;
            public Texture2D texture;
            public float size;
            public Color color;
        }

        public static readonly List<Decal> decals = new List<Decal>();

        static Color decalColor = new Color(1, 1, 1);

        public static float DecalSize(float size) => size;

        /// <summary>Later decals take this colour.</summary>
        public static void DecalColor(Color color) => decalColor = color;

        public static void Create(GameObject target, Vector3 point, Quaternion rotation, Texture2D texture, float size)
        {
            decals.Add(new Decal { target = target, point = point, rotation = rotation, texture = texture, size = size, color = decalColor });
        }
    }
}
