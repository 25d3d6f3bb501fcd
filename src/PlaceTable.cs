/*
 * Draws the race standings as a scrollable list. Each table update destroys and rebuilds every
 * row. The content height is sized to fit, each row is placed by its place number, prizes are
 * marked, and the player's row is highlighted and scrolled into view. updateDraw expects at most
 * one player row and a place value for every entry.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlaceTable : MonoBehaviour
{
    public RectTransform ScrollView;
    public GameObject ItemInfoPrefab;
    public float IndentBegin;
    public float IndentItemBetween;
    public float IndentEnd;

    void Start()
    {
        updateDraw(GameConfiguration.Instance.PlaceTableData.PlaceInfos);
        PlaceTableData.UpdatedListeners += updatedTable;
    }

    private void OnDestroy()
    {
        PlaceTableData.UpdatedListeners -= updatedTable;
    }

    private void updateDraw(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        transform.RemoveAllChild();
        // For example, 10 entries with spacing 50, begin 20 and end 20 give a height of 540.
        float height = i_PlaceInfos.Count * IndentItemBetween + IndentBegin + IndentEnd;
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, height);
        Vector2 playerSnakeInfoPosition = new Vector2();
        foreach (PlaceTableData.PlaceInfoData placeInfo in i_PlaceInfos)
        {
            GameObject itemObject =  GameObject.Instantiate(ItemInfoPrefab, transform);
            // Position comes from Place, not list order. Place 0 sits at -IndentBegin and place k
            // sits k spacings lower.
            itemObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, - placeInfo.Place * IndentItemBetween - IndentBegin);

            SnakePlaceInfo snakePlaceInfo = itemObject.GetComponent<SnakePlaceInfo>();
            snakePlaceInfo.Name.text = placeInfo.Snake.Name;
            // Shown one-based, so place 0 reads 1.
            snakePlaceInfo.Place.text = string.Empty + ( placeInfo.Place + 1);
            if (placeInfo.Place < GameConfiguration.Instance.PlaceData.Prizes.Count)
            {
                snakePlaceInfo.Prize.Root.SetActive(true);
                snakePlaceInfo.Prize.Prize.text = string.Format("+{0}", GameConfiguration.Instance.PlaceData.Prizes[placeInfo.Place]);
            }
            else
            {
                snakePlaceInfo.Prize.Root.SetActive(false);
            }
            snakePlaceInfo.BackgroundActive.SetActive(placeInfo.Snake.TypeSnake == Snake.SnakeType.Player);
            if(placeInfo.Snake.TypeSnake == Snake.SnakeType.Player)
            {
                playerSnakeInfoPosition = itemObject.GetComponent<RectTransform>().anchoredPosition;
                // Moves to the bottom edge of the player's row.
                playerSnakeInfoPosition.y -= IndentItemBetween;
            }
        }
        // Shrinks the viewport when the content is shorter, so it never shows empty space.
        if(height < ScrollView.sizeDelta.y)
        {
            ScrollView.sizeDelta = new Vector2(ScrollView.sizeDelta.x, height);
        }
        // Scrolls just enough to bring the player's row bottom to the viewport bottom. For
        // example, place 5, spacing 50, begin 20 and viewport 200: the row bottom is -320, so the
        // offset is 320 - 20 - 200 = 100. A negative result, such as for top rows or a missing
        // player, clamps to 0.
        playerSnakeInfoPosition.y = - playerSnakeInfoPosition.y - IndentBegin - ScrollView.sizeDelta.y;
        if(playerSnakeInfoPosition.y < 0)
        {
            playerSnakeInfoPosition.y = 0;
        }
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, playerSnakeInfoPosition.y);
    }

    void updatedTable(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        updateDraw(i_PlaceInfos);
    }
}
