// Stand-in for NGUI's UILabel, written from the game's callers: keeps its text, wraps it at lineWidth and measures its printed size.
using System;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int lineWidth;

	// Printed size in font units (one unit is the height of a line): half a unit for a narrow glyph, one for a wide one.
	public override Vector2 relativeSize
	{
		get
		{
			string s = StripEncoding(mText);
			if (s.Length == 0) return Vector2.one;
			float scale = transform.localScale.x;
			float wrap = (lineWidth > 0 && scale > 0f) ? lineWidth / scale : 0f;
			float width = 0f;
			int lines = 0;
			foreach (string line in s.Split('\n'))
			{
				float w = Measure(line);
				if (wrap > 0f && w > wrap)
				{
					lines += Mathf.CeilToInt(w / wrap);
					width = Mathf.Max(width, wrap);
				}
				else
				{
					lines++;
					width = Mathf.Max(width, w);
				}
			}
			return new Vector2(Mathf.Max(width, 1f), Mathf.Max(lines, 1));
		}
	}

	static float Measure(string line)
	{
		float w = 0f;
		foreach (char c in line) w += c >= 0x1100 ? 1f : 0.5f;
		return w;
	}

	// Drops NGUI's colour codes ([rrggbb] and [-]) that print nothing.
	static string StripEncoding(string s)
	{
		if (s.IndexOf('[') < 0) return s;
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '[')
			{
				if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < s.Length && s[i + 7] == ']' && IsHex(s, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; i++)
			if (!Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}
