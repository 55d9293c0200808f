/*
 * Checks the layout parser against a sample card file and small inline XML strings: the template's
 * card settings, database columns, manual entries, layouts with their conditions and the element
 * tree of a page. It also covers how a wrong root element, malformed sections and odd card sizes
 * are handled. File input uses the path overload of ParseFile, while inline cases are wrapped as
 * UTF-8 in a stream.
 */
using System.IO;
using System.Linq;
using System.Text;
using GardaRio.Layout;
using GardaRio.Layout.Models;
using GardaRio.Layout.Models.Element;
using Xunit;

namespace solreVex.Tests.Layout;

public class ParserTests
{
    /// <summary>
    /// Encodes the XML as UTF-8 into a MemoryStream, so inline snippets go through the stream
    /// overload instead of needing a file on disk.
    /// </summary>
    private static Template Parse(string xml) => new Parser().ParseFile(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

    [Fact]
    public void ParsesCedxFile()
    {
        var template = new Parser().ParseFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Layout", "card.cedx"));

        Assert.Equal((325f, 204f, 150f, true, 7), (template.CardWidth, template.CardHeight, template.Zoom, template.SendAsBitmap, template.GlobalCounter));
        Assert.Equal(["Name:db.Persons:s:String", "Photo:db.Persons:s:Byte[]"], template.DatabaseColumns.Select(c => $"{c.ColumnName}:{c.DatabaseName}:{c.DataType}"));
        Assert.True(template.ManualEntries.Single().PromptCannotBeEmpty);
        Assert.Equal(["Staff:1", "Visitor:2"], template.Layouts.Select(l => $"{l.DisplayName}:{l.Pages.Count}"));

        var staff = template.Layouts[0];
        Assert.Equal(("Staff", "Eq"), (staff.Condition!.Script.Text, staff.Condition.Script.Converter));
        Assert.Null(template.Layouts[1].Condition);

        var elements = staff.Pages[0].Elements;
        Assert.Equal([typeof(TextBlock), typeof(Image), typeof(Rectangle)], elements.Select(e => e.GetType()));
        var text = (TextBlock)elements[0];
        // Mapping expressions come back as the raw markup strings, not resolved values. Rotation
        // is reached through RenderTransform, so an element without a transform would throw here.
        Assert.Equal(("NameText", "{cedMapping DatabaseName=db.Persons, ColumnName=Name}", "Arial", 10.5, 20d, 150d, 30d, 90),
            (text.DisplayName, text.Text, text.FontFamily, text.Left, text.Top, text.Width, text.Height, text.RenderTransform!.RotateTransform!.Angle));
        Assert.Equal("{cedMapping DatabaseName=db.Persons, ColumnName=Photo}", ((Image)elements[1]).Source);
        Assert.Equal(("Frame", "#FFFF0000"), (elements[2].DisplayName, ((Rectangle)elements[2]).Background));
    }

    [Fact]
    public void WrongRootGivesEmptyTemplate()
    {
        // The root is cedLayout rather than cedTemplate, so nothing is read. Its CardSize
        // attribute is ignored, and the template keeps the default "0".
        var template = Parse("<cedLayout CardSize=\"100,50\"><cedLayoutPage /></cedLayout>");

        Assert.Empty(template.Layouts);
        Assert.Equal("0", template.CardSize);
    }

    /// <summary>
    /// The parser does not skip a bad section: a column with no attributes and a non-boolean "yes"
    /// both escape the parse as exceptions.
    /// </summary>
    [Theory]
    [InlineData("<cedTemplate><cedTemplate.DatabaseColumns><cedColumn /></cedTemplate.DatabaseColumns></cedTemplate>", typeof(InvalidOperationException))]
    [InlineData("<cedTemplate><cedTemplate.ManualEntries><e PromptCannotBeEmpty=\"yes\" /></cedTemplate.ManualEntries></cedTemplate>", typeof(FormatException))]
    public void MalformedSectionsAbortTheParse(string xml, Type exception)
    {
        Assert.Throws(exception, () => Parse(xml));
    }

    /// <summary>
    /// The larger of the two numbers always becomes the width, so "204,325" and "325,204" both give
    /// 325 by 204. A value that is not exactly two parts ("0", "1,2,3") falls back to 86*3.78 by
    /// 54*3.78.
    /// </summary>
    [Theory]
    [InlineData("204,325", 325f, 204f)]
    [InlineData("325,204", 325f, 204f)]
    [InlineData("0", 86f * 3.78f, 54f * 3.78f)]
    [InlineData("1,2,3", 86f * 3.78f, 54f * 3.78f)]
    public void CardSizeGivesLandscapeDimensions(string cardSize, float width, float height)
    {
        var template = Parse($"<cedTemplate CardSize=\"{cardSize}\" />");

        Assert.Equal((width, height), (template.CardWidth, template.CardHeight));
    }
}
