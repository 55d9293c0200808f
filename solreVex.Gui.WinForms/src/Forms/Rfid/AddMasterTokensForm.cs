/*
 * Guides the user through presenting every LEGIC master token a coding scheme needs, using one
 * BackgroundWorker. The worker connects the encoder, then loops. CheckMasterState is marshalled
 * onto the UI thread, prepares the scheme once and syncs the list with the tokens still missing.
 * AddMasterToken then reads the next token. The loop stops when nothing is missing, preparation
 * fails or the list is empty. Completion replaces the list with a single status line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using solreVex.Services.Rfid;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using Quanedex.UniC10.Shared.DataStructures;

namespace solreVex.Gui.WinForms.Forms.Rfid;

internal partial class AddMasterTokensForm : Form
{
  /// <summary>
  /// Scheme file path(s) passed to PrepareEncoding.
  /// </summary>
  private readonly string _filePath;
  private readonly EncoderConfiguration _configuration;

  private readonly BindingList<MasterInfo> _tokens = [];
  private BackgroundWorker _backgroundWorker;
  private bool _commissionLoaded;
  private string _prepareMessage;

  public AddMasterTokensForm(string filePath, EncoderConfiguration configuration)
  {
    this._configuration = configuration;
    this._filePath = filePath;
    this.InitializeComponent();

    this.lb_Tokens.DataSource = this._tokens;
  }

  public AddMasterTokensForm(ICollection<EncodeDefinition> encodeDefinitions, EncoderConfiguration configuration)
  {
    this._configuration = configuration;
    // Path built from the definitions' Ids by EncodingService; its format is defined there.
    this._filePath = EncodingService.BuildCommissionFilePaths(encodeDefinitions.Select(p => p.Id));
    this.InitializeComponent();

    this.lb_Tokens.DataSource = this._tokens;
  }

  private void SpawnTask()
  {
    // One worker per form: because the field is never reset, clicks after the first start do
    // nothing, even once it has finished.
    if (this._backgroundWorker != null)
      return;

    this._tokens.Clear();

    this._backgroundWorker = new BackgroundWorker();
    this._backgroundWorker.DoWork += this.Worker_DoWork;
    this._backgroundWorker.RunWorkerCompleted += this.Worker_RunWorkerCompleted;
    this._backgroundWorker.ProgressChanged += this.Worker_ProgressChanged;
    this._backgroundWorker.WorkerReportsProgress = true;

    // Marquee because the number of tokens still to read is not known in advance.
    this.progressBar.SetPropValue("Style", ProgressBarStyle.Marquee);
    this._backgroundWorker.RunWorkerAsync();
  }

  private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
  {
    // List contents are already changed on the UI thread inside CheckMasterState; this only
    // repaints.
    this.lb_Tokens.Refresh();
  }

  private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
  {
    // The list ends with a single entry: the error or failure message, or "Fertig" on success.
    this._tokens.Clear();
    // Precedence is exception, then a string result (connect or prepare failure), then "Fertig".
    // When all tokens were read, Result is null, so "Fertig" is shown.
    var message = e.Error?.Message ?? (e.Result as string) ?? "Fertig";
    this._tokens.Add(new MasterInfo { Type = message });

    this.progressBar.SetPropValue("Style", ProgressBarStyle.Continuous);
    // Fills the bar at the default Maximum of 100.
    this.progressBar.Value = 100;
  }

  private void Worker_DoWork(object sender, DoWorkEventArgs e)
  {
    using var encodingService = new EncodingService(this._configuration);
    var connectResult = encodingService.ConnectEncoder();
    if (!connectResult.Success)
    {
      e.Result = connectResult.Message;
      return;
    }

    // CheckMasterState adds the missing tokens before returning true, so the count check passes
    // whenever something is still missing.
    while (this.CheckMasterState(encodingService, this._filePath) && this._tokens.Count > 0)
    {
      encodingService.AddMasterToken();
      this._backgroundWorker.ReportProgress(0);
    }

    // The prepare message is reported only if preparation never succeeded; after a successful
    // load, Result stays null.
    if (!this._commissionLoaded)
      e.Result = this._prepareMessage;
  }

  private bool CheckMasterState(EncodingService service, string file)
  {
    // The body touches _tokens, which is bound to the ListBox, so it runs on the UI thread.
    // PrepareEncoding and GetMissingMasterTokens run there too while the worker blocks on Invoke.
    if (this.lb_Tokens.InvokeRequired)
      return (bool)this.lb_Tokens.Invoke(() => this.CheckMasterState(service, file));

    // The scheme is prepared once per form; later polls only query missing tokens.
    if (!this._commissionLoaded)
    {
      var prepareResult = service.PrepareEncoding(file);
      if (!prepareResult.Success)
      {
        this._prepareMessage = prepareResult.Message;
        return false;
      }

      this._commissionLoaded = true;
    }

    var result = service.GetMissingMasterTokens();

    // With nothing missing, the loop ends and the list keeps its last entries until completion
    // clears it.
    if (result.MissingMasterTokens.Length == 0)
      return false;

    // Only stamps not yet listed are added, so repeated polls create no duplicates.
    foreach (var token in result.MissingMasterTokens)
    {
      // ReSharper disable once PossiblyMistakenUseOfParamsMethod
      if (!this._tokens.Any(t => t.Stamp == token.Stamp))
        this._tokens.Add(new MasterInfo { Stamp = token.Stamp, Type = token.Type });
    }

    // ReSharper disable once PossiblyMistakenUseOfParamsMethod
    foreach (var toDeleteStamp in this._tokens.Select(p => p.Stamp)
                                              .Except(result.MissingMasterTokens.Select(p => p.Stamp)).ToList())
    {
      // ReSharper disable once PossiblyMistakenUseOfParamsMethod
      var toDelete = this._tokens.First(p => p.Stamp == toDeleteStamp);
      // Listed stamps that are no longer missing have been read and are dropped. For example, list
      // {A,B} with missing {B} removes A. The ToList snapshot lets removal happen without
      // modifying the list being enumerated.
      this._tokens.Remove(toDelete);
    }

    return true;
  }

  private void StartClick(object sender, EventArgs e)
  {
    this.SpawnTask();
  }

  /// <summary>
  /// ToString returns Type, so the ListBox shows the token type; status messages reuse it with an
  /// empty Stamp.
  /// </summary>
  private class MasterInfo
  {
    public string Stamp { get; set; } = "";

    public string Type { get; set; } = "";

    public override string ToString()
    {
      return this.Type;
    }
  }

  private void bt_ok_Click(object sender, EventArgs e)
  {
    this.Close();
  }

  private void AddMasterTokens_Shown(object sender, EventArgs e)
  {
    this.Refresh();
  }
}
