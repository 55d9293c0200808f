/*
 * Lets the user pick an XML coding scheme, has the encoder analyze it, shows the transponder types
 * and variables it needs, and stores it as an EncodeDefinition. Loading fills the two binding
 * lists plus the model's Name and Definition. Saving takes the name from the text box and persists
 * the model through a new database context, then closes with OK. Cancelling the shared token
 * source on disposal stops a save still in flight.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using solreVex.Data.System;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using Quanedex.UniC10.Direct;
using Quanedex.UniC10.Shared.DataStructures;

namespace solreVex.Gui.WinForms.Forms.Rfid;

internal partial class AddCommissionForm : Form
{
  // ReSharper disable once InconsistentNaming
  private readonly CancellationTokenSource _cts = new();

  private readonly EncodeDefinition _model = new();
  private string _commissionFile;
  private readonly Encoder _encoder = new();
  private readonly BindingList<string> _neededTransponders = new();
  private readonly BindingList<VarData> _varDataList = new();
  public AddCommissionForm()
  {
    this.InitializeComponent();

    this.grid_VarData.ApplyStyle();
    this.lb_CommTransponders.DataSource = this._neededTransponders;

    varDataBindingSource.DataSource = this._varDataList;

    // Skipped in the designer; once the form is disposed, a pending SaveButtonClickAsync sees its
    // token cancelled.
    if (!DesignMode)
      Disposed += (_, _) => _cts.Cancel();
  }

  private void btn_Load_Click(object sender, EventArgs e)
  {
    OpenFileDialog ofd = new();
    ofd.Filter = "Kodierschema (*.xml)|*.xml";
    // Opens in the folder of the last successfully loaded scheme, else the working directory.
    ofd.InitialDirectory = this._commissionFile != null ? Path.GetDirectoryName(this._commissionFile) : Directory.GetCurrentDirectory();
    if (ofd.ShowDialog() != DialogResult.OK)
      return;

    this.ChangeCommissionFilePath(ofd.FileName);
  }

  private void ChangeCommissionFilePath(string filePath)
  {
    if (string.IsNullOrEmpty(filePath))
      return;

    // Both lists are emptied before analysis, so a rejected file leaves them empty while
    // _commissionFile and _model keep the previous scheme.
    _neededTransponders.Clear();
    _varDataList.Clear();

    var result = _encoder.AnalyzeCodingMask([filePath]);

    if (!result.IsSuccess)
    {
      MessageBox.Show(result.StatusMessage, "Fehlerhaftes Kodierschema");
      return;
    }

    this._commissionFile = filePath;

    var commission = result.Data;

    foreach (var transponderType in commission.TransponderTypes)
      _neededTransponders.Add(transponderType);

    // The card ID appears as an extra first row: decimal, capped at MaxCardId, ahead of the file's
    // own variables.
    if (commission.HasCardId)
      _varDataList.Add(new VarData { Name = "Ausweisnummer", MaxValue = commission.MaxCardId, Type = VarDataType.Dec });
    foreach (var varData in commission.VarData)
      _varDataList.Add(varData);

    _model.Name = Path.GetFileNameWithoutExtension(this._commissionFile);
    tb_FileName.Text = _model.Name;
    // The whole XML text is stored; the default name drops folder and extension, e.g.
    // "C:\\x\\Scheme1.xml" gives "Scheme1".
    _model.Definition = File.ReadAllText(this._commissionFile);
  }

  private void btn_Save_Click(object sender, EventArgs e)
  {
    this.SafeInvokeAsync((innerCt)=> SaveButtonClickAsync(innerCt), cancellationToken: _cts.Token);
  }

  private async ValueTask SaveButtonClickAsync(CancellationToken ct)
  {
    // Whatever is in the text box wins, so a user-edited name is what gets saved.
    _model.Name = tb_FileName.Text;
    await using var ctx = SystemDbContextFactory.Build();
    ctx.Add(_model);
    await ctx.SaveEntityAsync(_model, ct);
    this.DialogResult = DialogResult.OK;
    this.Close();
  }

  private void btn_Abort_Click(object sender, EventArgs e)
  {
    this.DialogResult = DialogResult.Abort;
    this.Close();
  }
}
