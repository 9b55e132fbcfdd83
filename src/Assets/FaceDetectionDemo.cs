/*
 * Builds a flat ProBuilder grid at startup, then each frame moves this object along a Perlin-noise
 * path above it and tints blue the grid face whose center is closest, turning the previous one
 * back to white. Start must run first because Update works on target. The field nearest carries
 * the tinted face from one frame to the next so it can be reset.
 */
using UnityEngine;

using ProBuilder2.Common;
using ProBuilder2.MeshOperations;

public class HighlightNearestFace : MonoBehaviour 
{
	pb_Object target;
	pb_Face nearest;

	public float travel = 50f;
	public float speed = .2f;

	void Start()
	{
		// The plane is travel by travel units, split 25 by 25. Perlin noise gives values of about
		// 0 to 1, so Update's destination x and z range over about 0 to 50 when travel is 50.
		target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
		target.transform.position = new Vector3(travel * .5f, 0f, travel * .5f);
		target.ToMesh();
		target.Refresh(RefreshMask.All);
		
		// setup an overhead camera that can accomodate the plane
		Camera cam = Camera.main;
		cam.transform.position = new Vector3(25f, 40f, 0f);
		cam.transform.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
	}

	void Update()
	{
		float perlinTime =  (Time.time * speed);
		Vector3 destination = new Vector3(Mathf.PerlinNoise(perlinTime, perlinTime) * travel, 2f, Mathf.PerlinNoise(perlinTime + 1f, perlinTime + 1f) * travel);
		transform.position = destination;

		if(target == null)
		{
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}
		
		// Face centers are computed from the mesh's local vertices, so the moving position is put
		// into the plane's local space before distances are compared.
		Vector3 localObjPos = target.transform.InverseTransformPoint(transform.position);
		// Clearing last frame's face before the search keeps at most one face blue.
		if(nearest != null)
			target.SetFaceColor(nearest, Color.white);
		
		int n = target.faces.Length;

		float distance = Mathf.Infinity;
		nearest = target.faces[0];

		// Linear scan over every face. Because the test is a strict less-than, a tie keeps the
		// earlier face.
		for(int i = 0; i < n; i++)
		{
			float dist = Vector3.Distance(localObjPos, FaceCenter(target, target.faces[i]) );
			
			if(dist < distance)
			{
				distance = dist;
				nearest = target.faces[i];
			}
		}
		
		target.SetFaceColor(nearest, Color.blue);
		// Pushes the changed face colors to the rendered mesh.
		target.RefreshColors();
	}
	
	// very unoptimized - a friendly reminder to run your code and process as much as 
	// possible outside of Update!
	Vector3 FaceCenter(pb_Object pb, pb_Face face)
	{
		Vector3[] vertices = pb.vertices;
		Vector3 center = Vector3.zero;
		
		foreach(int i in face.distinctIndices)
		{
			center.x += vertices[i].x;
			center.y += vertices[i].y;
			center.z += vertices[i].z;
		}
		
		float count = face.distinctIndices.Length;
		
		center.x /= count;
		center.y /= count;
		center.z /= count;
		
		return center;
	}
}
