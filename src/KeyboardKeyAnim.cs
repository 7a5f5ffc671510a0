using UnityEngine;

/// <summary>
/// A pressed key shrinks for a moment and then returns to its own scale.
/// </summary>
public class KeyboardKeyAnim : MonoBehaviour
{
	const float fAnimLength = 0.2f;
	const float fPressedScale = 0.8f;

	float fAnimTime = 0.0f;
	Vector3 vStartScale;

	public void AnimKey()
	{
		if (fAnimTime <= 0.0f)
		{
			vStartScale = transform.localScale;
		}

		fAnimTime = fAnimLength;
		transform.localScale = vStartScale * fPressedScale;
	}

	void Update()
	{
		if (fAnimTime > 0.0f)
		{
			fAnimTime -= Time.deltaTime;

			if (fAnimTime <= 0.0f)
			{
				transform.localScale = vStartScale;
			}
		}
	}
}
