/*
 * Sets the start rotation of every listed particle system from degrees converted to radians, for
 * example 180 to π.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	public class DropSwapParticleComponent : MonoBehaviour {
		public List<ParticleSystem> particleSystemsToRotate = new List<ParticleSystem>();

		public void Rotate(int degree) {
			foreach (ParticleSystem particle in particleSystemsToRotate) {
				var pMain = particle.main;
				pMain.startRotation = degree * Mathf.PI / 180;
			}
		}
	}
}
