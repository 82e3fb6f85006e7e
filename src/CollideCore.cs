/*
 * Shatters a mesh object into small wedge-shaped pieces. Execute drops targets outside the play
 * box, turns off the target's collider and walks a sample of its triangles. For each sampled
 * triangle, CreateMeshPiece takes an object from TrashMan.spawn and rebuilds its mesh as a wedge,
 * then CalculateMeshTangents adds tangents. The target is destroyed once every piece has been
 * made. ExplodeCore also uses IsInvalidPos as its play-area test.
 */
using UnityEngine;

public class CollideCore : MonoBehaviour
{
	/// <summary>
	/// Returns true when any component is NaN or the point leaves the box |x| ≤ 6, 0 ≤ y ≤ 7.5, |z|
	/// ≤ 6. For example, (0, 8, 0) and (0, -0.1, 0) are invalid, while (5, 7.5, -6) is valid.
	/// </summary>
	public static bool IsInvalidPos(Vector3 pos)
	{
		if (float.IsNaN (pos.x) || float.IsNaN (pos.y) || float.IsNaN (pos.z)) {
			return true;
		}
		if (Mathf.Abs (pos.x) > 6 || pos.y > 7.5f || pos.y < 0 || Mathf.Abs (pos.z) > 6) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Execute the specified target.
	/// </summary>
	/// <param name="target">Target.</param>
	public static void Execute(Transform target) {
		Vector3 transPos = target.position;
		if (IsInvalidPos (transPos)) {
			Destroy (target.gameObject);
			return;
		}
		
		Mesh mesh = target.GetComponent<MeshFilter>().mesh;
		Vector3[] verts = mesh.vertices;
		Vector3[] normals = mesh.normals;
		int[] triangles = mesh.triangles;
		Vector2[] uvs = mesh.uv;
		int idx = 0;

		// Destroy only takes effect at the end of the frame, so the collider is turned off here to
		// keep the pieces spawned at this spot from hitting it.
		target.GetComponent<Collider> ().enabled = false; 
		GameObject prefab = (GameObject)Resources.Load("MeshPiecePrefab");
		Renderer renderer = target.GetComponent<Renderer>();
		// Steps 12 indices, so only every fourth triangle yields a piece; a 36-index cube mesh
		// gives pieces for i = 0, 12 and 24.
		for(int i=0;i<triangles.Length;i+=3*4){
			int vLen = verts.Length;
			// An out-of-range index ends the whole loop rather than skipping the face; pieces
			// already made are kept.
			if (vLen <= triangles[i] || vLen <= triangles[i+1] || vLen <= triangles[i+2]) {
				break;
			}
			int uvLen = uvs.Length;
			// A mesh with no UV array stops here on the first face and yields no pieces.
			if (uvLen <= triangles[i] || uvLen <= triangles[i+1] || uvLen <= triangles[i+2]) {
				break;
			}
			
			Vector3 faceNormal = (normals[triangles[i]]+normals[triangles[i+1]]+normals[triangles[i+2]]).normalized;
			// The averaged normal has unit length, so this only rejects it when it is NaN (the
			// three normals cancel out) or has y < 0; downward-facing faces give no piece.
			if(IsInvalidPos(faceNormal)) continue;
			Vector3 bounds = renderer.bounds.size;
			// The depth is 30% of the mean bounds size, capped at the smallest dimension. A 1×1×1
			// object gives 0.3, and a 2×2×0.1 slab gives min(0.41, 0.1) = 0.1.
			float extrudeSize = ((bounds.x+bounds.y+bounds.z)/3)*0.3f;
			extrudeSize = Mathf.Min(new float[]{bounds.x,bounds.y,bounds.z,extrudeSize});
			// The vertices stay in the source mesh's local space, but the piece is spawned with
			// Quaternion.identity, so the source's rotation is not carried over.
			CreateMeshPiece(prefab,extrudeSize,target.transform.position,renderer.material,idx,faceNormal,verts[triangles[i]], verts[triangles[i+1]], verts[triangles[i+2]],
			                uvs[triangles[i]], uvs[triangles[i+1]], uvs[triangles[i+2]]);
			idx++;
			//特殊处理边界面
			if(target.tag=="Respawn" || target.tag=="Explodable2"){
				// Together with the regular 12, these tags advance 96 indices (32 triangles) per
				// piece.
				i+=4*21;
			}
		}
		
		Destroy(target.gameObject);
	}

	/// <summary>
	/// Builds four triangles: the source face, plus three sides that join each edge to the face
	/// centroid pushed extrudeSize against the normal.
	/// </summary>
	static void CreateMeshPiece(GameObject prefab,float extrudeSize,Vector3 pos,Material mat,int index,Vector3 faceNormal,Vector3 v1,Vector3 v2,Vector3 v3,Vector2 uv1,Vector2 uv2,Vector2 uv3)
	{
		GameObject go = TrashMan.spawn (prefab,pos,Quaternion.identity);
		if (go == null)
			return;
		go.tag = "Explodable";
		go.GetComponent<Renderer>().material = mat;

		Mesh newMesh = go.GetComponent<MeshFilter>().mesh;

		go.transform.position = pos;

		Vector3 center = (v1 + v2 + v3)/3;
		center = center + (-faceNormal) * extrudeSize;
		
		// these are the new verts that can make up 4 tris instead of one
		
		Vector3[] verts = new Vector3[12];
		int[] tris = new int[12];
		Vector2[] uvs = new Vector2[12];
		
		verts[0] = v1;
		verts[1] = v2;
		verts[2] = v3;
		verts[3] = v1;
		verts[4] = v2;
		verts[5] = center;
		verts[6] = v1;
		verts[7] = v3;
		verts[8] = center;
		verts[9] = v2;
		verts[10] = v3;
		verts[11] = center;
		
		// make sure the mesh is flat and has no smoothing on the edges
		tris[0] = 0;
		tris[1] = 1;
		tris[2] = 2;
		tris[3] = 5;
		tris[4] = 4;
		tris[5] = 3;
		
		tris[6] = 6;
		tris[7] = 7;
		tris[8] = 8;
		tris[9] = 11;
		tris[10] = 10;
		tris[11] = 9;
		
		// just do a basic uv map, 
		//提供顶点贴图坐标，三顶点对应UV坐标相同(因为重新计算了center)
		uvs [0] = uv1;
		uvs [1] = uv2;
		uvs [2] = uv3;
		uvs [3] = uv1;
		uvs [4] = uv2;
		uvs [5] = uv3;
		uvs [6] = uv1;
		uvs [7] = uv3;
		uvs [8] = uv3;
		uvs [9] = uv1;
		uvs [10] = uv2;
		uvs [11] = uv1;
		
		// apply the data to the mesh
		newMesh.vertices = verts;
		newMesh.uv = uvs;
		newMesh.triangles = tris;

		newMesh.RecalculateBounds();
		newMesh.RecalculateNormals();
		// Runs after RecalculateNormals because it reads mesh.normals.
		CalculateMeshTangents (newMesh);

		MeshCollider collider = go.GetComponent<MeshCollider> ();
		if (collider != null) {
			collider.sharedMesh = newMesh;
			collider.convex = true;
		}
	}

	/*
	 * 计算顶点的切线向量，即法向量和切线向量具有垂直的关系：http://answers.unity3d.com/questions/7789/calculating-tangents-vector4.html
	 * 1.计算每个三角面triangle的切线tangent:(ps:计算切线的另外一个方法是利用三角面之间positon-UV变化的关系)
	 * 2.投影每个triangle的切线，计算三角形顶点(对应三个切线)
	 * 3.归一化处理，确定切线向量
	 */ 
	static void CalculateMeshTangents(Mesh mesh)
	{
		//speed up math by copying the mesh arrays
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = mesh.uv;
		Vector3[] normals = mesh.normals;
		
		//variable definitions
		int triangleCount = triangles.Length;
		int vertexCount = vertices.Length;
		
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];
		
		Vector4[] tangents = new Vector4[vertexCount];
		
		// A triangle is three indices, so every triangle adds to the sums of its vertices.
		for (long a = 0; a < triangleCount; a += 3)
		{
			// triangle -> vertex
			long faceVBase = triangles[a+0];
			long faceVBase1 = triangles[a+1];
			long faceVBase2 = triangles[a+2];
			
			Vector3 v1 = vertices[faceVBase];
			Vector3 v2 = vertices[faceVBase1];
			Vector3 v3 = vertices[faceVBase2];
			
			Vector2 w1 = uv[faceVBase];
			Vector2 w2 = uv[faceVBase1];
			Vector2 w3 = uv[faceVBase2];
			
			//计算切线(方法1)：利用UV变化关系
			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;
			
			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;
			
			// r is the inverse of the UV determinant; sdir and tdir are the directions of
			// increasing u and v in model space.
			float r = 1f / (s1 * t2 - s2 * t1);
			Vector3 sdir = new Vector3 ((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			
			Vector3 tdir = new Vector3 ((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
			
			tan1[faceVBase] += sdir;
			tan1[faceVBase1] += sdir;
			tan1[faceVBase2] += sdir;
			tan2[faceVBase] += tdir;
			tan2[faceVBase1] += tdir;
			tan2[faceVBase2] += tdir;
		}
		
		for (int a = 0; a < vertexCount; ++a)
		{
			Vector3 n = normals [a];
			Vector3 t = tan1 [a];
			
			//计算切线向量
			Vector3.OrthoNormalize (ref n, ref t);
			tangents [a].x = t.x;
			tangents [a].y = t.y;
			tangents [a].z = t.z;
			
			// w is the handedness: -1 when the summed v-direction opposes cross(n, t), so that
			// cross(n, t) * w rebuilds the bitangent.
			tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
		}
		
		mesh.tangents = tangents;
	}
}
