// Stand-in for Unity Standard Assets: the player's input, the particle multiplier and the car's user control, all empty.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonUserControl : MonoBehaviour { }
}

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour { }
}

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarUserControl : MonoBehaviour { }
}
