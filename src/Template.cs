using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A data table, Resources/Data/(T's name).csv: a header line, then a row a line, found by its
/// first cell.
/// </summary>
public class Template<T> where T : Template<T>, new()
{
    static Dictionary<string, T> mRows;

    protected virtual void Read(string[] cells)
    {
    }

    public static T Tem(object[] keys)
    {
        if (mRows == null)
        {
            mRows = new Dictionary<string, T>();
            string[] lines = Resources.Load<TextAsset>("Data/" + typeof(T).Name).text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Trim().Split(',');
                if (cells.Length < 2)
                    continue;
                T row = new T();
                row.Read(cells);
                mRows[cells[0]] = row;
            }
        }
        T tem;
        mRows.TryGetValue(keys[0].ToString(), out tem);
        return tem;
    }
}
