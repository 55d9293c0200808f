/*
 * Plain data holders for a layout's data sources: script text with its converter, database
 * columns, manual entries, storage items, DesFire write items and name/value variables. Every
 * string property starts as an empty string, not null, so readers can use the values without null
 * checks. None of these types holds any logic.
 */
namespace GardaRio.Layout.Models.Data;

public class Script
{
    public string Text { get; set; } = "";
    public string Converter { get; set; } = "";
}

public class DatabaseColumn
{
    public string ColumnName { get; set; } = "";
    public string DatabaseName { get; set; } = "";
    public string DataType { get; set; } = "";
    public string Value { get; set; } = "";
}

public class ManualEntry
{
    public string Label { get; set; } = "";
    public string Value { get; set; } = "";
    public bool PromptCannotBeEmpty { get; set; }
}

/// <summary>
/// StorageItem has the same four properties as DatabaseColumn, but it is a separate type, so one
/// cannot be passed where the other is expected.
/// </summary>
public class StorageItem
{
    public string ColumnName { get; set; } = "";
    public string DatabaseName { get; set; } = "";
    public string DataType { get; set; } = "";
    public string Value { get; set; } = "";
}

public class DesFireWriteItem
{
    public string ItemName { get; set; } = "";
    public string Value { get; set; } = "";
    public string DataType { get; set; } = "";
}

public class Variable
{
    public string Name { get; set; } = "";
    public string Value { get; set; } = "";
}
