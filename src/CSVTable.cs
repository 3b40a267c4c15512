using System.Collections.Generic;

/// <summary>
/// One CSV table: the column names of the header row and one record per later row.
/// </summary>
public class CSVTable
{
    public List<string> Headers = new List<string>();
    public List<CSVRecord> Records = new List<CSVRecord>();
}
