/*
 * Checks that condition trees print as bracketed text and parse back to equal trees, and that
 * malformed condition text is rejected. It also checks that TableAccessDefinition builds a text
 * filter over suitable columns and keeps that filter when later conditions are added.
 */
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using Xunit;

namespace solreVex.Tests.Shared;

public class ConditionTests
{
    [Fact]
    public void ConditionTextRoundTrips()
    {
        // The tree mixes a nested Or group, a quote inside a value, a null operand, a LIKE pattern
        // and a long below the Int32 range, so escaping, grouping and long literals are all
        // covered.
        var condition = CompositeCondition.And(
            SimpleCondition.Equals("Name", "O'Brien"),
            CompositeCondition.Or(SimpleCondition.GreaterThen("Age", 18), new SimpleCondition("Left", SimpleConditionOperator.NotEquals, null)),
            SimpleCondition.Like("City", "Ber%"),
            SimpleCondition.LessEqualsThen("Id", -3000000000L));

        string text = condition.ToString();

        // The quote in O'Brien is doubled, the nested Or keeps its own parentheses, and null is
        // written as NULL.
        Assert.Equal("([Name] = 'O''Brien' And ([Age] > 18 Or [Left] != NULL) And [City] LIKE 'Ber%' And [Id] <= -3000000000)", text);
        // Parsing the printed text must give a condition equal to the original tree.
        Assert.True(condition.Equals(text.FromString()));

        // a decimal value is written with a point under any culture
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as decimal separator, so the expected "1.5" proves formatting ignores
        // the current culture. The finally block restores the culture so later code on this thread
        // is unaffected.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var score = SimpleCondition.GreaterThen("Score", 1.5);
            Assert.Equal("[Score] > 1.5", score.ToString());
            Assert.True(score.Equals(score.ToString().FromString()));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Theory]
    [InlineData("Name = 'x'")]
    [InlineData("[Name] 'x'")]
    [InlineData("[Name] = 'x' [Age] = 1")]
    [InlineData("[Name] = And")]
    [InlineData("[Name] LIKE 5")]
    public void MalformedConditionTextThrows(string text)
    {
        // ThrowsAny accepts any exception type, since each malformed case may fail in a different
        // way.
        Assert.ThrowsAny<Exception>(() => text.FromString());
    }

    [Fact]
    public void TextFilterSearchesVisibleTextColumnsAndKeepsOrGroupsApart()
    {
        var dataSource = new DataSource
        {
            Columns =
            [
                new() { ColumnName = "Name", ColumnTypeName = "System.String" },
                new() { ColumnName = "Age", ColumnTypeName = "System.Int32" },
                new() { ColumnName = "Photo", ColumnTypeName = "System.Byte[]" },
                new() { ColumnName = "Secret", ColumnTypeName = "System.String", IsHidden = true },
            ]
        };
        var access = new TableAccessDefinition(dataSource, false);

        // The expected text shows the input trimmed and matched against Name and Age only. The
        // Byte[] column and the hidden column are left out, and the Int32 column still takes part.
        access.FilterByText(" ab ");
        Assert.Equal("([Name] LIKE '%ab%' Or [Age] LIKE '%ab%')", access.FilterCondition!.ToString());

        // Each assignment is combined with the existing filter by And instead of replacing it.
        access.FilterCondition = SimpleCondition.Equals("Age", 3);
        access.FilterCondition = SimpleCondition.Equals("Name", "x");
        // The text-filter Or group stays parenthesized as one operand of the And chain.
        Assert.Equal("(([Name] LIKE '%ab%' Or [Age] LIKE '%ab%') And [Age] = 3 And [Name] = 'x')", access.FilterCondition.ToString());
    }
}
