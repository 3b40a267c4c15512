/*
 * Turns a "#RRGGBB" string into an opaque Color, returning white when it cannot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ColorUtils
{
    /// <summary>
    /// 将#RRGGBB格式的字符串转换为颜色（透明度固定为1）
    /// 红色 #FF0000  1 0 0
    /// 白色 #FFFFFF  1 1 1
    /// 黑色 #000000  0 0 0
    /// </summary>
    public static Color GetColorFromString(string input)
    {
        Color returnValue = Color.white;
        //开头需有#，不满足的返回白色
        if (!input.StartsWith("#"))
        {
            return returnValue;
        }

        try
        {
            // Each hex pair maps 0–255 to 0–1, so "#FF8000" gives r 1, g 128/255 ≈ 0.502 and b 0.
            float r = Convert.ToInt32(input.Substring(1, 2), 16) * 1f / 255;
            float g = Convert.ToInt32(input.Substring(3, 2), 16) * 1f / 255;
            float b = Convert.ToInt32(input.Substring(5, 2), 16) * 1f / 255;

            returnValue = new Color(r, g, b);
        }
        catch
        {
            // Reached when the string is shorter than seven characters or holds a non-hex digit;
            // any characters after the seventh are ignored.
            returnValue = Color.white;//转换出错，返回白色
        }
        return returnValue;
    }



}
