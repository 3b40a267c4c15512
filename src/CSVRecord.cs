using System.Collections.Generic;

/// <summary>
/// One row of a CSV table, its cells looked up by column name.
/// </summary>
public class CSVRecord
{
    private Dictionary<string, string> fields = new Dictionary<string, string>();

    public CSVRecord(List<string> headers, List<string> cells)
    {
        for (int i = 0; i < headers.Count; i++)
        {
            // A row shorter than the header leaves its last cells empty.
            fields[headers[i]] = i < cells.Count ? cells[i] : string.Empty;
        }
    }

    /// <summary>
    /// The raw cell text of the column; empty for an unknown column.
    /// </summary>
    public string GetField(string header)
    {
        string value;
        return fields.TryGetValue(header, out value) ? value : string.Empty;
    }
}
