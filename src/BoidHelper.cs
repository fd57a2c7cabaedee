/*
 * Precomputes 300 unit directions spread nearly evenly over a sphere along a golden-ratio spiral,
 * shared through the static directions array.
 */
using UnityEngine;

public static class BoidHelper
{
	const int numViewDirections = 300;
	public static readonly Vector3[] directions;

	static BoidHelper()
	{
		directions = new Vector3[numViewDirections];

		float goldenRatio = (1 + Mathf.Sqrt(5)) / 2;
		float angleIncrement = Mathf.PI * 2 * goldenRatio;

		for (int i = 0; i < numViewDirections; i++)
		{
			float t = (float)i / numViewDirections;
			// Making 1-2t evenly spaced gives equal z steps, which cut the sphere into bands of
			// equal area.
			float inclination = Mathf.Acos(1 - 2 * t);
			float azimuth = angleIncrement * i;

			float x = Mathf.Sin(inclination) * Mathf.Cos(azimuth);
			float y = Mathf.Sin(inclination) * Mathf.Sin(azimuth);
			float z = Mathf.Cos(inclination);
			directions[i] = new Vector3(x, y, z);
		}
	}
}
