/*
 * Paints every vertex of this object's mesh one color through vertex colors. The first SetColor
 * call swaps the shared mesh for a copy owned by this object, so later recolors never change the
 * original mesh asset or other objects that use it.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshColor : MonoBehaviour
{
    public Color Color;

    private bool m_InitNewMesh = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void SetColor(Color i_Color)
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (m_InitNewMesh)
        {
            meshFilter.sharedMesh = Instantiate(meshFilter.sharedMesh);
            m_InitNewMesh = false;
        }
        Mesh mesh = meshFilter.sharedMesh;
        Color[] newColors = mesh.colors;
        // A mesh with no vertex colors returns an empty array, so a new array with one entry per
        // vertex is made.
        if (newColors.Length != mesh.vertexCount)
        {
            newColors = new Color[mesh.vertexCount];
        }
        for (int i = 0; i < newColors.Length; i++)
        {
            newColors[i] = i_Color;
        }
        // Assigning the array back is required, because mesh.colors returns a copy.
        mesh.colors = newColors;
    }
}
