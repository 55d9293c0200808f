using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;

namespace solreVex.Shared.Models;

/// <summary>
/// Holds one table query: the data source, the filter, the paging window and the sort order. The
/// filter starts as the data source's default filter and only grows through And combinations until
/// it is reset.
/// </summary>
public class TableAccessDefinition
{

    public TableAccessDefinition(DataSource dataSource, bool includeHiddenColumns)
    {
        IncludeHiddenColumns = includeHiddenColumns;
        DataSource = dataSource;
        // This must run after DataSource is assigned, because ResetFilterCondition reads
        // DataSource.FilterCondition.
        ResetFilterCondition();  // Initialisiere _filterCondition mit dem Standard-Filter der DataSource
    }

    private Condition? _filterCondition;

    /// <summary>
    /// Fügt eine Bedingung zum Filter hinzu, kombiniert sie mit AndAlso.
    /// </summary>
    /// <param name="condition">Die hinzuzufügende Bedingung</param>
    public void AddFilterCondition(Condition? condition)
    {
        // A null condition leaves the filter unchanged, so assigning null to FilterCondition never
        // clears it. Use ResetFilterCondition to clear it.
        if (condition == null)
            return;

        // The first condition is stored as it is, with no wrapper around it.
        if (_filterCondition == null)
        {
            _filterCondition = condition;
            return;
        }

        // An existing And composite is extended in place. If that instance came from
        // DataSource.FilterCondition, the data source's default filter is mutated as well.
        if (_filterCondition is CompositeCondition composite)
        {
            // An Or group is never extended directly. Wrapping it keeps (a OR b) AND c from
            // turning into a OR b OR c.
            if (composite.Combinator == CombinatorOperator.And)
            {
                composite.AddCondition(condition);
                return;
            }
            else
            {
                // Or-Composite: neue And-Gruppe erzwingen
                _filterCondition = CompositeCondition.And(_filterCondition, condition);
                return;
            }
        }

        // Einfache Bedingung vorhanden, neue anhängen
        _filterCondition = CompositeCondition.And(_filterCondition, condition);
    }

    /// <summary>
    /// Setzt den Filter auf den Standardfilter der DataSource zurück.
    /// </summary>
    public void ResetFilterCondition()
    {
        // This shares the DataSource instance rather than copying it. Later And additions
        // therefore write into that same composite.
        _filterCondition = DataSource.FilterCondition;
    }

    /// <summary>
    /// Gibt die Anzahl der Datensätze an, die übersprungen werden sollen, bis der erste Datensatz gelesen wird.
    /// </summary>
    public int Skip { get; set; } = 0;

    /// <summary>
    /// Gibt die Anzahl der Datensätze an, die zurückgegeben werden sollen.
    /// </summary>
    public int Take { get; set; } = 1;

    /// <summary>
    /// Gibt an, ob versteckte Spalten eingeschlossen werden sollen.
    /// </summary>
    public bool IncludeHiddenColumns { get; }

    /// <summary>
    /// Die Datenquelle, von der Daten abgerufen werden.
    /// </summary>
    public DataSource DataSource { get; set; }

    /// <summary>
    /// Gibt die Spaltennamen der Datenquelle zurück, die für die Abfrage verwendet werden sollen.
    /// </summary>
    public IEnumerable<string> ColumnNames => DataSource.Columns.Where(p =>
        p.IsPrimaryKey || (IncludeHiddenColumns || !p.IsHidden) && !p.Ignore)
        .OrderBy(p => p.ColIndex)
        .Select(p => p.ColumnName);

    /// <summary>
    /// Die Filterbedingung, die auf die Anfrage an die Tabelle angewendet wird.  
    /// Beim Setzen wird die neue Bedingung zu bereits vorhandenen Bedingungen hinzugefügt (kombiniert mit And).
    /// </summary>
    public Condition? FilterCondition
    {
        // The setter does not replace the filter. Writing x to it ANDs x with the existing filter,
        // and assigning null does nothing.
        get => _filterCondition;
        set => AddFilterCondition(value);
    }

    /// <summary>
    /// Gibt die Sortierreihenfolge der Spalten an.  
    /// Der Schlüssel ist der Spaltenname, der Wert die Sortierrichtung (Aufsteigend/Absteigend).
    /// </summary>
    public Dictionary<string, SortOrder> OrderConditions { get; set; } = new Dictionary<string, SortOrder>();

}
