/*
 * Checks the RayFire parts the level uses: RFTriangle.SetTriangles turning a mesh's triangles into
 * world-space records, and the space key first making the rock breakable, then damaging the crate.
 */
using System.Linq;
using RayFire;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 18 and 19: breakable objects, and a mesh's triangles in world space.
/// </summary>
public class RayFireTests
{
    [Fact]
    public void GetTrianglesGivesWorldAreasCentresAndVertexIds()
    {
        var go = new GameObject("Quad");
        go.transform.position = new Vector3(10, 0, 0);
        go.transform.localScale = new Vector3(2, 2, 2);
        // A unit quad as two triangles, scaled by 2 and moved to x = 10; each triangle's local
        // area of 0.5 becomes 0.5 × 2 × 2 = 2 in world space.
        var mesh = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
            triangles = new[] { 0, 2, 1, 2, 3, 1 },
            normals = Enumerable.Repeat(new Vector3(0, 0, -1), 4).ToArray()
        };
        go.AddComponent<MeshFilter>().sharedMesh = mesh;

        var tris = RFTriangle.SetTriangles(go.transform, go.GetComponent<MeshFilter>());

        Assert.Equal(new[] { 0, 1 }, tris.Select(t => t.id));
        Assert.All(tris, t => Assert.Equal(2f, t.area, 4));
        // Centres are world-space vertex means: triangle 0 uses (0,0), (0,1) and (1,0), whose mean
        // (1/3, 1/3) scaled by 2 and shifted by 10 gives (10 + 2/3, 2/3).
        Assert.Equal(new Vector3(10 + 2f / 3, 2f / 3, 0), tris[0].pos);
        Assert.Equal(new Vector3(10 + 4f / 3, 4f / 3, 0), tris[1].pos);
        // Vertex ids keep the mesh's index order, and the normal is the mesh normal unchanged.
        Assert.Equal(new[] { 2, 3, 1 }, tris[1].verts);
        Assert.Equal(new Vector3(0, 0, -1), tris[1].normal);
    }

    [Fact]
    public void SpaceMakesTheTargetBreakableAndDamagesWithinTheRadius()
    {
        Play.Start();
        // The first space press makes the rock a dynamic, runtime-demolished mesh with a
        // rigidbody, and the crate survives until the second press.
        string log = Play.Run("key space");
        RayfireRigid rigid = LevelScene.Rock.GetComponent<RayfireRigid>();
        Assert.Equal((SimType.Dynamic, DemolitionType.Runtime, ObjectType.Mesh), (rigid.simulationType, rigid.demolitionType, rigid.objectType));
        Assert.NotNull(LevelScene.Rock.GetComponent<Rigidbody>());
        Assert.True(LevelScene.Crate != null);
        log += Play.Run("key space");
        Assert.Contains("Crate demolished", log);
        Assert.True(LevelScene.Crate == null);

        Play.Start();
        // With no damage point set, the second press must leave the crate standing.
        LevelScene.Crate.GetComponent<ApplyDamageScript>().damagePoint = null;
        Play.Run("key space", "key space");
        Assert.True(LevelScene.Crate != null);
    }
}
