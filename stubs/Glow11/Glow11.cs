// Stand-in for Glow11: the glow camera effect, switched on and off by the game.
using UnityEngine;

namespace Glow11
{
	public class Glow11 : MonoBehaviour
	{
	}
}
