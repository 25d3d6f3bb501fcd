/*
 * Rect helpers for custom inspector drawers: splitting a rect into equal columns or rows, into a
 * 40% label area and a 60% value area, and indenting it by fixed tab sizes.
 */
using UnityEngine;

public class MKDrawerHelper
{
    public const int TAB_X = 35;
    public const int TAB_Y = 20;
    public const int PROPERTY_HEIGHT = 16;
    public const float WIDTH_LABEL_KOF = 0.4f;

    public static Rect getPartXRect(int aPartId, int aPartCount, Rect aRectSource) 
    {
        // Column aPartId of aPartCount equal columns; e.g. width 300, 3 parts and id 1 give x +
        // 100 and width 100. aPartCount must not be zero.
        return new Rect(aRectSource.x + aRectSource.width / aPartCount * aPartId, aRectSource.y, aRectSource.width / aPartCount, aRectSource.height);
    }

    public static Rect getPartYRect(int aPartId, int aPartCount, Rect aRectSource) 
    {
        // The same split as getPartXRect, but down the height.
        return new Rect(aRectSource.x, aRectSource.y + aRectSource.height / aPartCount * aPartId, aRectSource.width, aRectSource.height / aPartCount);
    }

    public static Rect getLabelRect(Rect aRectSource)
    {
        return new Rect(aRectSource.x, aRectSource.y, aRectSource.width * WIDTH_LABEL_KOF, aRectSource.height);
    }
    public static Rect getValueRect(Rect aRectSource)
    {
        // Starts where the label ends; 0.6 is 1 minus WIDTH_LABEL_KOF, so the two must change
        // together.
        return new Rect(aRectSource.x + aRectSource.width * WIDTH_LABEL_KOF, aRectSource.y, aRectSource.width*0.6f, aRectSource.height);
    }

    public static Rect tabRect(Rect aRectSource, bool aTabX, bool aTabY) 
    {
        // The x tab shifts and narrows the rect so its right edge stays put, while the y tab only
        // moves it down and keeps its height.
        Rect rect = new Rect(aRectSource);
        if (aTabX) 
        {
            rect.x += TAB_X;
            rect.width -= TAB_X;
        }

        if (aTabY) 
        {
            rect.y += TAB_Y;
        }

        return rect;
    }
}
