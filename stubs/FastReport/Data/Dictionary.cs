// Stand-in for the report engine (FastReport): the report's dictionary of data sources.
using System.Data;

namespace FastReport.Data;

public class Dictionary
{
    public List<DataSourceBase> DataSources { get; } = new();

    public DataSourceBase? FindByName(string name) => DataSources.FirstOrDefault(s => s.Name == name);

    public void AddChild(DataSourceBase source) => DataSources.Add(source);
}

public abstract class DataSourceBase
{
    public string Name { get; set; } = "";

    public string Alias { get; set; } = "";

    public bool Enabled { get; set; } = true;

    public ColumnCollection Columns { get; } = new();
}

public class TableDataSource : DataSourceBase
{
    /// <summary>The registered rows; not part of the file form.</summary>
    [System.Xml.Serialization.XmlIgnore]
    public DataTable? Table { get; set; }
}

public class Column
{
    public string Name { get; set; } = "";

    public string Alias { get; set; } = "";

    public Type? DataType { get; set; }
}

public class ColumnCollection : List<Column>;
