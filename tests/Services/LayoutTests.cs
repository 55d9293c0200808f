/*
 * Exercises LayoutService end to end on the fixture data. It saves and loads the "Badge" layout,
 * checks the cache files it writes and renders a thumbnail. It imports layouts from report files
 * of different kinds and duplicates a layout with its encode links. Each phase opens a fresh
 * database context, so the asserted values come from the database and not from a context's tracked
 * objects.
 */
using FastReport;
using solreVex.Services.Layouts;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Services;

[Collection(WorkingDirectoryCollection.Name)]
public class LayoutTests : ServicesTestBase
{
    [Fact]
    public async Task LayoutIsSavedLoadedThroughZipAndCacheAndRendersAThumbnail()
    {
        var (source, _) = await SetUpPrintingAsync();

        using var db = Db();
        var layout = (await new LayoutService(db).LoadLayoutAsync("Badge", false, Ct))!;

        Assert.Equal(source.Id, layout.DataSource!.Id);
        // WriteFrx binds the report to a source named "Staff". After loading, the dictionary
        // source is "PrintData" and the text expressions are rewritten to match.
        Assert.Equal("PrintData", layout.Report!.Dictionary.DataSources[0].Name);
        Assert.Equal("[PrintData.name] [PrintData.dept]", ((TextObject)layout.Report.Pages[0].Bands[0].Objects[0]).Text);
        // Loading by name also writes cache/Badge.frx relative to Dir, holding a report named
        // after the layout.
        Assert.Equal("Badge", Report.FromFile(Path.Combine(Dir, "cache/Badge.frx")).ReportInfo.Name);

        // The thumbnail is rendered for key id=3 and must start with the PNG signature bytes. It
        // is also cached as cache/Badge.thumb.png.
        using (var thumbnail = await LayoutService.CreateThumbnailAsync(layout, new PrimaryKey("id", 3L), Ct))
        {
            var header = new byte[4];
            thumbnail.Read(header, 0, 4);
            Assert.Equal([0x89, (byte)'P', (byte)'N', (byte)'G'], header);
        }
        Assert.True(File.Exists(Path.Combine(Dir, "cache/Badge.thumb.png")));
        Assert.Null(await new LayoutService(db).LoadLayoutAsync("Nope", false, Ct));
    }

    [Theory]
    [InlineData("frx", true)]
    [InlineData("cedx", true)]
    [InlineData("txt", false)]
    public async Task LayoutIsImportedFromReportFiles(string kind, bool imported)
    {
        // The .frx is generated, the .cedx comes from the test's Data/Cedx folder, and the .txt
        // path points to a file the fixture never writes.
        var file = kind switch
        {
            "frx" => WriteFrx(),
            "cedx" => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Cedx", "card.cedx"),
            _ => Path.Combine(Dir, "appsettings.txt"),
        };
        using var db = Db();
        var service = new LayoutService(db);
        var layout = await service.LoadLayoutAsync(0, false, Ct);
        layout.Name = "Imported";

        // LoadLayoutAsync(0, ...) yields a fresh layout to import into. A failed import leaves
        // Report null or without pages, and the null-conditional comparison then evaluates to
        // false.
        Assert.Equal(imported, service.LoadLayoutFromFile(layout, file));
        Assert.Equal(imported, layout.Report?.Pages.Count > 0);
    }

    [Fact]
    public async Task DuplicateCopiesTheEncodeVariablesAndKeepsTheDefinitions()
    {
        var (_, layoutId) = await SetUpPrintingAsync();
        var definition = new EncodeDefinition { Name = "Badge", Definition = "<x/>" };
        using (var db = Db())
        {
            db.Add(definition);
            await db.SaveChangesAsync(Ct);
            db.AddRange(new PrintLayoutEncode { PrintLayoutId = layoutId, EncodeDefinitionId = definition.Id },
                new EncodeVariable { PrintLayoutId = layoutId, EncodeDefinitionId = definition.Id, FieldName = "CardId", FieldValue = "id" },
                new EncodeVariable { PrintLayoutId = layoutId, EncodeDefinitionId = definition.Id, FieldName = "Name", FieldValue = "name" });
            await db.SaveChangesAsync(Ct);
        }

        using (var db = Db())
        {
            var service = new LayoutService(db);
            // Passing true loads a copy, which gets a new name and id. Saving it stores "Badge
            // Kopie".
            var copy = await service.LoadLayoutAsync(layoutId, true, Ct);
            var result = await service.SavePrintLayoutAsync(copy, Ct);
            Assert.True(result.IsSuccess, result.Message);
        }

        using (var db = Db())
        {
            var original = (await new LayoutService(db).LoadLayoutAsync("Badge", false, Ct))!;
            var copy = (await new LayoutService(db).LoadLayoutAsync("Badge Kopie", false, Ct))!;
            Assert.NotEqual(original.Id, copy.Id);
            foreach (var layout in new[] { original, copy })
            {
                Assert.Equal([definition.Id], layout.EncodeDefinitions!.Select(d => d.Id));
                // Both layouts must link the same definition, and each must own its own CardId and
                // Name variables; the filter keeps only the rows owned by that layout.
                Assert.Equal(["CardId", "Name"], layout.EncodeVariables!.Where(v => v.PrintLayoutId == layout.Id).Select(v => v.FieldName).OrderBy(n => n));
            }
            // No variable id is shared, so duplicating creates new variable rows while the
            // definition row is shared.
            Assert.Empty(original.EncodeVariables!.Select(v => v.Id).Intersect(copy.EncodeVariables!.Select(v => v.Id)));
        }
    }
}
