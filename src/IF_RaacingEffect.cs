/// <summary>
/// Takes an effect kind to apply for remainTime, with any count of values.
/// </summary>
public interface IF_RaacingEffect
{
	void SetracingEffect(eRacingEffectObject effectType, float remainTime, params float[] values);
}
