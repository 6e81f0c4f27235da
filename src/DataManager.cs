/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using Firebase.Database;
using UnityEngine;

public class DataManager : MonoBehaviour
{
}
