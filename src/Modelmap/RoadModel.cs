/*
 * Empty component in the Modelmap namespace with no members of its own.
 */
using UnityEngine;

namespace Modelmap
{
	public class RoadModel : MonoBehaviour
	{
	}
}
