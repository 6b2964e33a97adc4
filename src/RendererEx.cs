using UnityEngine;

/// <summary>
/// A renderer faded by SmoothCameraAdvanced, and the shader it had before.
/// </summary>
public class RendererEx
{
	public Renderer renderer;
	public Shader shader;
}
