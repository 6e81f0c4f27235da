/*
 * Holds the Image whose fill ButtonCoolDownManager drives as a cooldown indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCoolDown : MonoBehaviour
{
    public Image _coolDown;
}
