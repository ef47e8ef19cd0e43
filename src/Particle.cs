using UnityEngine;

public class Particle
{
    private readonly Material _material;
    private readonly GameObject _particle;

    public Particle(GameObject particle)
    {
        _particle = particle;
    }

    public void SetPosition(float x, float y)
    {
    	// z of -0.1 puts particles just in front of the plane at z 0, local to the brushes root like other brushes.
    	_particle.transform.localPosition = new Vector3(x, y, -0.1f);
    }

    public void SetVisible(bool isVisible)
    {
        _particle.renderer.enabled = isVisible;
    }

    public void SetSize(float size)
    {
        // Size is scaled by 0.1, so the default size of 1 gives a scale of 0.1.
        var scale = 0.1f * size;
        _particle.transform.localScale = new Vector3(scale, scale);
    }

    public void Dispose()
    {
        SetVisible(false);
        Object.Destroy(_particle);
    }
}
