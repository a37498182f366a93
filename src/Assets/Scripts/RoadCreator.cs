/*
 * Builds a flat road mesh along a curve: it samples evenly spaced 2D points from the sibling
 * CurveCreator, places a left and right vertex per point, and stitches each consecutive pair into
 * two triangles. It then rotates the vertices 90 degrees about X, and UpdateRoad sets the texture
 * scale.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class RoadCreator : MonoBehaviour
{
    void Start () 
    {
        UpdateRoad();
    }

    public void UpdateRoad()
    {
		Vector2[] points = GetComponent<CurveCreator>().CalculateEvenlySpacedPoints(spacing, 1);
		GetComponent<MeshFilter>().mesh = CreateRoadMesh(points, false);

		// With tiling 10, 100 points and spacing .05, this gives 2.5, which RoundToInt rounds to
		// 2.
		int textureRepeat = Mathf.RoundToInt(tiling * points.Length * spacing * .05f);
		GetComponent<MeshRenderer>().sharedMaterial.mainTextureScale = new Vector2(1, textureRepeat);
    }
	
	Mesh CreateRoadMesh(Vector2[] points, bool isClosed) {
		Vector3[] verts = new Vector3[points.Length * 2];
		Vector3[] verts_shadow = new Vector3[points.Length * 2];
		Vector2[] uvs = new Vector2[verts.Length];
		// Two triangles per segment; an open path of 5 points has 4 segments, so 24 indices, and
		// closing it adds one wrapping segment.
		int[] tris = new int[2 * (points.Length - 1 + (isClosed ? 1 : 0)) * 3];

		int vertIndex = 0;
		int triIndex = 0;

		for (int i = 0; i < points.Length; i++) {
			Vector2 forward = Vector2.zero;

			// Forward sums the outgoing and incoming directions, so ends of an open path use only
			// one neighbour.
			if (i < points.Length - 1 || isClosed) {
				forward += points[(i + 1) % points.Length] - points[i];
			} 
			if (i > 0 || isClosed)
			{
				forward += points[i] - points[(i - 1 + points.Length) % points.Length];
			}
			forward.Normalize();
			Vector2 left = new Vector2(-forward.y, forward.x);

			verts[vertIndex] = points[i] + left * roadWidth * .5f;
			verts[vertIndex + 1] = points[i] - left * roadWidth * .5f;
			float completionPercent = i/(float)(points.Length-1);
			// v climbs from 0 at the first point to 1 at the middle, then back to 0 at the last.
			float v = 1 - Mathf.Abs(2 * completionPercent - 1);

			uvs[vertIndex + 0] = new Vector2(0, v);
			uvs[vertIndex + 1] = new Vector2(1, v);

			if (i < points.Length - 1 || isClosed) {
				tris[triIndex] = vertIndex;
				// The modulo wraps the last segment of a closed path back to the first vertex
				// pair.
				tris[triIndex + 1] = (vertIndex + 2) % verts.Length;
				tris[triIndex + 2] = vertIndex + 1;

				tris[triIndex + 3] = vertIndex + 1;
				tris[triIndex + 4] = (vertIndex + 2) % verts.Length;
				tris[triIndex + 5] = (vertIndex + 3) % verts.Length;
			}

			vertIndex += 2;
			triIndex += 6;
		}

		Mesh mesh = new Mesh ();
		// Turns the XY points so the road lies flat in the XZ plane.
		Matrix4x4 mat = Matrix4x4.Rotate(Quaternion.Euler(90,0,0));
		for(int i = 0; i < verts.Length; i++)
		{
			verts_shadow[i] = mat.MultiplyPoint3x4(verts[i]);
		}
		mesh.vertices = verts_shadow;
		mesh.triangles = tris; 
		mesh.uv = uvs;

		return mesh;
	}


	[Range(.05f,1.5f)]
	public float spacing = .05f;
	public float roadWidth = 1;
	public bool autoUpdate = true;
	public float tiling = 10;
}
