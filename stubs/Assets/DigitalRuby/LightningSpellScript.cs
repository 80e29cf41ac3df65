// Stand-in for the DigitalRuby ThunderAndLightning store package's LightningSpellScript, a visual
// effect: it keeps the fields the scripts set, whether a spell is being cast and how many casts
// were made.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningSpellScript : MonoBehaviour
    {
        public GameObject SpellStart;
        public float MaxDistance = 15;
        public LayerMask CollisionMask;
        public Vector3 Direction;

        public bool isCasting;
        public int castCount;

        public void CastSpell()
        {
            isCasting = true;
            castCount++;
        }

        public void StopSpell() => isCasting = false;
    }
}
