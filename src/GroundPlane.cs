/*
 * Applies the current color scheme to a ground tile: the scheme texture goes on the material, and
 * GroundColor entries color the meshes by index, so GroundColor needs at least as many entries as
 * MeshColors.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundPlane : MonoBehaviour
{
    public MeshRenderer MeshRenderer;
    public List<MeshColor> MeshColors;
    
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void Init()
    {
        ColorData.ColorSchemeData colorScheme =  GameConfiguration.Instance.Color.GetColorScheme();
        // sharedMaterial is the material asset shared by every renderer that uses it, so all tiles
        // get this texture.
        MeshRenderer.sharedMaterial.mainTexture = colorScheme.Texture;
        for (int i =0;i<MeshColors.Count;i++)
        {
            MeshColors[i].SetColor(colorScheme.GroundColor[i]);
        }
    }
}
