// Stand-in for the game engine's legacy particle emitter: emission while emit is set, ageing and
// moving, the particles handed out as a copy, and OnParticleCollision to the objects they reach.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy, size;
	}

	public class ParticleEmitter : Component
	{
		public bool emit, useWorldSpace = true;
		public float minEnergy = 1, maxEnergy = 1, minEmission = 50, maxEmission = 50, minSize = 0.1f, maxSize = 0.1f;
		List<Particle> list = new List<Particle>();
		float due;
		Vector3 last;

		public Particle[] particles
		{
			get => list.ToArray();
			set => list = new List<Particle>(value);
		}

		internal static void StepAll()
		{
			foreach (var e in Host.Live().SelectMany(g => g.comps.OfType<ParticleEmitter>())) e.Step();
		}

		// Ages and moves the particles, drops the dead, emits new ones, then tells each object
		// whose solid collider holds a particle.
		void Step()
		{
			float dt = Time.deltaTime;
			var here = transform.position;
			var follow = useWorldSpace ? Vector3.zero : here - last;
			last = here;
			for (int i = 0; i < list.Count; i++)
			{
				var p = list[i];
				p.energy -= dt;
				p.position += p.velocity * dt + follow;
				list[i] = p;
			}
			list.RemoveAll(p => p.energy <= 0);
			if (emit)
				for (due += Random.Range(minEmission, maxEmission) * dt; due >= 1; due--)
					list.Add(new Particle
					{
						position = here,
						energy = Random.Range(minEnergy, maxEnergy),
						size = Random.Range(minSize, maxSize)
					});
			var solid = Physics.Solid().Where(c => c.gameObject != gameObject).ToList();
			foreach (var p in list)
				foreach (var c in solid)
					if (Physics.Holds(c, p.position))
						Host.Send(c.gameObject, "OnParticleCollision", gameObject, true, false);
		}
	}
}
