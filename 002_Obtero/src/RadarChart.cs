/*
 * Builds a flat fan-shaped mesh from the scores and assigns it to this object's MeshFilter, adding
 * a MeshFilter if there is none. Vertex 0 is the centre, and each score gives one outer vertex at
 * radius score/2, so a score of 1 gives a radius of 0.5.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

public class RadarChart : BaseScript
{
	public List<float> scores = new List<float> {1,1,1,1,1};

	public override void Init ()
	{
		base.Init ();
		Render ();
	}

	public void Render(List<float> scores)
	{
		this.scores = scores;
		Render ();
	}

	public void Render()
	{
		Mesh mesh = new Mesh ();
		
		Vector3[] vertices = new Vector3[scores.Count + 1];
		Vector2[] uv = new Vector2[vertices.Length];
		int[] triangles = new int[scores.Count * 3];

		vertices [0] = new Vector3 (0, 0, 0);
		uv [0] = new Vector2 (0.5f, 0.5f);

		// With five scores, delta is 72 degrees. Point 0 sits at 90 degrees, at the top (0, 0.5).
		// Because x is negated, point 1, at 162 degrees, lands to the right at about (0.48, 0.15).
		float delta = 360f / scores.Count;
		for (int i = 0; i < scores.Count; i++) {
			triangles [i * 3] = 0;
			triangles [i * 3 + 1] = (i + 1);
			// The modulo makes the last triangle close back onto vertex 1.
			triangles [i * 3 + 2] = (i + 1) % scores.Count + 1;

			float radier = Mathf.Deg2Rad * (delta * i + 90);
			Vector3 point = new Vector3 (-Mathf.Cos (radier),
			                                       Mathf.Sin (radier),
			                                       0) * scores [i] / 2;
		
			vertices [i + 1] = point;
			uv [i + 1] = new Vector2 ((point.x + 1) / 2, (point.y + 1) / 2);
		}

		mesh.vertices = vertices;
		mesh.triangles = triangles;

		mesh.uv = uv;
		mesh.RecalculateNormals ();
		// The bounds stay a fixed 2 by 2 box around the centre, whatever the scores are.
		mesh.bounds = new Bounds (vertices [0], new Vector3 (2, 2, 0));

		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		if (mf == null)
		{
			mf = gameObject.AddComponent<MeshFilter>();
		}
		mf.mesh = mesh;
	}
}
