using System.Collections;
using UnityEngine;

/// <summary>
/// Material helpers run as coroutines by the cube scripts.
/// </summary>
public static class MaterialToolScript
{
	/// <summary>
	/// Fades the colour of the object's renderer towards the colour of the material over the given
	/// seconds, one step per frame, then assigns the material itself. A duration of zero or less
	/// assigns it at once.
	/// </summary>
	public static IEnumerator FadeOutToAssignedMaterial(GameObject target, Material material, float duration)
	{
		Renderer renderer = target.GetComponent<Renderer>();

		// The fade works on the renderer's own copy, so the shared asset is left untouched.
		Color startColor = renderer.material.color;
		float elapsed = 0.0f;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			renderer.material.color = Color.Lerp(startColor, material.color, Mathf.Clamp01(elapsed / duration));
			yield return null;
		}

		renderer.sharedMaterial = material;
	}
}
