/*
 * Rebuilds a ribbon trail mesh every frame from the object's recent positions. A new section is
 * recorded when the object moves more than minDistance from the newest one, and sections older
 * than time seconds are dropped. Each section becomes a pair of vertices height apart along its up
 * direction. Colour and the U coordinate fade with age from startColor to endColor. Vertices are
 * converted to the object's current local space, so this object's MeshFilter draws them where they
 * were recorded.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(MeshFilter))]
public class cTrail : MonoBehaviour
{

	/// <summary>
	/// When set, the recorded position is shifted by faceUpwardsPositionOffset and the ribbon
	/// extends along the object's right axis instead of its up axis.
	/// </summary>
	[HideInInspector]
	public bool faceUpwards = false;

	private Mesh m_Mesh;	

	public float height = 2.0f;
	public float time = 2.0f;

	private Vector3 faceUpwardsPositionOffset = new Vector3(-0.08f, 0.0f, 0.0f);

	public float minDistance = 0.1f;
	
	public Color startColor = Color.white;
	public Color endColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);
	
	/// <summary>
	/// Newest section first: new ones are inserted at index 0 and expired ones are removed from the
	/// end.
	/// </summary>
	private List<sTronTrailSection> sections = new List<sTronTrailSection>();

	private Vector3 VECTOR_UP = Vector3.up;
	private Vector3 VECTOR_RIGHT = Vector3.right;

	/// <summary>
	/// A reused scratch value; because it is a struct, each Insert stores a copy.
	/// </summary>
	private sTronTrailSection newTrailSection = new sTronTrailSection();
	
	/// <summary>
	/// These lists are cleared and refilled every frame, then handed to the mesh.
	/// </summary>
	private List<Vector3> vertices = new List<Vector3>();
	private List<Color> colors = new List<Color>();
	private List<Vector2> uv = new List<Vector2>();
	private List<int> triangles = new List<int>();

  private struct sTronTrailSection
  {
    public Vector3 point;
    public Vector3 upDir;
    public float time;
  };

  void Start()
	{
    m_Mesh = GetComponent<MeshFilter>().mesh;
  }
	
	void LateUpdate()
	{
    Vector3 position = this.transform.position;
		if (faceUpwards)
		{
			position += faceUpwardsPositionOffset;
		}

		float time = Time.time;

    int numSections = sections.Count;
    // Drops the oldest sections while they are more than time seconds old.
    while (numSections > 0 && time > sections[numSections - 1].time + this.time)
    {
      sections.RemoveAt(numSections - 1);
      --numSections;
    }

    // Compares squared distances, so with minDistance 0.1 a move counts once its squared length
    // exceeds 0.01.
    if (numSections == 0 || (sections[0].point - position).sqrMagnitude > minDistance * minDistance)
    {
      newTrailSection.point = position;
      if (faceUpwards)
      {
        newTrailSection.upDir = transform.TransformDirection(VECTOR_RIGHT);
      }
      else
      {
        newTrailSection.upDir = transform.TransformDirection(VECTOR_UP);
      }
      newTrailSection.time = time;
      sections.Insert(0, newTrailSection);
      numSections++;
    }

    // The mesh is cleared before the early return, so a trail with fewer than two sections shows
    // nothing.
    m_Mesh.Clear();

    if (numSections < 2)
      return;

    vertices.Clear();
    colors.Clear();
    uv.Clear();
    triangles.Clear();

    Matrix4x4 worldToLocal = transform.worldToLocalMatrix;

    Color currentColor;
    currentColor.r = 0.0f;
    currentColor.g = 0.0f;
    currentColor.b = 0.0f;

    Color deltaColor = endColor - startColor;

    Vector3 currentUV;
    currentUV.x = 0.0f;
    currentUV.y = 0.0f;
    currentUV.z = 0.0f;

    int indexOffset;
    for (int loop = 0; loop < numSections; loop++)
    {
      float lerpValue = 0.0f;

      indexOffset = loop * 2;

      // The newest section always keeps lerp 0 and startColor. For an older one with time 2 and an
      // age of 0.5 seconds, lerp is 0.25.
      if (loop != 0)
      {
        lerpValue = (time - sections[loop].time) / this.time;

        if (lerpValue < 0.0f)
        {
          lerpValue = 0.0f;
        }
        else if (lerpValue > 1.0f)
        {
          lerpValue = 1.0f;
        }
      }

      vertices.Add(worldToLocal.MultiplyPoint3x4(sections[loop].point));
      vertices.Add(worldToLocal.MultiplyPoint3x4(sections[loop].point + (sections[loop].upDir * height)));

      currentUV.x = lerpValue;
      currentUV.y = 0.0f;
      uv.Add(currentUV);

      currentUV.y = 1.0f;
      uv.Add(currentUV);

      currentColor.r = startColor.r + deltaColor.r * lerpValue;
      currentColor.g = startColor.g + deltaColor.g * lerpValue;
      currentColor.b = startColor.b + deltaColor.b * lerpValue;
      currentColor.a = startColor.a + deltaColor.a * lerpValue;

      colors.Add(currentColor);
      colors.Add(currentColor);
    }

    // Reduces to numSections - 1 quads, one per adjacent pair; 4 sections give 3 quads and 6
    // triangles.
    int length = (((numSections - 1) * 2) * 3) / 6;
    for (int loop = 0; loop < length; ++loop)
    {
      indexOffset = loop * 2;

      // Vertices come in pairs (base, top), so each quad spans indices i to i+3 and is split into
      // triangles (i, i+1, i+2) and (i+2, i+1, i+3).
      triangles.Add(indexOffset);
      triangles.Add(indexOffset + 1);
      triangles.Add(indexOffset + 2);

      triangles.Add(indexOffset + 2);
      triangles.Add(indexOffset + 1);
      triangles.Add(indexOffset + 3);
    }

    m_Mesh.SetVertices(vertices);
    m_Mesh.SetColors(colors);
    m_Mesh.SetUVs(0, uv);
    m_Mesh.SetTriangles(triangles, 0);
	}

	public void Clear()
	{
    // Sections are emptied only once Start has fetched the mesh; the mesh itself is rebuilt on the
    // next LateUpdate.
    if (m_Mesh != null)
    {
      while(sections.Count > 0)
      {
        sections.RemoveAt(0);
      }
    }
  }
};
