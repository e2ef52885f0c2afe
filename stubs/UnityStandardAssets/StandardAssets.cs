// Stand-in for Unity Standard Assets: the player's input and the particle multiplier, both empty.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonUserControl : MonoBehaviour { }
}

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour { }
}
