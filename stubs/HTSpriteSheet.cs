/*
 * Stands in for HTSpriteSheet, a sprite-sheet effect renderer from the asset store: only the size
 * the game sets. Nothing is drawn.
 */
using UnityEngine;

public class HTSpriteSheet : MonoBehaviour
{
	public Vector3 size = new Vector3(1f, 1f, 1f);
}
