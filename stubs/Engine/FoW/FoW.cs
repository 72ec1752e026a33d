// Stand-in for the fog-of-war plug-in (namespace FoW). No fog is drawn; the components keep their
// settings: the fog itself, a unit that sees around it, and a hider of children in the fog.
using UnityEngine;

namespace FoW
{
	public class FogOfWar : MonoBehaviour
	{
	}

	public class FogOfWarUnit : MonoBehaviour
	{
		public float radius = 5f;
		public float angle = 180f;
		public Vector2 offset;          // a struct field, so offset.x can be written in place
	}

	public class ChildrenHideInFog : MonoBehaviour
	{
		public float minFogStrength = 0.2f;
	}
}
