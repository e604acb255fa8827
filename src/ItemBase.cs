/*
 * An empty component with no members of its own, for items to derive from.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour
{
}
