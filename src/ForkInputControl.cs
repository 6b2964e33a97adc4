using UnityEngine;

/// <summary>
/// Marks the forklift that SmoothCameraAdvanced looks from.
/// </summary>
public class ForkInputControl : MonoBehaviour
{
}
