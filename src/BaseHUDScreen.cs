/*
 * Base for HUD screens, with empty virtual InitIn and InitOut hooks for subclasses.
 */
using UnityEngine;

public class BaseHUDScreen : MonoBehaviour
{
    public virtual void InitIn()
    {

    }

    public virtual void InitOut()
    {

    }
}
