using UnityEngine;
using Zenject;

/// <summary>
/// Confetti hook.
/// </summary>
public class SpectrumConfettiHook : MonoBehaviour
{
	public ParticleAnimator[] particles;

	/// <summary>
	/// Update every frame
	/// </summary>
	void Update()
	{
		// The object stays while any particle animator still exists, and is destroyed once all of
		// them have gone or if the array is empty.
		bool readyToDestroy = true;
		foreach (ParticleAnimator p in particles) 
		{
			if (p != null) 
			{
				readyToDestroy = false;
				break;
			}
		}

		if (readyToDestroy) 
		{
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Clear the confetti drop
	/// </summary>
	public void Clear()
	{
		// Removes the confetti straight away, without waiting for the particles.
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Factory for SpectrumConfettiHook
	/// </summary>
	public class Factory : GameObjectFactory<SpectrumConfettiHook>
	{}
}
