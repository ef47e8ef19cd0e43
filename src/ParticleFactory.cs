/*
 * Pools the particle objects of one brush. _particles holds the live ones and _particlesCache
 * holds hidden ones kept for reuse, so shrinking and then growing the count reuses objects instead
 * of creating new ones. All particles share one Material copied from the prefab, so sharpness and
 * color are set once on it. Size and visibility are applied to each particle and remembered for
 * particles added later. UpdateParticlePositions places the particles at new random spots around a
 * center each time it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleFactory
{
    readonly GameObject _prefab;

    public readonly Material ParticleMaterial;

    float _brushSize;
    float _particleSize;
    bool _isVisible;

    readonly Stack<Particle> _particles = new Stack<Particle>();
    readonly Stack<Particle> _particlesCache = new Stack<Particle>();

    public ParticleFactory(GameObject prefab)
    {
        _prefab = prefab;
        ParticleMaterial = new Material(_prefab.renderer.sharedMaterial);
    }

    public void UpdateParticlesCount(float particlesCount)
    {
        // Rounds the requested count and moves the difference between the stacks: going from 5
        // live to 3.6 rounds to 4, giving delta -1, so one particle is hidden and cached; a delta
        // of 0 removes nothing.
        int roundCount = Mathf.RoundToInt(particlesCount);
        int deltaCount = roundCount - _particles.Count;

        if (deltaCount > 0)
        {
            AddParticles(deltaCount);
        }
        else
        {
            RemoveParticles(-deltaCount);
        }
    }

    void RemoveParticles(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // count must not be larger than the live stack, since Stack.Pop throws on an empty
            // stack.
            var particle = _particles.Pop();
            particle.SetVisible(false);
            _particlesCache.Push(particle);
        }
    }

    void AddParticles(int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (_particlesCache.Count > 0)
            {
                RestoreCachedParticle();
            }
            else
            {
                CreateParticle();
            }
        }
    }

    void RestoreCachedParticle()
    {
       InitializeParticle(_particlesCache.Pop());
    }

    void CreateParticle()
    {
        var particleObject = (GameObject)GameObject.Instantiate(_prefab);
        // Each new instance uses ParticleMaterial, so settings made on the material reach it
        // without any per-particle work.
        particleObject.renderer.sharedMaterial = ParticleMaterial;
        particleObject.transform.parent = TrackRenderer.Instance.BrushesRoot;

        var particle = new Particle(particleObject);
        InitializeParticle(particle);
    }

    /// <summary>
    /// Applies the remembered visibility and size, so a new or reused particle matches the others.
    /// </summary>
    void InitializeParticle(Particle particle)
    {
        particle.SetVisible(_isVisible);
        particle.SetSize(_particleSize);
        _particles.Push(particle);
    }

    public void SetSharpness(float sharpness)
    {
        ParticleMaterial.SetFloat("_sharpness", sharpness);
    }


    public void SetColor(RgbaColor color)
    {
        ParticleMaterial.SetColor("_color", UnityUtility.ToColor(color));
    }

    public void SetParticleSize(float size)
    {
        _particleSize = size;

        foreach (var particle in _particles)
        {
            particle.SetSize(size);
        }
    }

    public void Dispose()
    {
        foreach (var particle in _particles)
        {
            particle.Dispose();
        }

        foreach (var particle in _particlesCache)
        {
            particle.Dispose();
        }

        // The particles are disposed before the shared material is destroyed.
        UnityEngine.Object.Destroy(ParticleMaterial);
    }

    public void UpdateParticlePositions(float brushSize, float xCenter, float yCenter, float distance)
    {
        // The radius is distance plus MathUtility.GetGaussianRandom scaled by half the brush size:
        // with brush size 2 and distance 1, a draw of 0.5 gives r = 1.5. The angle is uniform over
        // a full turn in radians.
        float sigma = 0.5f * brushSize;

        foreach (var particle in _particles)
        {
            float theta = UnityEngine.Random.Range(0.0f, 6.2831855f);
            float r = distance + sigma * MathUtility.GetGaussianRandom();

            float x = r * Mathf.Cos(theta);
            float y = r * Mathf.Sin(theta);

            particle.SetPosition(xCenter + x, yCenter + y);
        }
    }

    public void UpdateVisible(bool isVisible)
    {
        _isVisible = isVisible;

        foreach (var particle in _particles)
        {
            particle.SetVisible(isVisible);
        }
    }
}
