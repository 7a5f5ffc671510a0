/*
 * Declares Purchaser as an empty MonoBehaviour with no members.
 */
using UnityEngine;

public class Purchaser : MonoBehaviour
{
}
