/*
 * Holds the parsed template: its data sections, its layouts and its print settings. The card size
 * arrives as a comma-separated string, and setting it derives the card's width and height both in
 * millimetres and in the unit scaled by UNIT_MILLIMETERS.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GardaRio.Layout.Models;

public class Template
{
    private string _cardSize = "";
    public List<Data.Script> Scripts { get; set; } = new();
    public List<Data.DatabaseColumn> DatabaseColumns { get; set; } = new();
    public List<Data.ManualEntry> ManualEntries { get; set; } = new();
    public List<Data.StorageItem> StorageItems { get; set; } = new();
    public List<Data.DesFireWriteItem> DesFireWriteItems { get; set; } = new();
    public List<Data.Variable> Variables { get; set; } = new();

    public List<Layout> Layouts { get; set; } = new();

    public double Zoom { get; set; } = 100;
    public string CropRatioPhoto { get; set; } = "3,4";
    public string CropRatioSignature { get; set; } = "1,1";

    public string DataDefinition { get; set; } = "";
    public string DesFireDefinition { get; set; } = "";

    public Template()
    {
        // Assigning "0" differs from the initial empty field, so the setter runs and, finding no
        // comma, applies the 86 by 54 millimetre default (325.08 by 204.12 units). Assigning ""
        // would be skipped by the equality check and leave every size at zero.
        CardSize = "0";
    }

    public string CardSize
    {
        get => _cardSize;
        set
        {
            // Equal values are not reparsed, so when the parser reassigns "0" because no CardSize
            // attribute exists, nothing changes.
            if (_cardSize == value)
                return;
            _cardSize = value;
            ParseCardSize(_cardSize);
        }
    }

    public bool SendAsBitmap { get; set; }
    public bool PrintViaXps { get; set; }
    public bool PrintViaGdiPlus { get; set; }
    public int GlobalCounter { get; set; }

    public int CurrentLayoutIndex { get; set; }
    public int CurrentRecordIndex { get; set; }

    private const float UNIT_MILLIMETERS = 3.78f;
    public float CardWidthMillimeters { get; private set; }
    public float CardHeightMillimeters { get; private set; }
    public float CardWidth { get; private set; }
    public float CardHeight { get; private set; }

    private void ParseCardSize(string cardSize)
    {
        var parts = cardSize.Split(",");

        if (parts.Length != 2)
        {
            CardWidthMillimeters = 86f;
            CardHeightMillimeters = 54f;
            CardWidth = 86f * UNIT_MILLIMETERS;
            CardHeight = 54f * UNIT_MILLIMETERS;
            return;
        }

        // The two numbers may come in either order, because Max and Min always put the larger one
        // in CardWidth; "204,325" gives 325 by 204, about 85.98 by 53.97 millimetres. A part that
        // fails to parse becomes 0.
        float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var width);
        float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var height);
        CardWidth = Math.Max(width, height);
        CardHeight = Math.Min(width, height);

        CardWidthMillimeters = CardWidth / UNIT_MILLIMETERS;
        CardHeightMillimeters = CardHeight / UNIT_MILLIMETERS;
    }
}
