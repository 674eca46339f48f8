/*
 * Builds one RFTriangle per mesh triangle, carrying its world-space area and centroid, the mesh
 * normal of its first vertex and its three vertex indexes. SetTriangles just passes a MeshFilter's
 * shared mesh to GetTriangles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RayFire
{
	[System.Serializable]
	public class RFTriangle
	{
		public int          id;
		public float        area;
		public Vector3      normal;
		public Vector3      pos;
		public List<int>    verts;
		public List<int>    neibs;

		/// /////////////////////////////////////////////////////////
		/// Constructor
		/// /////////////////////////////////////////////////////////

		public RFTriangle( int Id, float Area, Vector3 Normal, Vector3 Pos, List<int> Verts )
		{
			id     = Id;
			area   = Area;
			normal = Normal;
			pos    = Pos;
			verts  = Verts;
			neibs  = new List<int>();
		}

		/// /////////////////////////////////////////////////////////
		/// Set from MeshFliter
		/// /////////////////////////////////////////////////////////

		public static List<RFTriangle> SetTriangles( Transform tm, MeshFilter mf )
		{
			return GetTriangles( mf.sharedMesh, tm );
		}

		/// /////////////////////////////////////////////////////////
		/// Get data from mesh
		/// /////////////////////////////////////////////////////////

		public static List<RFTriangle> GetTriangles( Mesh mesh, Transform tm )
		{
			// Get triangles
			List<RFTriangle> tris = new List<RFTriangle>();
			// Indexes come in groups of three, so triangle k reads entries 3k to 3k+2 and gets id
			// k, which equals its position in the returned list.
			for ( int i = 0; i < mesh.triangles.Length; i += 3 )
			{
				// Get indexes
				int vId0 = mesh.triangles[i + 0];
				int vId1 = mesh.triangles[i + 1];
				int vId2 = mesh.triangles[i + 2];

				// Point coords
				Vector3 v0 = tm.TransformPoint( mesh.vertices[vId0] );
				Vector3 v1 = tm.TransformPoint( mesh.vertices[vId1] );
				Vector3 v2 = tm.TransformPoint( mesh.vertices[vId2] );

				// Triangle Area
				Vector3 cross = Vector3.Cross( v0 - v1, v0 - v2 );
				float   area  = cross.magnitude * 0.5f;

				// Triangle pivot position
				Vector3 pos = ( v0 + v1 + v2 ) / 3;

				// Triangle id
				int id = i / 3;

				// Add triangle
				RFTriangle tri = new RFTriangle( id, area, mesh.normals[vId0], pos, new List<int> { vId0, vId1, vId2 } );
				tris.Add( tri );
			}
			return tris;
		}
	}
}
