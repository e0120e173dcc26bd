/*
 * Static helpers that draw a string as a row of per-character textures looked up in a dictionary,
 * either as they are or through CUtil.FontScaleRect, plus single textures drawn at native size.
 * The four public string overloads all funnel into the private DrawStringTexture, with x_offset
 * defaulting to 0 and fontScale set to false or true.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGUI 
{
	public CGUI(){}
	
    /// <summary>
    /// Sums the width plus x_offset of each character found in texDic and skips the rest. For
    /// example, widths 10 and 12 with offset 2 give 26, the trailing offset included.
    /// </summary>
    public static int StringTextureWidth(string str, Dictionary<char, Texture> texDic, int x_offset = 0) {
        int width = 0;
        char[] chars = str.ToCharArray();

        foreach (char c in chars) {
            if (texDic.ContainsKey(c)) {
                Texture tex = texDic[c];
                width += tex.width + x_offset;
            }
        }
        return width;
    }
    
    public static void DrawTexture(Vector2 pos, Texture tex){
		GUI.DrawTexture(new Rect(pos.x, pos.y, tex.width, tex.height), tex);
	}

    public static void DrawTextureFontScale(Vector2 pos, Texture tex) {
        GUI.DrawTexture(CUtil.FontScaleRect(pos.x, pos.y, tex.width, tex.height), tex);
    }

    public static int DrawStringTexture(string str, Dictionary<char, Texture> texDic, Vector2 pos, bool align_left) {
        return DrawStringTexture(str, texDic, pos, align_left, 0);
    }

    public static int DrawStringTexture(string str, Dictionary<char, Texture> texDic, Vector2 pos, bool align_left, int x_offset) {
        return DrawStringTexture(str, texDic, pos, align_left, x_offset, false);
    }

    public static int DrawStringTextureFontScale(string str, Dictionary<char, Texture> texDic, Vector2 pos, bool align_left) {
        return DrawStringTextureFontScale(str, texDic, pos, align_left, 0);
    }

    public static int DrawStringTextureFontScale(string str, Dictionary<char, Texture> texDic, Vector2 pos, bool align_left, int x_offset) {
        return DrawStringTexture(str, texDic, pos, align_left, x_offset, true);
    }

    /// <summary>
    /// Returns the x where drawing ended, truncated to int. A string with no known characters
    /// returns pos.x.
    /// </summary>
    static int DrawStringTexture(string str, Dictionary<char, Texture> texDic, Vector2 pos, bool align_left, int x_offset, bool fontScale) {
        char[] chars = str.ToCharArray();

        Rect rcText = new Rect(pos.x, pos.y, 0, 0);
        // Left alignment treats pos.x as the left edge. For pos.x 100, widths 10 and 12 and offset
        // 2, it draws at 100 and 112 and returns 126.
        if (align_left) {
            foreach (char c in chars) {
                if (texDic.ContainsKey(c)) {
                    Texture tex = texDic[c];
                    rcText.width = tex.width;
                    rcText.height = tex.height;
                    // Scaling applies only to the drawn rect; the advance uses the unscaled width.
                    GUI.DrawTexture(fontScale ? CUtil.FontScaleRect(rcText) : rcText, tex);
                    rcText.x += rcText.width + x_offset;
                }
            }
        }
        else {
            // Right alignment treats pos.x as the right edge and places characters last to first.
            // The same input at pos.x 200 draws '2' at 186 and '1' at 174, and returns 174.
            for (int i = chars.Length - 1; i >= 0; --i) {
                char c = chars[i];
                if (texDic.ContainsKey(c)) {
                    Texture tex = texDic[c];
                    rcText.width = tex.width;
                    rcText.height = tex.height;
                    rcText.x -= rcText.width + x_offset;
                    GUI.DrawTexture(fontScale ? CUtil.FontScaleRect(rcText) : rcText, tex);
                }
            }
        }
        return (int)rcText.x;
    }
        
}
