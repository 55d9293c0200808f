using System.Data.Common;
using solreVex.Shared.Conditions;
using solreVex.Shared.Models;

namespace solreVex.Data.Shared;

/// <summary>
/// Appends parameterized WHERE, ORDER BY and paging text to a command; column names are
/// bracket-quoted with ']' doubled, values go into parameters.
/// </summary>
public class GenericFilterBuilder
{
    /// <summary>
    /// Parameter index.
    /// </summary>
    private int _parameterIndex;

    /// <summary>
    /// Attaches the WHERE clause with its filter conditions to the SQL command.
    /// Changes the command text of the command.
    /// </summary>
    /// <param name="cmd">The SQL command.</param>
    /// <param name="access">The table access instructions.</param>
    /// <param name="wherePresent">Set to true, if the SQL command already contains a WHERE clause.</param>
    public virtual void SetFilters(DbCommand cmd, TableAccessDefinition access, bool wherePresent = false)
    {
        if (access.FilterCondition == null) return;

        cmd.CommandText += wherePresent ? " AND " : " WHERE ";

        // The index restarts per call, so a command should get one SetFilters call, or parameter
        // names would repeat.
        _parameterIndex = 0;
        AppendCondition(cmd, access.FilterCondition);
    }

    /// <summary>
    /// Dispatches the condition to the different append methods.
    /// </summary>
    /// <param name="cmd">The command.</param>
    /// <param name="condition">The condition.</param>
    /// <returns>True, if the condition was successfully added to the command.</returns>
    private bool AppendCondition(DbCommand cmd, Condition condition)
    {
        if (condition is SimpleCondition sc)
            return AppendCondition(cmd, sc);

        // Condition types other than these two add nothing and report false.
        return condition is CompositeCondition cc && AppendCondition(cmd, cc);
    }

    /// <summary>
    /// Attaches a simple condition to the WHERE clause of the command and prepares the parameter values.
    /// </summary>
    /// <param name="cmd">The command.</param>
    /// <param name="condition">The simple condition.</param>
    /// <returns>True, if the condition was successfully added to the WHERE clause.</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    protected virtual bool AppendCondition(DbCommand cmd, SimpleCondition condition)
    {
        var ops = GetOperator(condition);
        // Create a unique parameter name to prevent SQL injection attacks.
        var paramName = "@param" + _parameterIndex++;

        // A null Field produces empty brackets.
        cmd.CommandText += $"[{condition.Field?.Replace("]", "]]")}] {ops} {paramName} ";

        var parameter = cmd.CreateParameter();
        parameter.ParameterName = paramName;
        parameter.Value = condition.Value ?? DBNull.Value;
        cmd.Parameters.Add(parameter);

        return true;
    }

    /// <summary>
    /// Helper method to map the operators to the corresponding SQL operators.
    /// </summary>
    /// <param name="condition">The simple condition.</param>
    /// <returns>The string of the SQL operator.</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    protected virtual string GetOperator(SimpleCondition condition)
    {
        // Translate the operators.
        var ops = condition.Operator switch
        {
            SimpleConditionOperator.Equals => "=",
            SimpleConditionOperator.NotEquals => "!=",
            SimpleConditionOperator.Greater => ">",
            SimpleConditionOperator.GreaterOrEqual => ">=",
            SimpleConditionOperator.Less => "<",
            SimpleConditionOperator.LessOrEqual => "<=",
            SimpleConditionOperator.Like => "LIKE",
            _ => throw new ArgumentOutOfRangeException("Operator")
        };
        return ops;
    }

    /// <summary>
    /// Adds a composite condition to the WHERE clause of the command.
    /// </summary>
    /// <param name="cmd">The command.</param>
    /// <param name="condition">The composite condition.</param>
    /// <returns>Always true: a group is always written.</returns>
    protected virtual bool AppendCondition(DbCommand cmd, CompositeCondition condition)
    {
        // Parentheses keep the combinator's precedence separate from the enclosing clause.
        cmd.CommandText += " ( ";
        var added = 0;

        for (var index = 0; index < condition.Count(); index++)
        {
            // Default to append the condition
            if (added > 0) cmd.CommandText = cmd.CommandText + " " + condition.Combinator + " ";

            if (AppendCondition(cmd, condition[index]))
                added++;
        }

        // An empty group writes a constant: an empty Or matches nothing, an empty And everything.
        if (added == 0) cmd.CommandText += condition.Combinator == CombinatorOperator.Or ? " 1 = 0 " : " 1 = 1 ";
        cmd.CommandText += " ) ";
        return true;
    }

    /// <summary>
    /// Attaches the ORDER BY clause with its sort conditions to the SQL command.
    /// Changes the command text of the command.
    /// </summary>
    public virtual void SetOrder(DbCommand cmd, Dictionary<string, SortOrder> orders)
    {
        var elems = "";
        foreach (var ord in orders)
        {
            elems = elems + "[" + ord.Key.Replace("]", "]]") + "] " + GetOrder(ord.Value) + ", ";
        }

        // Removes the trailing ", " left by the last entry.
        if (elems.Length > 0)
            cmd.CommandText += " ORDER BY " + elems[..^2];
    }

    /// <summary>
    /// Attaches the OFFSET ROWS ... LIMIT ... clause with skip and take statements 
    /// to the SQL command. Changes the command text of the command.
    /// </summary>
    public virtual void SetLimits(DbCommand cmd, TableAccessDefinition access)
    {
        // Paging is added only when Take or Skip is positive.
        if (access.Take <= 0 && access.Skip <= 0) return;
        if (!access.ColumnNames.Any()) return;
        // OFFSET needs an ORDER BY, so the first column is used when none exists; the check is a
        // plain case-sensitive text search.
        if (!cmd.CommandText.Contains("ORDER BY"))
            cmd.CommandText += " ORDER BY [" + access.ColumnNames.First()?.Replace("]", "]]") + "]";

        // With Take 0 only the offset is applied, so all remaining rows return.
        cmd.CommandText += $" OFFSET {access.Skip} ROWS";
        if (access.Take > 0) cmd.CommandText += $" FETCH NEXT {access.Take} ROWS ONLY";
    }

    /// <summary>
    /// Helper method to map the sort order enum to the SQL ORDER BY arguments.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    private static string GetOrder(SortOrder sort)
        => sort switch
        {
            SortOrder.Ascending => "ASC",
            SortOrder.Descending => "DESC",
            _ => throw new ArgumentOutOfRangeException(nameof(sort), sort, null)
        };
}
