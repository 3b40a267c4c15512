/*
 * Loads a text resource and splits it into rows of fields in one pass over its characters, using
 * an inQuotes flag. Commas and line breaks inside quotes stay in the field. LoadCSV takes the
 * first non-blank row as the headers and wraps each later row in a CSVRecord keyed by them.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV table from a Resources TextAsset: the first row names the columns, each later row
/// is one record. Fields may be quoted ("a, b"), with "" standing for a quote inside.
/// </summary>
public class CSVLoader
{
    public CSVTable LoadCSV(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        CSVTable table = new CSVTable();
        List<List<string>> rows = ParseRows(asset.text);
        // Empty or all-blank text gives a table with no headers and no records.
        if (rows.Count == 0)
        {
            return table;
        }

        table.Headers = rows[0];
        for (int i = 1; i < rows.Count; i++)
        {
            table.Records.Add(new CSVRecord(table.Headers, rows[i]));
        }
        return table;
    }

    private List<List<string>> ParseRows(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;
        // Skips a leading U+FEFF byte order mark so it does not end up in the first header name.
        int start = (text.Length > 0 && text[0] == '\uFEFF') ? 1 : 0;

        for (int i = start; i < text.Length; i++)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    // A doubled quote inside quotes adds one quote and skips the second, so "a""b"
                    // gives a"b.
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                // A quote outside quotes begins quoted text even in mid-field: x"y,z" gives xy,z.
                inQuotes = true;
            }
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                // CRLF counts as one line end, so no blank row appears between its two characters.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                EndRow(rows, row, field);
                row = new List<string>();
            }
            else
            {
                field.Append(c);
            }
        }
        // Closes the last row even without a final newline; a trailing newline leaves one empty
        // field, which EndRow drops.
        EndRow(rows, row, field);
        return rows;
    }

    // Blank lines give no row.
    private void EndRow(List<List<string>> rows, List<string> row, StringBuilder field)
    {
        row.Add(field.ToString());
        field.Length = 0;
        // A row holding one empty field is a blank line; a line of only "," has two fields and is
        // kept.
        if (row.Count > 1 || row[0].Length > 0)
        {
            rows.Add(row);
        }
    }
}
