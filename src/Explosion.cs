using UnityEngine;

public class Explosion : MonoBehaviour
{
	// Set by Entity. A rainbow explosion keeps its own colours instead of the entity's tint.
	public bool rainbowExplosion;
}
