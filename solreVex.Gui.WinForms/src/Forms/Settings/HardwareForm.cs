/*
 * Edits a hardware definition and tests an encoder reader and a card printer against it. The
 * constructor builds the controls, then binds the settings controls straight to the passed
 * definition, so edits land in that object as they are made. It also binds Enabled flags to
 * view-model properties, so changing connection state in the model toggles the buttons. A
 * commission file chosen by the user is analysed into a transponder list and a variable-data grid.
 * Prepare and Encode then run against it, with Encode running on a worker task that reaches
 * controls through Invoke. Every action writes to a timestamped log box, and closing the form
 * disconnects both devices.
 */
using solreVex.Shared.Entities;
using solreVex.Gui.WinForms.Forms.Rfid;
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Models;
using Quanedex.UniC10.Direct;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;
using Quanedex.PrinterSdk;
using Quanedex.PrinterSdk.Enums;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO.Ports;
using Printer = Quanedex.PrinterSdk.Printer;

namespace solreVex.Gui.WinForms.Forms.Settings;

internal partial class HardwareForm : Form
{
    private const string SDK_AUTOMATIC = "<Automatic>";
    /// <summary>
    /// Edited in place: every settings binding reads from and writes into this object or its
    /// HardwareConfiguration.
    /// </summary>
    private readonly HardwareDefinition _hardware;
    /// <summary>
    /// One reader session for the form's lifetime; connect, search, prepare and code calls all go
    /// through it, and OnFormClosing disconnects it.
    /// </summary>
    private readonly Encoder _encoder = new();
    /// <summary>
    /// View state: its flags drive the Enabled bindings and its two lists back the grid and the
    /// transponder list box.
    /// </summary>
    private readonly HardwareFormViewModel _model = new();
    /// <summary>
    /// Last worker task started by Encode; bt_Encode_Click checks it to refuse a second run while
    /// one is active.
    /// </summary>
    private Task? _encodeTask;

    /// <param name="lockHost">The host name can't be changed (the definition of this computer).</param>
    public HardwareForm(HardwareDefinition hardware, bool lockHost)
    {
        _hardware = hardware;

        // Must come before BuildDataBindings, which binds to the controls created here.
        InitializeComponent();
        tb_Machine.ReadOnly = lockHost;

        BuildDataBindings();

        FormClosing += OnFormClosing;
    }

    private void OnFormClosing(object? sender, CancelEventArgs e)
    {
        // Runs whether the form closes by Save, Abort or the title bar; the printer is null when
        // Connect was never pressed, hence the null-conditional.
        _encoder.DisconnectReader();
        _model.Printer?.Disconnect();
    }

    private void BuildDataBindings()
    {
        HardwareConfiguration config = _hardware.HardwareConfiguration;
        // Two-way bindings with the default update mode, so the values are written back when the
        // text box is validated.
        tb_Name.DataBindings.Add("Text", _hardware, nameof(HardwareDefinition.Name));
        tb_Machine.DataBindings.Add("Text", _hardware, nameof(HardwareDefinition.Machine));

        //Transponder Types
        cb_TransType.Items.Add("<All>");
        // "<All>" sits at index 0 and is not in TransponderTypes, so GetTransponderType maps it to
        // an empty type.
        foreach (string transType in TransponderInfo.TransponderTypes)
        {
            cb_TransType.Items.Add(transType);
        }
        cb_TransType.SelectedIndex = 0;

        //PARITY
        foreach (string item in Enum.GetNames<Parity>())
        {
            cb_ParityBits.Items.Add(item);
        }
        // Preselects the last enum name as a default, e.g. Space for Parity; the Text binding
        // added further down then shows the stored value.
        cb_ParityBits.SelectedIndex = cb_ParityBits.Items.Count - 1;

        //STOP BITS
        foreach (string item in Enum.GetNames<StopBits>())
        {
            cb_StopBits.Items.Add(item);
        }
        cb_StopBits.SelectedIndex = cb_StopBits.Items.Count - 1;

        // Set before the reader names are loaded as items.
        cb_ReaderModels.Text = config.Encoder.EncoderName;

        // Connect and the model combo are enabled only while disconnected; Disconnect and the
        // tag/master buttons only while connected, so one flag change swaps both groups.
        bt_Connect.DataBindings.Add("Enabled", _model, "EncoderNotConnected");
        bt_Disconnect.DataBindings.Add("Enabled", _model, "EncoderConnected");
        bt_SearchTag.DataBindings.Add("Enabled", _model, "EncoderConnected");
        bt_CheckMaster.DataBindings.Add("Enabled", _model, "EncoderConnected");
        bt_ReadMaster.DataBindings.Add("Enabled", _model, "EncoderConnected");
        bt_ReadMem.DataBindings.Add("Enabled", _model, "EncoderConnected");
        bt_ReadStamp.DataBindings.Add("Enabled", _model, "EncoderConnected");
        cb_ReaderModels.DataBindings.Add("Enabled", _model, "EncoderNotConnected");
        // The serial-port fields follow a separate model flag, not the connection state.
        cb_ParityBits.DataBindings.Add("Enabled", _model, "EncoderComSettingsActive");
        cb_StopBits.DataBindings.Add("Enabled", _model, "EncoderComSettingsActive");
        cb_ComPort.DataBindings.Add("Enabled", _model, "EncoderComSettingsActive");
        tb_BaudRate.DataBindings.Add("Enabled", _model, "EncoderComSettingsActive");
        // Mono's bindings follow <Name>Changed events only, not INotifyPropertyChanged: the
        // model's bindings are read again whenever it changes.
        _model.PropertyChanged += (_, _) =>
        {
            // Covers every binding whose source is _model, not just the property that changed.
            foreach (Binding binding in BindingContext[_model].Bindings)
                binding.ReadValue();
        };
        // ChangeCommissionFilePath clears and refills these same collections, so the grid and list
        // box follow the loaded file.
        grid_VarData.DataSource = _model.VarDataList;
        lb_CommTransponders.DataSource = _model.NeededTransponders;

        //EncoderModels
        foreach (string readerName in _encoder.GetRegisteredReaderNames(includeAutoconnect: true))
        {
            cb_ReaderModels.Items.Add(readerName);
        }
        // This binding is added only after the reader names are loaded, so the stored EncoderName
        // can match an existing item. ComboBox has no SelectedItemChanged event, so the value is
        // written on validation (Mono writes OnPropertyChanged bindings only on that event).
        cb_ReaderModels.DataBindings.Add("SelectedItem", config.Encoder, "EncoderName", true, DataSourceUpdateMode.OnValidation);
        // The port settings are stored as text; bt_Connect parses the controls' text, not these
        // config values.
        cb_ComPort.DataBindings.Add("Text", config.Encoder, "EncoderPort");
        tb_BaudRate.DataBindings.Add("Text", config.Encoder, "BaudRate");
        cb_ParityBits.DataBindings.Add("Text", config.Encoder, "Parity");
        cb_StopBits.DataBindings.Add("Text", config.Encoder, "StopBits");
        // Checked means the encoder is not active.
        AddInverseBinding(cb_DeactivateEncode, config.Encoder, "Active");

        //Printers
        foreach (string printerName in PrinterSettings.InstalledPrinters)
        {
            // The printer combo is not a drop-down list, so a name that isn't installed can still
            // be typed and saved.
            cb_PrinterName.Items.Add(printerName);
        }
        // The designer caps both delays at 100000 ms and the timeout at 60000 s; values outside
        // those limits can't be entered.
        numAfterPrintDelay.DataBindings.Add("Value", config.Printer, "DelayAfterPrint");
        numAfterCardMoveDelay.DataBindings.Add("Value", config.Printer, "DelayAfterCardMove");
        numSdkTimeout.DataBindings.Add("Value", config.Printer, "WaitTimeout");

        //FIlldata
        foreach (string dest in Enum.GetNames<MoveDestination>())
        {
            cb_MoveDest.Items.Add(dest);
        }
        // Index 1 selects the second enum name as the default target; both combos are drop-down
        // lists, so their text is always one of the names.
        cb_MoveDest.SelectedIndex = 1;

        foreach (string dest in Enum.GetNames<EjectDestination>())
        {
            cb_EjectDest.Items.Add(dest);
        }
        cb_EjectDest.SelectedIndex = 1;

        //BIND
        cb_PrinterName.DataBindings.Add("Text", config.Printer, "PrinterName");

        bt_PrinterConnect.DataBindings.Add("Enabled", _model, "PrinterNotConnected");
        bt_PrinterDisconnect.DataBindings.Add("Enabled", _model, "PrinterConnected");
        bt_MoveCard.DataBindings.Add("Enabled", _model, "PrinterConnected");
        bt_EjectCard.DataBindings.Add("Enabled", _model, "PrinterConnected");

        //Export
        AddInverseBinding(cb_DisablePrint, config.Printer, "Active");
        // Export settings bind directly to the Export section; the two text bindings enable
        // formatting.
        cb_UseExport.DataBindings.Add("Checked", config.Export, "Active");
        tb_ExportPath.DataBindings.Add("Text", config.Export, "ExportPath", true);
        cb_ExportType.DataBindings.Add("Text", config.Export, "ExportType", true);
    }

    /// <summary>
    /// The boxes say "deactivate", the configuration says "Active".
    /// </summary>
    private static void AddInverseBinding(CheckBox checkBox, object dataSource, string dataMember)
    {
        // Format runs from data to control and Parse from control to data; negating in both keeps
        // the round trip consistent, e.g. Active = true shows an unchecked box and unchecking
        // writes Active = true back.
        Binding binding = checkBox.DataBindings.Add("Checked", dataSource, dataMember);
        binding.Format += (_, e) => e.Value = !(bool)e.Value;
        binding.Parse += (_, e) => e.Value = !(bool)e.Value;
    }

    private void AddLogEntry<T>(UnicResult<T> result)
    {
        // Every result is logged as "Command: StatusMessage".
        AddLogEntry(result.Command + ": " + result.StatusMessage);
    }

    private void AddLogEntry(UnicResult result)
    {
        AddLogEntry(result.Command + ": " + result.StatusMessage);
    }

    private void AddLogEntry(string message)
    {
        // Worker-thread callers are redirected to the UI thread, and Invoke blocks until the entry
        // is written.
        if (richTextBox1.InvokeRequired)
        {
            richTextBox1.Invoke(() => AddLogEntry(message));
            return;
        }

        // Produces a prefix such as "[14:03:07.125] ".
        string tstamp = DateTime.Now.ToString("HH:mm:ss.fff");
        richTextBox1.Text += $"[{tstamp}] " + message + "\n";
        // Forces a repaint so entries appear while a long call is still blocking the UI thread.
        richTextBox1.Refresh();
    }

    private void bt_Abort_Click(object sender, EventArgs e)
    {
        // The designer assigns DialogResult.Cancel, but the bound edits are already in _hardware.
        Close();
    }

    /// <summary>
    /// The settings controls are data-bound to _hardware, so closing is all that is left.
    /// The designer assigns DialogResult.OK to this button.
    /// </summary>
    private void bt_Save_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void bt_SetComFilePath_Click(object sender, EventArgs e)
    {
        OpenFileDialog openFileDialog = new()
        {
            InitialDirectory = _model.CommissionFilePath.Length > 0 ? Path.GetDirectoryName(_model.CommissionFilePath) : Directory.GetCurrentDirectory()
        };
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        // Only .xml, .cdf and .rdx files are accepted, compared case-insensitively (so "Job.XML"
        // passes); any other file is ignored without a message.
        if (!(openFileDialog.FileName.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase) ||
            openFileDialog.FileName.EndsWith(".cdf", StringComparison.InvariantCultureIgnoreCase) ||
            openFileDialog.FileName.EndsWith(".rdx", StringComparison.InvariantCultureIgnoreCase)))
        {
            return;
        }

        ChangeCommissionFilePath(openFileDialog.FileName);
    }

    private void ChangeCommissionFilePath(string filePath)
    {
        if (string.IsNullOrEmpty(filePath))
            return;

        _model.CommissionFilePath = filePath;
        // Cleared first so a second file replaces the earlier entries instead of appending to
        // them.
        _model.NeededTransponders.Clear();
        _model.VarDataList.Clear();

        _model.CommissionFile = filePath;

        // Analyses the single file; the result is logged before Data is read, and Data is assumed
        // non-null below.
        UnicResult<Commission> result = _encoder.AnalyzeCodingMask([_model.CommissionFile]);
        AddLogEntry(result);

        foreach (string transponderType in result.Data!.TransponderTypes)
        {
            _model.NeededTransponders.Add(transponderType);
        }
        foreach (VarData varData in result.Data.VarData)
        {
            _model.VarDataList.Add(varData);
        }

        // CommissionFile was just set, so Prepare is enabled here.
        bt_PrepareCoding.Enabled = _model.CommissionFile != null;
        // The card-number box is usable only when the commission carries a card ID;
        // EncodeCommission reads its text.
        tb_CardId.Enabled = result.Data.HasCardId;
    }

    private void bt_Connect_Click(object sender, EventArgs e)
    {
        // Both combos hold only enum names, so parsing their text succeeds once an item is
        // selected.
        StopBits stopBits = Enum.Parse<StopBits>(cb_StopBits.Text);
        Parity parity = Enum.Parse<Parity>(cb_ParityBits.Text);

        byte port = 0;
        if (!string.IsNullOrEmpty(cb_ComPort.Text))
        {
            // Accepts "COM3" or "3" and both give 3; an empty box gives 0, and text that isn't a
            // number from 0 to 255 throws.
            port = byte.Parse(cb_ComPort.Text.StartsWith("COM") ? cb_ComPort.Text.Substring(3) : cb_ComPort.Text);
        }
        // Recording the name here makes a later SelectedIndexChanged for the same reader a no-op.
        _model.ReaderName = cb_ReaderModels.SelectedItem as string ?? "";
        _model.ComPort = cb_ComPort.Text;

        UnicResult result = _encoder.ConnectReader(cb_ReaderModels.Text, port, 0, stopBits, 255, parity);
        AddLogEntry(result);

        lb_ReaderConnected.Text = result.IsSuccess ? "Reader connected" : "Not connected";

        if (!result)
        {
            return;
        }

        // Flipping this flag swaps the Connect/Disconnect button states through the bindings.
        _model.EncoderConnected = true;
        // Only non-PCSC readers are asked for a serial; PCSC readers keep the "PCSC Reader" text
        // set on selection.
        if (!_model.EncoderIsPcsc)
        {
            tb_ReaderSerial.Text = _encoder.GetReaderSn();
        }
    }

    private void bt_Disconnect_Click(object sender, EventArgs e)
    {
        _encoder.DisconnectReader();
        _model.EncoderConnected = false;
        tb_ReaderSerial.Text = "";

        lb_ReaderConnected.Text = "Not connected";
    }

    private void cb_ReaderModels_SelectedIndexChanged(object sender, EventArgs e)
    {
        string encoderType = cb_ReaderModels.SelectedItem as string ?? "";
        // Skips the PCSC check when the selection did not actually change.
        if (string.Equals(_model.ReaderName, encoderType))
        {
            return;
        }

        _model.ReaderName = encoderType;
        _model.EncoderIsPcsc = _encoder.IsPcscReader(encoderType);
        tb_ReaderSerial.Text = _model.EncoderIsPcsc
            ? "PCSC Reader"
            : "";
    }

    private void bt_SearchTag_Click(object sender, EventArgs e)
    {
        string transType = GetTransponderType();
        SearchTransponders(transType);
    }

    private TransponderInfo[] SearchTransponders(string transType)
    {
        // An empty type, which is what "<All>" yields, is passed on as is.
        UnicResult<TransponderInfo[]> result = _encoder.SearchCards(transType, true);
        AddLogEntry(result);

        // Data is assumed non-null even when the search fails.
        if (result.Data.Length == 0)
        {
            AddLogEntry("No transponders found");
        }

        foreach (TransponderInfo transponder in result.Data)
        {
            AddLogEntry($"Found Transponder '{transponder.TransponderType}', UID = {transponder.Uid}, Chip = {transponder.Chip}, ChipVersion = {transponder.ChipVersion}, Desc: '{transponder.Description}'");
        }

        return result.Data;
    }

    private string GetTransponderType()
    {
        string transType = cb_TransType.SelectedItem as string ?? "";
        // Any selection that isn't a known transponder type, including "<All>", becomes an empty
        // string.
        transType = TransponderInfo.TransponderTypes.Contains(transType) ? transType : "";
        return transType;
    }

    private void bt_Encode_Click(object sender, EventArgs e)
    {
        // A run is refused only while the previous task is unfinished; exceptions are caught
        // inside the lambda, so a failed run still completes.
        if (_encodeTask != null && _encodeTask.Status != TaskStatus.RanToCompletion)
        {
            return;
        }

        // Runs off the UI thread so the log can update during the encoder calls.
        _encodeTask = Task.Run(() =>
        {
            try
            {
                RunEncode();
            }
            catch (Exception ex)
            {
                AddLogEntry(ex.Message);
                // Re-enables the buttons that RunEncode disabled before it threw.
                UpdateButtonState(true);
            }
        });
    }

    /// <summary>
    /// This runs on a worker thread. It touches controls only through UpdateButtonState,
    /// AddLogEntry and SetPropValue, and reads tb_CardId through Invoke.
    /// </summary>
    private void RunEncode()
    {
        UpdateButtonState(false);

        if (_model.CommissionFile == null)
        {
            AddLogEntry("No commission loaded.");
            UpdateButtonState(true);
            return;
        }
        // Times the whole run; the log shows it with two decimals, e.g. "took 3.27 seconds".
        DateTime start = DateTime.Now;
        bt_Encode.SetPropValue("Enabled", false);
        AddLogEntry("Begin encoding ...");
        // Prepares again before coding; the boolean result is not used here, and EncodeCommission
        // logs its own outcome.
        EncodeCommission(_model.CommissionFile);
        bt_Encode.SetPropValue("Enabled", true);
        TimeSpan runTime = DateTime.Now - start;
        AddLogEntry($"Encoding finished, took {runTime.TotalSeconds:f2} seconds");

        UpdateButtonState(true);
    }

    private void bt_PrepareCoding_Click(object sender, EventArgs e)
    {
        if (_model.CommissionFile == null)
            return;

        // Runs on the UI thread, so the form is unresponsive until PrepareCoding returns.
        UpdateButtonState(false);
        bt_Encode.Enabled = false;

        UnicResult<Commission> result = _encoder.PrepareCoding([_model.CommissionFile]);
        AddLogEntry($"{result.Command}: {result.StatusMessage} - {Path.GetFileName(_model.CommissionFile)}");

        bt_Encode.Enabled = result.IsSuccess;
        UpdateButtonState(true);
    }

    private void bt_PrinterSettings_Click(object sender, EventArgs e)
    {
        string printerName = cb_PrinterName.Text;
        if (string.IsNullOrEmpty(printerName))
            return;

        Native.OpenPrinterPreferences(printerName);
    }

    private void bt_PrinterConnect_Click(object sender, EventArgs e)
    {
        string printerName = cb_PrinterName.Text;
        if (string.IsNullOrEmpty(printerName))
            return;

        try
        {
            // Each click creates a new printer object and replaces the previous reference;
            // exceptions from Create or Connect are logged and leave the connection state
            // unchanged.
            _model.Printer = PrinterManager.Create(printerName, null, null);
            Printer.Response response = _model.Printer.Connect();

            AddLogEntry($"Connect: {response.Kind} - {response.DeviceStatus}");
        }
        catch (Exception ex)
        {
            AddLogEntry(ex.Message);
            return;
        }

        // The state comes from IsConnected after the call, not from the response kind.
        bool isConnected = _model.Printer?.IsConnected ?? false;
        _model.PrinterConnected = isConnected;

        lb_PrinterConnected.Text = isConnected ? "Connected" : "Not connected";

        if (isConnected)
        {
            // Shows the concrete printer class name together with the SDK version.
            lb_PrinterSdkVersion.Text = _model.Printer.GetType().Name + " - " + _model.Printer.GetSdkVersion();
        }
    }

    private void bt_MoveCard_Click(object sender, EventArgs e)
    {
        if (!(_model.Printer?.IsConnected ?? false))
            return;

        // If the text doesn't parse, the card goes to ContactlessEncoding instead.
        if (Enum.TryParse(cb_MoveDest.Text, out MoveDestination dest))
        {
            Printer.Response response = _model.Printer.MoveCard(dest);
            AddLogEntry($"MoveCard to '{cb_MoveDest.Text}': {response.Kind} - {response.DeviceStatus}");
        }
        else
        {
            Printer.Response response = _model.Printer.MoveCard(MoveDestination.ContactlessEncoding);
            AddLogEntry($"MoveCard to 'ContactlessEncoding': {response.Kind} - {response.DeviceStatus}");
        }
    }

    private void bt_EjectCard_Click(object sender, EventArgs e)
    {
        if (!(_model.Printer?.IsConnected ?? false))
            return;

        // If the text doesn't parse, the card is ejected to Eject.
        if (Enum.TryParse(cb_EjectDest.Text, out EjectDestination dest))
        {
            Printer.Response response = _model.Printer.EjectCard(dest);
            AddLogEntry($"EjectCard to '{cb_EjectDest.Text}': {response.Kind} - {response.DeviceStatus}");
        }
        else
        {
            Printer.Response response = _model.Printer.EjectCard(EjectDestination.Eject);
            AddLogEntry($"EjectCard to 'Eject': {response.Kind} - {response.DeviceStatus}");
        }
    }

    private void bt_CheckMaster_Click(object sender, EventArgs e)
    {
        UpdateButtonState(false);

        // Without a loaded commission nothing opens; the dialog receives the file and the encoder
        // configuration, not the connected _encoder.
        if (_model.CommissionFile is not null)
        {
            using AddMasterTokensForm legicMasterTokenForm = new(_model.CommissionFile, _hardware.HardwareConfiguration.Encoder);
            legicMasterTokenForm.ShowDialog(this);
        }

        UpdateButtonState(true);
    }

    private void bt_ReadMaster_Click(object sender, EventArgs e)
    {
        UpdateButtonState(false);

        UnicResult result = _encoder.ReadLegicMaster();
        AddLogEntry(result);

        UpdateButtonState(true);
    }

    private void bt_ReadMem_Click(object sender, EventArgs e)
    {
        UpdateButtonState(false);

        UnicResult<string[]> findMastersResult = _encoder.ReadLegicMasterMemory();
        AddLogEntry(findMastersResult);

        // Empty entries in the returned array are skipped.
        foreach (var masterStamp in findMastersResult.Data)
        {
            if (!string.IsNullOrEmpty(masterStamp))
            {
                AddLogEntry($"Master token on Reader - Stamp: {masterStamp}");
            }
        }

        UpdateButtonState(true);
    }

    private void BtReadStampClick(object sender, EventArgs e)
    {
        UpdateButtonState(false);

        // The spinner's minimum is 1 and it starts at 1.
        int stampNo = (int)nu_StampNo.Value;
        UnicResult<string> readResult = _encoder.ReadLegicAdvantStamp(stampNo);
        AddLogEntry(readResult);

        if (!string.IsNullOrEmpty(readResult.Data))
        {
            AddLogEntry($"Stamp: {readResult.Data}");
        }

        UpdateButtonState(true);
    }

    private void cb_ComPort_DropDown(object sender, EventArgs e)
    {
        // The list is rebuilt from the current serial ports each time it opens, so unplugged ports
        // disappear.
        cb_ComPort.Items.Clear();
        foreach (string comPort in SerialPort.GetPortNames())
        {
            cb_ComPort.Items.Add(comPort);
        }
    }

    private void bt_PrinterDisconnect_Click(object sender, EventArgs e)
    {
        if (_model.Printer == null)
            return;

        // The form treats the printer as disconnected even when Disconnect reports failure.
        bool disconnect = _model.Printer.Disconnect();
        AddLogEntry(disconnect
            ? "Printer disconnected"
            : "Printer could not be disconnected");
        _model.PrinterConnected = false;
        lb_PrinterConnected.Text = "Not connected";
        lb_PrinterSdkVersion.Text = "";
    }


    private bool EncodeCommission(string file)
    {
        // Runs on the worker thread via RunEncode; button and log updates are dispatched through
        // Invoke inside the helpers.
        UpdateButtonState(false);

        AddLogEntry($"Prepare - {Path.GetFileName(file)}");

        UnicResult<Commission> preparecommission = _encoder.PrepareCoding([file]);
        AddLogEntry(preparecommission);
        // A failed prepare stops before any coding and returns false.
        if (!preparecommission.IsSuccess)
        {
            UpdateButtonState(true);
            return false;
        }

        AddLogEntry($"Encode  - {Path.GetFileName(file)}");

        CodingData codingData = new()
        {
            CardId = (string)tb_CardId.Invoke(new Func<string>(() => tb_CardId.Text))
        };

        UnicResult<CodingData> encodeResult = _encoder.SyncCode(codingData, true);
        AddLogEntry(encodeResult);

        UpdateButtonState(true);
        return encodeResult.IsSuccess;
    }

    private void btn_ChangeExportPath_Click(object sender, EventArgs e)
    {
        using (FolderBrowserDialog folderBrowserDialog = new())
        {
            if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // Writes the path to the model and the text box directly, since the text box is
            // read-only and the user can't edit it.
            _hardware.HardwareConfiguration.Export.ExportPath = folderBrowserDialog.SelectedPath;
            tb_ExportPath.Text = folderBrowserDialog.SelectedPath;
        }
    }

    private void UpdateButtonState(bool enabled)
    {
        // The worker thread calls this as well, so the call is redirected to the UI thread first.
        if (InvokeRequired)
        {
            Invoke(() => UpdateButtonState(enabled));
            return;
        }
        bt_CheckMaster.Enabled = enabled;
        bt_Encode.Enabled = enabled;
        bt_PrepareCoding.Enabled = enabled;
        bt_ReadMaster.Enabled = enabled;
        bt_ReadMem.Enabled = enabled;
        bt_SearchTag.Enabled = enabled;
        bt_SetComFilePath.Enabled = enabled;
        bt_ReadStamp.Enabled = enabled;
        // Move and Eject also need a connected printer, so enabling the other buttons alone
        // doesn't turn them on.
        bt_MoveCard.Enabled = enabled && _model.PrinterConnected;
        bt_EjectCard.Enabled = enabled && _model.PrinterConnected;
    }

}
