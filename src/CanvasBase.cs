/*
 * Base for menus that toggle one Root object. Hide and Show do nothing while Root is unassigned.
 */
using UnityEngine;
using TMPro;

public class CanvasBase : MonoBehaviour
{
    public GameObject Root;

    public void Hide()
    {
        if (Root != null)
        {
            Root.SetActive(false);
        }
    }

    public virtual void Show()
    {
        if (Root != null)
        {
            Root.SetActive(true);
        }
    }
}
