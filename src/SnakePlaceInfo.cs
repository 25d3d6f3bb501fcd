using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the place table.
/// </summary>
public class SnakePlaceInfo : MonoBehaviour
{
    public Text Name;
    public Text Place;
    public PrizeData Prize;
    public GameObject BackgroundActive;

    [System.Serializable]
    public class PrizeData
    {
        public GameObject Root;
        public Text Prize;
    }
}
