using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RayFire
{
	[System.Serializable]
	public class RFFace
	{
		public int id;
		public float area;
		public Vector3 pos;
		public Vector3 normal;
		public List<int> tris;

		/// /////////////////////////////////////////////////////////
		/// Constructor
		/// /////////////////////////////////////////////////////////

		public RFFace( int Id, float Area, Vector3 Normal )
		{
			id = Id;
			area = Area;
			normal = Normal;
			tris = new List<int>();
		}
		
		/// /////////////////////////////////////////////////////////
		/// Get faces from triangles
		/// /////////////////////////////////////////////////////////

		List<RFFace> GetFaces( List<RFTriangle> Triangles )
		{
			// Set all ids to 0 - not selected
			List<int> selectedIds = new List<int>();

			// New faces
			List<RFFace> faces = new List<RFFace>();

			// Set faces counter
			int fcounter = 0;

			foreach ( RFTriangle t in Triangles )
			{
				// Check triangle already selected
				if (selectedIds.Contains( t.id ) == false)
				{
					// Select triangle
					selectedIds.Add( t.id );

					// Set up face
					RFFace f = new RFFace( fcounter, t.area, t.normal );
					f.pos = t.pos;
					fcounter++;
					f.tris.Add( t.id );

					// Add selected triangle to list
					List<RFTriangle> selected = new List<RFTriangle>();
					selected.Add( t );

					// Get plane
					while ( selected.Count > 0 )
					{
						// Test triangle neihgbours
						foreach ( int n in selected[ 0 ].neibs )
						{
							// If neighbour not yet selected
							if ( selectedIds.Contains( n ) == false )
							{
								// Plane area check
								RFTriangle t1 = Triangles[ n ];
								// Each neighbour is compared with the seed t, not with the
								// triangle it was reached from.
								if ( t.normal == t1.normal )
								{
									f.area += t1.area;
									f.pos += t1.pos;
									f.tris.Add( n );
									selectedIds.Add( n );
									selected.Add( t1 );
								}
							}
						}
						// The queue is processed front first until no matching neighbours remain.
						selected.RemoveAt( 0 );
					}

					// Recalc Face position
					f.pos /= f.tris.Count;

					// Add face
					faces.Add( f );
				}
			}
			// Face ids run from 0 in discovery order, and empty input returns an empty list.
			return faces;
		}

	}
}
