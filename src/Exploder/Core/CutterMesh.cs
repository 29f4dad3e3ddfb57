/*
 * Pairs a Mesh with a centroid; copying this struct shares the Mesh object but copies the Vector3.
 */
using UnityEngine;

namespace Exploder.Core {
	using Mesh = UnityEngine.Mesh;
	using Vector3 = UnityEngine.Vector3;

	public struct CutterMesh {
		public Mesh mesh;
		public Vector3 centroid;
	}
}
