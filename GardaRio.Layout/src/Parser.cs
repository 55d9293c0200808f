/*
 * Reads a template XML document into a Template model. Both ParseFile overloads load an
 * XmlDocument without an external resolver and hand it to ParseInternal, which checks that the
 * root is cedTemplate, copies the root attributes onto the template, then dispatches each child by
 * name to a section parser that appends to the template's lists. Layouts descend into pages and
 * page elements, and each element parser fills the shared geometry through
 * ParsePageElementBaseData. Progress and problems go to the console as lines prefixed [I], [W] or
 * [E]; most unknown nodes are skipped, but database columns throw on an unexpected child.
 */
using System;
using System.IO;
using System.Xml;
using GardaRio.Layout.Models;
using GardaRio.Layout.Models.Data;
using GardaRio.Layout.Models.Element;
using GardaRio.Layout.Utils;
using TextBlock = GardaRio.Layout.Models.Element.TextBlock;

namespace GardaRio.Layout;

public class Parser
{
    /// <summary>
    /// Setting XmlResolver to null keeps Load from resolving external resources such as DTDs or
    /// entities. XML or I/O errors from Load are not caught and reach the caller.
    /// </summary>
    public Template ParseFile(Stream stream)
    {
        Console.WriteLine("[I] Parsing file via stream.");
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(stream);
        return ParseInternal(doc);
    }

    /// <summary>
    /// Works like the stream overload but loads from a path; a missing file or malformed XML throws
    /// out of this method.
    /// </summary>
    public Template ParseFile(string file)
    {
        Console.WriteLine($"[I] Parsing file '{file}'.");
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(file);
        return ParseInternal(doc);
    }

    /// <summary>
    /// Returns a Template even when the root is missing or misnamed. Such a file yields the
    /// defaults (card 86 by 54 mm, zoom 100, empty lists), and only an [E] console line tells it
    /// apart from an empty template.
    /// </summary>
    private static Template ParseInternal(XmlDocument doc)
    {
        var template = new Template();
        var rootNode = doc.DocumentElement;
        if (rootNode == null)
        {
            Console.WriteLine("[E] Invalid XML file content. File is empty or could not be parsed.");
            return template;
        }

        if (rootNode.Name != "cedTemplate")
        {
            Console.WriteLine($"[E] Invalid XML file content. Root is '{rootNode.Name}', expected 'cedTemplate'.");
            return template;
        }

        var nodes = rootNode.ChildNodes;
        // Each root attribute falls back to the value already on the template via ??, so a missing
        // or unparsable attribute keeps the default. The typed getters also log an [E] line for a
        // missing attribute, because parsing null fails.
        template.SendAsBitmap = rootNode.GetAttrAsBool("SendAsBitmap") ?? template.SendAsBitmap;
        template.Zoom = rootNode.GetAttrAsFloat("Zoom") ?? template.Zoom;
        template.PrintViaXps = rootNode.GetAttrAsBool("PrintViaXPS") ?? template.PrintViaXps;
        template.PrintViaGdiPlus = rootNode.GetAttrAsBool("PrintViaGDIPlus") ?? template.PrintViaGdiPlus;
        template.GlobalCounter = rootNode.GetAttrAsInt("GlobalCounter") ?? template.GlobalCounter;
        template.DataDefinition = rootNode.GetAttr("DataDefinition") ?? template.DataDefinition;
        template.DesFireDefinition = rootNode.GetAttr("DESFireDefinition") ?? template.DesFireDefinition;
        template.CropRatioPhoto = rootNode.GetAttr("CropRatioPhoto") ?? template.CropRatioPhoto;
        template.CropRatioSignature = rootNode.GetAttr("CropRatioSignature") ?? template.CropRatioSignature;
        template.CurrentLayoutIndex = rootNode.GetAttrAsInt("CurrentLayoutIndex") ?? template.CurrentLayoutIndex;
        template.CurrentRecordIndex = rootNode.GetAttrAsInt("CurrentRecordIndex") ?? template.CurrentRecordIndex;
        // When CardSize is absent, this reassigns "0", which the setter's equality check ignores;
        // a value such as "325,204" replaces the default size.
        template.CardSize = rootNode.GetAttr("CardSize") ?? template.CardSize;

        // Children are matched by exact name with no default branch, so unknown sections, comments
        // and text nodes are ignored silently. Repeated sections append to the same lists, and
        // each cedLayout adds one layout in document order.
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "cedTemplate.DatabaseColumns":
                    ParseDatabaseColumns(node, template);
                    break;
                case "cedTemplate.ManualEntries":
                    ParseManualEntries(node, template);
                    break;
                case "cedTemplate.StorageItems":
                    ParseStorageItems(node, template);
                    break;
                case "cedTemplate.Variables":
                    ParseVariables(node, template);
                    break;
                case "cedTemplate.ScriptEnvironment":
                    ParseScriptEnvironment(node, template);
                    break;
                case "cedTemplate.DESFireWriteItems":
                    ParseDesFireWriteItems(node, template);
                    break;
                case "cedTemplate.PrintPages":
                    ParsePrintPages(node, template);
                    break;
                case "cedLayout":
                    ParseLayout(node, template);
                    break;
            }
        }

        return template;
    }

    /// <summary>
    /// Every child node becomes an item, whatever its name. Missing attributes, and nodes without
    /// any attributes, give empty strings.
    /// </summary>
    private static void ParseDesFireWriteItems(XmlNode node, Template template)
    {
        // Each section parser repeats this name check. Reached from ParseInternal, it always
        // passes, since the switch chose the method by the same name.
        if (node.Name != "cedTemplate.DESFireWriteItems")
            throw new InvalidOperationException("The node is not a cedTemplate.DESFireWriteItems");

        foreach (XmlNode item in node.ChildNodes)
        {
            var desFireWriteItem = new DesFireWriteItem
            {
                ItemName = item.GetAttr("ItemName") ?? "",
                Value = item.GetAttr("Value") ?? "",
                DataType = item.GetAttr("DataType") ?? ""
            };

            template.DesFireWriteItems.Add(desFireWriteItem);
            Console.WriteLine($"[I] Parsed 'cedTemplate.DESFireWriteItem' with Name '{desFireWriteItem.ItemName}'.");
        }
    }

    /// <summary>
    /// Builds one name/value pair per child node in document order; duplicate names are kept as
    /// separate entries.
    /// </summary>
    private static void ParseVariables(XmlNode node, Template template)
    {
        if (node.Name != "cedTemplate.Variables")
            throw new InvalidOperationException("The node is not a cedTemplate.Variables");

        foreach (XmlNode item in node.ChildNodes)
        {
            var variable = new Variable()
            {
                Name = item.GetAttr("Name") ?? "",
                Value = item.GetAttr("Value") ?? ""
            };
            template.Variables.Add(variable);
            Console.WriteLine($"[I] Parsed 'cedTemplate.Variable' with Name '{variable.Name}'.");
        }
    }

    private static void ParseManualEntries(XmlNode node, Template template)
    {
        if (node.Name != "cedTemplate.ManualEntries")
            throw new InvalidOperationException("The node is not a cedTemplate.ManualEntries");

        foreach (XmlNode item in node.ChildNodes)
        {
            var manualEntry = new ManualEntry()
            {
                Label = item.GetAttr("Label") ?? "",
                Value = item.GetAttr("Value") ?? ""
            };
            var promptCannotBeEmpty = item.GetAttr("PromptCannotBeEmpty");
            // bool.Parse accepts only true or false, in any letter case, and throws a
            // FormatException for anything else such as "1" or "yes", which ends the whole parse.
            // A missing attribute counts as false.
            manualEntry.PromptCannotBeEmpty = bool.Parse(promptCannotBeEmpty ?? "false");

            template.ManualEntries.Add(manualEntry);
            Console.WriteLine($"[I] Parsed 'cedTemplate.ManualEntry' with Name '{manualEntry.Label}'.");
        }
    }

    /// <summary>
    /// Each child's InnerText, the concatenated text of all its descendants, becomes one script;
    /// its attributes are not read.
    /// </summary>
    private static void ParseScriptEnvironment(XmlNode node, Template template)
    {
        if (node.Name != "cedTemplate.ScriptEnvironment")
            throw new InvalidOperationException("The node is not a cedTemplate.ScriptEnvironment");

        foreach (XmlNode item in node.ChildNodes)
        {
            var script = new Script()
            {
                Text = item.InnerText
            };
            template.Scripts.Add(script);
            Console.WriteLine($"[I] Parsed 'cedTemplate.ScriptEnvironment'.");
        }
    }

    /// <summary>
    /// Pages keep document order. If several cedLayout.LayoutCondition children appear, the last
    /// one read becomes the condition.
    /// </summary>
    private static void ParseLayout(XmlNode node, Template template)
    {
        if (node.Name != "cedLayout")
            throw new InvalidOperationException("The node is not a cedLayout");

        var layout = new Models.Layout
        {
            DisplayName = node.GetAttr("cedTemplate.DisplayName") ?? ""
        };

        foreach (XmlNode child in node.ChildNodes)
        {
            switch (child.Name)
            {
                case "cedLayoutPage":
                    // Only the display name is read for a page, so Orientation and Background stay
                    // at their defaults; the empty Orientation makes Landscape true.
                    var layoutPage = new LayoutPage()
                    {
                        DisplayName = child.GetAttr("cedTemplate.DisplayName") ?? "",
                    };
                    ParseLayoutPageElements(child, layoutPage);
                    layout.Pages.Add(layoutPage);
                    Console.WriteLine($"[I] Parsed 'cedLayoutPage' with Name '{layoutPage.DisplayName}'.");
                    break;
                case "cedLayout.LayoutCondition":
                    // Script = { ... } is a nested object initializer: it sets Text and Converter
                    // on the Script that LayoutCondition already creates, rather than assigning a
                    // new Script.
                    var layoutCondition = new LayoutCondition()
                    {
                        Script =
                        {
                            Text = child.InnerText,
                            Converter = child.GetAttr("Converter") ?? ""
                        }
                    };
                    layout.Condition = layoutCondition;
                    Console.WriteLine($"[I] Parsed 'cedLayout.LayoutCondition'.");
                    break;
                default:
                    Console.WriteLine($"[W] Unknown 'cedLayout' child node '{child.Name}'. Skipping.");
                    break;
            }
        }

        Console.WriteLine($"[I] Parsed 'cedLayout' with Name '{layout.DisplayName}'.");
        template.Layouts.Add(layout);
    }

    /// <summary>
    /// Elements are appended in document order. Each known name maps to its own element parser, and
    /// unknown names, comments included, are logged and skipped.
    /// </summary>
    private static void ParseLayoutPageElements(XmlNode node, LayoutPage page)
    {
        if (node.Name != "cedLayoutPage")
            throw new InvalidOperationException("The node is not a cedLayoutPage");

        foreach (XmlNode child in node.ChildNodes)
        {
            switch (child.Name)
            {
                case "cedTextBlock":
                    page.Elements.Add(ParseTextBlock(child));
                    break;
                case "cedImage":
                    page.Elements.Add(ParseImage(child));
                    break;
                case "cedBarcode":
                    page.Elements.Add(ParseBarcode(child));
                    break;
                case "cedBarcode2D":
                    page.Elements.Add(ParseBarcode2D(child));
                    break;
                case "cedLine":
                    page.Elements.Add(ParseLine(child));
                    break;
                case "cedRectangle":
                    page.Elements.Add(ParseRectangle(child));
                    break;
                default:
                    Console.WriteLine($"[W] Unknown cedPageElement node '{child.Name}'. Skipping.");
                    break;
            }
        }
    }

    /// <summary>
    /// Brushes are stored as the raw attribute text. Enumerating an XmlNode walks its child nodes,
    /// so any child, even a comment, only produces a warning.
    /// </summary>
    private static Rectangle ParseRectangle(XmlNode node)
    {
        var rectangle = new Rectangle
        {
        };
        ParsePageElementBaseData(node, rectangle);
        rectangle.BorderBrush = node.GetAttr("BorderBrush") ?? "";
        rectangle.Background = node.GetAttr("Background") ?? "";

        foreach (XmlNode child in node)
        {
            Console.WriteLine($"[W] Unknown cedRectangle child node '{child.Name}'. Skipping.");
        }

        Console.WriteLine($"[I] Parsed 'cedRectangle' with Name '{rectangle.DisplayName}'.");

        return rectangle;
    }

    /// <summary>
    /// Reads the geometry plus the raw BorderBrush text; child nodes are only reported.
    /// </summary>
    private static Line ParseLine(XmlNode node)
    {
        var line = new Line
        {
        };
        ParsePageElementBaseData(node, line);
        line.BorderBrush = node.GetAttr("BorderBrush") ?? "";

        foreach (XmlNode child in node)
        {
            Console.WriteLine($"[W] Unknown cedLine child node '{child.Name}'. Skipping.");
        }

        Console.WriteLine($"[I] Parsed 'cedLine' with Name '{line.DisplayName}'.");

        return line;
    }

    private static Barcode ParseBarcode(XmlNode node)
    {
        Console.WriteLine($"[W] Parsing 'cedBarcode' is not implemented yet. Skipping.");
        return new Barcode();
    }

    /// <summary>
    /// Only the geometry and the Symbology2D attribute are read into the element; every child node
    /// is logged and skipped.
    /// </summary>
    private static Barcode2D ParseBarcode2D(XmlNode node)
    {
        var barcode = new Barcode2D
        {
        };
        ParsePageElementBaseData(node, barcode);
        barcode.Symbology2d = node.GetAttr("Symbology2D") ?? "";

        foreach (XmlNode barcodetextnode in node.ChildNodes)
        {
            Console.WriteLine($"[W] Unknown cedBarcode2D child node '{barcodetextnode.Name}'. Skipping.");
        }

        Console.WriteLine($"[I] Parsed 'cedBarcode2D' with Name '{barcode.DisplayName}'.");

        return barcode;
    }

    /// <summary>
    /// Source is set before the base data, which does not touch it, so the order of these two steps
    /// does not matter.
    /// </summary>
    private static Image ParseImage(XmlNode node)
    {
        var image = new Image
        {
            Source = node.GetAttr("Source") ?? ""
        };
        ParsePageElementBaseData(node, image);

        foreach (XmlNode child in node)
        {
            Console.WriteLine($"[W] Unknown cedImage child node '{child.Name}'. Skipping.");
        }

        Console.WriteLine($"[I] Parsed 'cedImage' with Name '{image.DisplayName}'.");

        return image;
    }

    private static TextBlock ParseTextBlock(XmlNode node)
    {
        // These fallbacks match the property defaults in TextBlock, so a missing attribute and an
        // untouched property look the same.
        var textBlock = new TextBlock
        {
            FontFamily = node.GetAttr("FontFamily") ?? "Segoe UI",
            Text = node.GetAttr("Text") ?? "",
            TextAlignment = node.GetAttr("TextAlignment") ?? "Left",
            FontWeight = node.GetAttr("FontWeight") ?? "",
            HorizontalAlignment = node.GetAttr("HorizontalAlignment") ?? "",
            VerticalAlignment = node.GetAttr("VerticalAlignment") ?? ""
        };
        ParsePageElementBaseData(node, textBlock);

        foreach (XmlNode child in node.ChildNodes)
        {
            // Each RenderTransform child creates a fresh transform object, so a later one replaces
            // an earlier one. Within it, a later RotateTransform likewise replaces the previous
            // one.
            if (child.Name == "cedTextBlock.RenderTransform")
            {
                textBlock.RenderTransform = new TextBlockRenderTransform();
                foreach (XmlNode transform in child)
                {
                    // The name comparison includes the av: prefix literally, so the same element
                    // written with another prefix is skipped with a warning.
                    if (transform.Name == "av:RotateTransform")
                    {
                        // Angle is parsed as an int, so "90" gives 90, while "45.5" fails, logs an
                        // [E] line and falls back to 0, as does a missing Angle.
                        textBlock.RenderTransform.RotateTransform = new RotateTransform()
                        {
                            Angle = transform.GetAttrAsInt("Angle") ?? 0,
                        };
                    }
                    else
                    {
                        Console.WriteLine($"[W] Unknown transform element '{transform.Name}' in cedTextBlock. Skipping.");
                    }
                }

                // continue skips the unknown-child warning below for the handled transform node.
                continue;
            }

            Console.WriteLine($"[W] Unknown 'cedTextBlock' child node '{child.Name}'. Skipping.");
        }

        Console.WriteLine($"[I] Parsed 'cedTextBlock' with Name '{textBlock.DisplayName}'.");

        return textBlock;
    }

    /// <summary>
    /// Shared by every element parser except the barcode one. DisplayName becomes "" when absent,
    /// while each numeric value falls back to what the element already holds, which is 0 for a
    /// fresh element. A missing numeric attribute also logs an [E] line from GetAttrAsDouble.
    /// </summary>
    private static void ParsePageElementBaseData(XmlNode node, PageElement element)
    {
        element.DisplayName = node.GetAttr("cedTemplate.DisplayName") ?? "";
        element.Height = node.GetAttrAsDouble("Height") ?? element.Height;
        element.Width = node.GetAttrAsDouble("Width") ?? element.Width;
        element.Top = node.GetAttrAsDouble("cedLayoutPage.Top") ?? element.Top;
        element.Left = node.GetAttrAsDouble("cedLayoutPage.Left") ?? element.Left;
    }

    /// <summary>
    /// Unlike database columns, child names are not checked here, so every child node, comments
    /// included, becomes a storage item.
    /// </summary>
    private static void ParseStorageItems(XmlNode node, Template template)
    {
        if (node.Name != "cedTemplate.StorageItems")
            throw new InvalidOperationException("The node is not a cedTemplate.StorageItems");

        foreach (XmlNode storageItemNode in node.ChildNodes)
        {
            var storageItem = new StorageItem
            {
                ColumnName = storageItemNode.GetAttr("ColumnName") ?? "",
                DatabaseName = storageItemNode.GetAttr("DatabaseName") ?? "",
                DataType = storageItemNode.GetAttr("DataType") ?? "",
                Value = storageItemNode.GetAttr("Value") ?? ""
            };

            template.StorageItems.Add(storageItem);
            Console.WriteLine($"[I] Parsed 'cedTemplate.StorageItems' with ColumnName '{storageItem.ColumnName}'.");
        }
    }

    private static void ParsePrintPages(XmlNode node, Template template)
    {
        if (node.Name != "cedTemplate.PrintPages")
            throw new InvalidOperationException("The node is not a cedTemplate.PrintPages");

        Console.WriteLine($"[W] Parsing 'cedTemplate.PrintPages' is not implemented yet. Skipping.");
    }

    private static void ParseDatabaseColumns(XmlNode node, Template template)
    {
        if (node.Name != "cedTemplate.DatabaseColumns")
            throw new InvalidOperationException("The node is not a cedTemplate.DatabaseColumns");

        // Any child not named cedDatabaseColumn, even a comment, throws. Nothing catches it, so
        // ParseFile fails and the partly filled template is never returned.
        foreach (XmlNode databaseColumnNode in node.ChildNodes)
        {
            if (databaseColumnNode.Name != "cedDatabaseColumn")
                throw new InvalidOperationException("The node is not a cedDatabaseColumn");

            var databaseColumn = new DatabaseColumn
            {
                ColumnName = databaseColumnNode.GetAttr("ColumnName") ?? "",
                DatabaseName = databaseColumnNode.GetAttr("DatabaseName") ?? "",
                DataType = databaseColumnNode.GetAttr("DataType") ?? "",
                Value = databaseColumnNode.GetAttr("Value") ?? ""
            };

            template.DatabaseColumns.Add(databaseColumn);
            Console.WriteLine($"[I] Parsed 'cedTemplate.DatabaseColumn' node '{databaseColumn.ColumnName}'.");
        }
    }
}
