using UnityEngine;

/// <summary>
/// One cell of the hero carousel (CSHeroTable): the depth its hero texture drops back to when
/// another hero is chosen, and the scale of a hero that is not in the centre.
/// </summary>
public class CSHeroItem : MonoBehaviour
{
	public float downScale = 0.4f;
	public int depth = 1;
}
