/*
 * Component with no members; HudController only holds a reference to it.
 */
using UnityEngine;

public class HudWeeklySaveOff : MonoBehaviour
{
}
