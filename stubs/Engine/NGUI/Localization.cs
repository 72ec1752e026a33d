// Stand-in for NGUI's Localization: a key -> text table read from the TextAsset "Localization"
// in Resources, in CSV: the first row is "KEY,<language name>,...", then one key per row; a field
// may be quoted ("..", with "" for a quote) to hold commas or line breaks. `language` picks the
// column; Get returns the text in that column, or the key itself when the key or its text is
// missing.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;
	static int mColumn = -1;
	static string mPending;

	// The selected column's name (the first column until one is chosen). A name set before the
	// table can be read is applied when it is read.
	public static string language
	{
		get
		{
			if (!Load()) return mPending;
			return mLanguages.Length == 0 ? null : mLanguages[mColumn < 0 ? 0 : mColumn];
		}
		set
		{
			if (!Load())
			{
				mPending = value;
				return;
			}
			Select(value);
		}
	}

	static void Select(string name)
	{
		int i = System.Array.IndexOf(mLanguages, name);
		if (i >= 0) mColumn = i;
		else Debug.LogWarning("Localization: no language column \"" + name + "\"");
	}

	public static string Get(string key, bool warnIfMissing = true)
	{
		if (key == null) return null;
		string[] values;
		if (Load() && mDictionary.TryGetValue(key, out values))
		{
			int col = mColumn < 0 ? 0 : mColumn;
			if (col < values.Length && !string.IsNullOrEmpty(values[col])) return values[col];
		}
		return key;
	}

	// Reads the table on first use; false while there is none.
	static bool Load()
	{
		if (mDictionary != null) return true;
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return false;
		List<List<string>> rows = ReadCsv(asset.text);
		if (rows.Count == 0) return false;
		List<string> header = rows[0];
		mLanguages = header.GetRange(1, header.Count - 1).ToArray();
		mDictionary = new Dictionary<string, string[]>();
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			string key = row[0].Trim();
			if (key.Length == 0 || mDictionary.ContainsKey(key)) continue;
			string[] values = new string[mLanguages.Length];
			for (int c = 0; c < values.Length; c++)
				values[c] = c + 1 < row.Count ? row[c + 1] : "";
			mDictionary[key] = values;
		}
		if (mPending != null) Select(mPending);
		mPending = null;
		return true;
	}

	static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, rowHasData = false;
		int i = 0;
		if (text.Length > 0 && text[0] == '\uFEFF') i = 1;
		for (; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else field.Append(ch);
				continue;
			}
			if (ch == '"' && field.Length == 0) { quoted = true; rowHasData = true; }
			else if (ch == ',') { row.Add(field.ToString()); field.Length = 0; rowHasData = true; }
			else if (ch == '\r' || ch == '\n')
			{
				if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				if (rowHasData || field.Length > 0)
				{
					row.Add(field.ToString());
					rows.Add(row);
				}
				row = new List<string>();
				field.Length = 0;
				rowHasData = false;
			}
			else { field.Append(ch); rowHasData = true; }
		}
		if (rowHasData || field.Length > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
