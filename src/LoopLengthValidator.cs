/*
 * Accepts only loop lengths greater than zero, rejecting zero and negatives.
 */
using UnityEngine;

public class LoopLengthValidator : FloatInputValidator
{
	public override bool Validate(float value)
	{
		return value > 0;
	}
}
