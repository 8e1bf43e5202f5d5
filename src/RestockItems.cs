/*
 * Declares an empty internal class with no members.
 */
using UnityEngine;

internal class RestockItems {
}
