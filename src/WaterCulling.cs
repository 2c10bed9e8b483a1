/*
 * Empty component marked to also run in edit mode.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[ExecuteInEditMode]
public class WaterCulling : MonoBehaviour
{
}
