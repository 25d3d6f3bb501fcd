/*
 * Colors the side wall meshes of a ground tile from the current color scheme and gives each a
 * random height.
 */
using System.Collections.Generic;
using UnityEngine;


public class GroundWall : MonoBehaviour
{
    public List<MeshColor> MeshColors;
    
    public MKRangeValue Position;
    
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void Init()
    {
        ColorData.ColorSchemeData colorScheme =  GameConfiguration.Instance.Color.GetColorScheme();
        for (int i =0;i<MeshColors.Count;i++)
        {
            // The modulo cycles through SideColors, e.g. 5 meshes with 2 colors get colors 0, 1,
            // 0, 1, 0.
            MeshColors[i].SetColor(colorScheme.SideColors[i%colorScheme.SideColors.Count]);
            // Each mesh reads Position.Value separately, so each gets its own random y while
            // keeping its x and z.
            MeshColors[i].transform.localPosition = new Vector3(MeshColors[i].transform.localPosition.x, Position.Value, MeshColors[i].transform.localPosition.z);
        }
    }
}
