// Stand-in for the report engine (FastReport): barcode objects; the kind is kept, the bars are not drawn.
namespace FastReport.Barcode;

public class BarcodeObject : ReportComponentBase
{
    public string Text { get; set; } = "";

    /// <summary>"Source.Column" whose value Prepare puts into Text.</summary>
    public string DataColumn { get; set; } = "";

    public BarcodeBase Barcode { get; set; } = new Barcode39();

    public bool AutoSize { get; set; } = true;

    public bool ShowText { get; set; } = true;
}

public abstract class BarcodeBase;

public class Barcode39 : BarcodeBase;

public class Barcode93 : BarcodeBase;

public class Barcode128 : BarcodeBase;

public class BarcodeQR : BarcodeBase;

public class BarcodeDatamatrix : BarcodeBase;
