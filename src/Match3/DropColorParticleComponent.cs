/*
 * Tints a list of particle systems to match one of the six plain drop colors, giving every listed
 * system the same start color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
	public class DropColorParticleComponent : MonoBehaviour
	{
		public List<ParticleSystem> particleSystemsToColor = new List<ParticleSystem>();

		public Color color1;
		public Color color2;
		public Color color3;
		public Color color4;
		public Color color5;
		public Color color6;

		public void SetColor(DropType dropType)
		{
			foreach (ParticleSystem particleSystem in particleSystemsToColor)
			{
				// Non-color drop types fall to default and leave each system's start color
				// unchanged. An empty list makes the call do nothing.
				switch (dropType)
				{
					case DropType.Color1:
						particleSystem.startColor = color1;	
						break;
				
					case DropType.Color2:
						particleSystem.startColor = color2;	
						break;

					case DropType.Color3:
						particleSystem.startColor = color3;	
						break;
			
					case DropType.Color4:
						particleSystem.startColor = color4;	
						break;

					case DropType.Color5:
						particleSystem.startColor = color5;	
						break;

					case DropType.Color6:
						particleSystem.startColor = color6;	
						break;
					default:
						break;
				}
			}
		}
	}
}
