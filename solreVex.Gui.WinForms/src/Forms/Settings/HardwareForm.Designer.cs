namespace solreVex.Gui.WinForms.Forms.Settings;

partial class HardwareForm
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        bt_Save = new Button();
        bt_Abort = new Button();
        labelAfterCardMoveDelay = new Label();
        labelAfterCardMoveDelayUnit = new Label();
        cb_DisablePrint = new CheckBox();
        labelAfterPrintDelayUnit = new Label();
        labelAfterPrintDelay = new Label();
        numAfterPrintDelay = new NumericUpDown();
        label14 = new Label();
        numAfterCardMoveDelay = new NumericUpDown();
        bt_PrinterSettings = new Button();
        cb_PrinterName = new ComboBox();
        bt_PrinterDisconnect = new Button();
        cb_EjectDest = new ComboBox();
        cb_MoveDest = new ComboBox();
        bt_EjectCard = new Button();
        bt_MoveCard = new Button();
        bt_PrinterConnect = new Button();
        groupBox3 = new GroupBox();
        label5 = new Label();
        nu_StampNo = new NumericUpDown();
        bt_ReadStamp = new Button();
        bt_CheckMaster = new Button();
        bt_ReadMaster = new Button();
        bt_ReadMem = new Button();
        groupBox1 = new GroupBox();
        label12 = new Label();
        lb_EncoderSdkVersion = new Label();
        tb_ReaderSerial = new TextBox();
        lb_ReaderConnected = new Label();
        label6 = new Label();
        bt_SearchTag = new Button();
        cb_TransType = new ComboBox();
        bt_Disconnect = new Button();
        bt_Connect = new Button();
        label18 = new Label();
        lb_CommTransponders = new ListBox();
        grid_VarData = new DataGridView();
        label11 = new Label();
        tb_CardId = new TextBox();
        bt_Encode = new Button();
        bt_SetComFilePath = new Button();
        bt_PrepareCoding = new Button();
        richTextBox1 = new RichTextBox();
        cb_DeactivateEncode = new CheckBox();
        cb_ComPort = new ComboBox();
        label3 = new Label();
        label2 = new Label();
        label1 = new Label();
        tb_BaudRate = new TextBox();
        cb_StopBits = new ComboBox();
        cb_ParityBits = new ComboBox();
        lb_ComPort = new Label();
        lb_ReaderName = new Label();
        cb_ReaderModels = new ComboBox();
        groupBox4 = new GroupBox();
        lb_PrinterSdkVersion = new Label();
        lb_PrinterConnected = new Label();
        label13 = new Label();
        label10 = new Label();
        tb_ExportPath = new TextBox();
        btn_ChangeExportPath = new Button();
        cb_ExportType = new ComboBox();
        cb_UseExport = new CheckBox();
        tabControl2 = new TabControl();
        tabPage3 = new TabPage();
        labelSdkTimeout = new Label();
        labelSdkTimeoutUnit = new Label();
        numSdkTimeout = new NumericUpDown();
        tabPage4 = new TabPage();
        tabControl3 = new TabControl();
        tabPage5 = new TabPage();
        tabPage6 = new TabPage();
        groupBox2 = new GroupBox();
        label4 = new Label();
        label7 = new Label();
        label8 = new Label();
        lb_Name = new Label();
        tb_Name = new TextBox();
        lb_Machine = new Label();
        tb_Machine = new TextBox();
        ((System.ComponentModel.ISupportInitialize)numAfterPrintDelay).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numAfterCardMoveDelay).BeginInit();
        groupBox3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)nu_StampNo).BeginInit();
        groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)grid_VarData).BeginInit();
        groupBox4.SuspendLayout();
        tabControl2.SuspendLayout();
        tabPage3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)numSdkTimeout).BeginInit();
        tabPage4.SuspendLayout();
        tabControl3.SuspendLayout();
        tabPage5.SuspendLayout();
        tabPage6.SuspendLayout();
        groupBox2.SuspendLayout();
        SuspendLayout();
        // 
        // bt_Save
        // 
        bt_Save.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        bt_Save.DialogResult = DialogResult.OK;
        bt_Save.Location = new Point(608, 498);
        bt_Save.Name = "bt_Save";
        bt_Save.Size = new Size(75, 23);
        bt_Save.TabIndex = 0;
        bt_Save.Text = "Speichern";
        bt_Save.UseVisualStyleBackColor = true;
        bt_Save.Click += bt_Save_Click;
        // 
        // bt_Abort
        // 
        bt_Abort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        bt_Abort.DialogResult = DialogResult.Cancel;
        bt_Abort.Location = new Point(689, 498);
        bt_Abort.Name = "bt_Abort";
        bt_Abort.Size = new Size(75, 23);
        bt_Abort.TabIndex = 1;
        bt_Abort.Text = "Abbrechen";
        bt_Abort.UseVisualStyleBackColor = true;
        bt_Abort.Click += bt_Abort_Click;
        // 
        // labelAfterCardMoveDelay
        // 
        labelAfterCardMoveDelay.Location = new Point(6, 116);
        labelAfterCardMoveDelay.Name = "labelAfterCardMoveDelay";
        labelAfterCardMoveDelay.Size = new Size(184, 23);
        labelAfterCardMoveDelay.TabIndex = 3;
        labelAfterCardMoveDelay.Text = "Wartezeit nach Karteneinzug:";
        labelAfterCardMoveDelay.TextAlign = ContentAlignment.MiddleRight;
        // 
        // labelAfterCardMoveDelayUnit
        // 
        labelAfterCardMoveDelayUnit.Font = new Font("Segoe UI", 7.5F);
        labelAfterCardMoveDelayUnit.Location = new Point(280, 117);
        labelAfterCardMoveDelayUnit.Name = "labelAfterCardMoveDelayUnit";
        labelAfterCardMoveDelayUnit.Size = new Size(81, 23);
        labelAfterCardMoveDelayUnit.TabIndex = 6;
        labelAfterCardMoveDelayUnit.Text = "Millisekunden";
        labelAfterCardMoveDelayUnit.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // cb_DisablePrint
        // 
        cb_DisablePrint.AutoSize = true;
        cb_DisablePrint.Location = new Point(92, 6);
        cb_DisablePrint.Name = "cb_DisablePrint";
        cb_DisablePrint.Size = new Size(137, 19);
        cb_DisablePrint.TabIndex = 33;
        cb_DisablePrint.Text = "Drucken deaktivieren";
        cb_DisablePrint.UseVisualStyleBackColor = true;
        // 
        // labelAfterPrintDelayUnit
        // 
        labelAfterPrintDelayUnit.Font = new Font("Segoe UI", 7.5F);
        labelAfterPrintDelayUnit.Location = new Point(280, 59);
        labelAfterPrintDelayUnit.Name = "labelAfterPrintDelayUnit";
        labelAfterPrintDelayUnit.Size = new Size(81, 23);
        labelAfterPrintDelayUnit.TabIndex = 5;
        labelAfterPrintDelayUnit.Text = "Millisekunden";
        labelAfterPrintDelayUnit.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // labelAfterPrintDelay
        // 
        labelAfterPrintDelay.Location = new Point(6, 61);
        labelAfterPrintDelay.Name = "labelAfterPrintDelay";
        labelAfterPrintDelay.Size = new Size(184, 23);
        labelAfterPrintDelay.TabIndex = 4;
        labelAfterPrintDelay.Text = "Wartezeit nach dem Druck:";
        labelAfterPrintDelay.TextAlign = ContentAlignment.MiddleRight;
        // 
        // numAfterPrintDelay
        // 
        numAfterPrintDelay.Location = new Point(196, 60);
        numAfterPrintDelay.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        numAfterPrintDelay.Name = "numAfterPrintDelay";
        numAfterPrintDelay.Size = new Size(78, 23);
        numAfterPrintDelay.TabIndex = 1;
        // 
        // label14
        // 
        label14.AutoSize = true;
        label14.Location = new Point(41, 34);
        label14.Name = "label14";
        label14.Size = new Size(51, 15);
        label14.TabIndex = 4;
        label14.Text = "Drucker:";
        // 
        // numAfterCardMoveDelay
        // 
        numAfterCardMoveDelay.Location = new Point(196, 118);
        numAfterCardMoveDelay.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        numAfterCardMoveDelay.Name = "numAfterCardMoveDelay";
        numAfterCardMoveDelay.Size = new Size(78, 23);
        numAfterCardMoveDelay.TabIndex = 0;
        // 
        // bt_PrinterSettings
        // 
        bt_PrinterSettings.Location = new Point(280, 31);
        bt_PrinterSettings.Name = "bt_PrinterSettings";
        bt_PrinterSettings.Size = new Size(75, 23);
        bt_PrinterSettings.TabIndex = 3;
        bt_PrinterSettings.Text = "Einstellungen";
        bt_PrinterSettings.UseVisualStyleBackColor = true;
        bt_PrinterSettings.Click += bt_PrinterSettings_Click;
        // 
        // cb_PrinterName
        // 
        cb_PrinterName.FormattingEnabled = true;
        cb_PrinterName.Location = new Point(92, 31);
        cb_PrinterName.Name = "cb_PrinterName";
        cb_PrinterName.Size = new Size(182, 23);
        cb_PrinterName.TabIndex = 0;
        // 
        // bt_PrinterDisconnect
        // 
        bt_PrinterDisconnect.Enabled = false;
        bt_PrinterDisconnect.Location = new Point(274, 22);
        bt_PrinterDisconnect.Name = "bt_PrinterDisconnect";
        bt_PrinterDisconnect.Size = new Size(75, 23);
        bt_PrinterDisconnect.TabIndex = 33;
        bt_PrinterDisconnect.Text = "Disconnect";
        bt_PrinterDisconnect.UseVisualStyleBackColor = true;
        bt_PrinterDisconnect.Click += bt_PrinterDisconnect_Click;
        // 
        // cb_EjectDest
        // 
        cb_EjectDest.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_EjectDest.FormattingEnabled = true;
        cb_EjectDest.Location = new Point(86, 84);
        cb_EjectDest.Name = "cb_EjectDest";
        cb_EjectDest.Size = new Size(182, 23);
        cb_EjectDest.TabIndex = 30;
        // 
        // cb_MoveDest
        // 
        cb_MoveDest.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_MoveDest.FormattingEnabled = true;
        cb_MoveDest.Location = new Point(86, 55);
        cb_MoveDest.Name = "cb_MoveDest";
        cb_MoveDest.Size = new Size(182, 23);
        cb_MoveDest.TabIndex = 29;
        // 
        // bt_EjectCard
        // 
        bt_EjectCard.Enabled = false;
        bt_EjectCard.Location = new Point(274, 83);
        bt_EjectCard.Name = "bt_EjectCard";
        bt_EjectCard.Size = new Size(75, 23);
        bt_EjectCard.TabIndex = 28;
        bt_EjectCard.Text = "Auswerfen";
        bt_EjectCard.UseVisualStyleBackColor = true;
        bt_EjectCard.Click += bt_EjectCard_Click;
        // 
        // bt_MoveCard
        // 
        bt_MoveCard.Enabled = false;
        bt_MoveCard.Location = new Point(274, 54);
        bt_MoveCard.Name = "bt_MoveCard";
        bt_MoveCard.Size = new Size(75, 23);
        bt_MoveCard.TabIndex = 27;
        bt_MoveCard.Text = "Bewegen";
        bt_MoveCard.UseVisualStyleBackColor = true;
        bt_MoveCard.Click += bt_MoveCard_Click;
        // 
        // bt_PrinterConnect
        // 
        bt_PrinterConnect.Location = new Point(193, 22);
        bt_PrinterConnect.Name = "bt_PrinterConnect";
        bt_PrinterConnect.Size = new Size(75, 23);
        bt_PrinterConnect.TabIndex = 2;
        bt_PrinterConnect.Text = "Connect";
        bt_PrinterConnect.UseVisualStyleBackColor = true;
        bt_PrinterConnect.Click += bt_PrinterConnect_Click;
        // 
        // groupBox3
        // 
        groupBox3.Controls.Add(label5);
        groupBox3.Controls.Add(nu_StampNo);
        groupBox3.Controls.Add(bt_ReadStamp);
        groupBox3.Controls.Add(bt_CheckMaster);
        groupBox3.Controls.Add(bt_ReadMaster);
        groupBox3.Controls.Add(bt_ReadMem);
        groupBox3.Location = new Point(6, 265);
        groupBox3.Name = "groupBox3";
        groupBox3.Size = new Size(355, 83);
        groupBox3.TabIndex = 18;
        groupBox3.TabStop = false;
        groupBox3.Text = "LEGIC";
        // 
        // label5
        // 
        label5.AutoSize = true;
        label5.Location = new Point(230, 53);
        label5.Name = "label5";
        label5.Size = new Size(60, 15);
        label5.TabIndex = 36;
        label5.Text = "Stamp Nr:";
        // 
        // nu_StampNo
        // 
        nu_StampNo.Location = new Point(296, 51);
        nu_StampNo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        nu_StampNo.Name = "nu_StampNo";
        nu_StampNo.Size = new Size(53, 23);
        nu_StampNo.TabIndex = 35;
        nu_StampNo.Value = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // bt_ReadStamp
        // 
        bt_ReadStamp.Enabled = false;
        bt_ReadStamp.Location = new Point(257, 22);
        bt_ReadStamp.Name = "bt_ReadStamp";
        bt_ReadStamp.Size = new Size(92, 23);
        bt_ReadStamp.TabIndex = 28;
        bt_ReadStamp.Text = "Stamp Lesen";
        bt_ReadStamp.UseVisualStyleBackColor = true;
        bt_ReadStamp.Click += BtReadStampClick;
        // 
        // bt_CheckMaster
        // 
        bt_CheckMaster.Enabled = false;
        bt_CheckMaster.Location = new Point(128, 22);
        bt_CheckMaster.Name = "bt_CheckMaster";
        bt_CheckMaster.Size = new Size(116, 23);
        bt_CheckMaster.TabIndex = 26;
        bt_CheckMaster.Text = "Master Prüfen";
        bt_CheckMaster.UseVisualStyleBackColor = true;
        bt_CheckMaster.Click += bt_CheckMaster_Click;
        // 
        // bt_ReadMaster
        // 
        bt_ReadMaster.Enabled = false;
        bt_ReadMaster.Location = new Point(6, 22);
        bt_ReadMaster.Name = "bt_ReadMaster";
        bt_ReadMaster.Size = new Size(116, 23);
        bt_ReadMaster.TabIndex = 27;
        bt_ReadMaster.Text = "Master Hinzufügen";
        bt_ReadMaster.UseVisualStyleBackColor = true;
        bt_ReadMaster.Click += bt_ReadMaster_Click;
        // 
        // bt_ReadMem
        // 
        bt_ReadMem.Enabled = false;
        bt_ReadMem.Location = new Point(7, 51);
        bt_ReadMem.Name = "bt_ReadMem";
        bt_ReadMem.Size = new Size(115, 23);
        bt_ReadMem.TabIndex = 25;
        bt_ReadMem.Text = "Master Auflisten";
        bt_ReadMem.UseVisualStyleBackColor = true;
        bt_ReadMem.Click += bt_ReadMem_Click;
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(label12);
        groupBox1.Controls.Add(lb_EncoderSdkVersion);
        groupBox1.Controls.Add(tb_ReaderSerial);
        groupBox1.Controls.Add(lb_ReaderConnected);
        groupBox1.Controls.Add(label6);
        groupBox1.Controls.Add(bt_SearchTag);
        groupBox1.Controls.Add(cb_TransType);
        groupBox1.Controls.Add(bt_Disconnect);
        groupBox1.Controls.Add(bt_Connect);
        groupBox1.Location = new Point(6, 233);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(355, 115);
        groupBox1.TabIndex = 17;
        groupBox1.TabStop = false;
        groupBox1.Text = "Encodertest";
        // 
        // label12
        // 
        label12.AutoSize = true;
        label12.Location = new Point(45, 59);
        label12.Name = "label12";
        label12.Size = new Size(25, 15);
        label12.TabIndex = 22;
        label12.Text = "SN:";
        // 
        // lb_EncoderSdkVersion
        // 
        lb_EncoderSdkVersion.AutoSize = true;
        lb_EncoderSdkVersion.Location = new Point(226, 59);
        lb_EncoderSdkVersion.Name = "lb_EncoderSdkVersion";
        lb_EncoderSdkVersion.Size = new Size(53, 15);
        lb_EncoderSdkVersion.TabIndex = 28;
        lb_EncoderSdkVersion.Text = "SDK Ver.:";
        // 
        // tb_ReaderSerial
        // 
        tb_ReaderSerial.Location = new Point(76, 56);
        tb_ReaderSerial.Name = "tb_ReaderSerial";
        tb_ReaderSerial.ReadOnly = true;
        tb_ReaderSerial.Size = new Size(130, 23);
        tb_ReaderSerial.TabIndex = 14;
        // 
        // lb_ReaderConnected
        // 
        lb_ReaderConnected.Location = new Point(8, 26);
        lb_ReaderConnected.Name = "lb_ReaderConnected";
        lb_ReaderConnected.Size = new Size(167, 19);
        lb_ReaderConnected.TabIndex = 26;
        lb_ReaderConnected.Text = "Not connected";
        // 
        // label6
        // 
        label6.AutoSize = true;
        label6.Location = new Point(7, 87);
        label6.Name = "label6";
        label6.Size = new Size(63, 15);
        label6.TabIndex = 16;
        label6.Text = "Search for:";
        // 
        // bt_SearchTag
        // 
        bt_SearchTag.Enabled = false;
        bt_SearchTag.Location = new Point(274, 84);
        bt_SearchTag.Name = "bt_SearchTag";
        bt_SearchTag.Size = new Size(75, 23);
        bt_SearchTag.TabIndex = 14;
        bt_SearchTag.Text = "Search Tag";
        bt_SearchTag.UseVisualStyleBackColor = true;
        bt_SearchTag.Click += bt_SearchTag_Click;
        // 
        // cb_TransType
        // 
        cb_TransType.FormattingEnabled = true;
        cb_TransType.Location = new Point(76, 84);
        cb_TransType.Name = "cb_TransType";
        cb_TransType.Size = new Size(130, 23);
        cb_TransType.TabIndex = 15;
        // 
        // bt_Disconnect
        // 
        bt_Disconnect.Enabled = false;
        bt_Disconnect.Location = new Point(274, 23);
        bt_Disconnect.Name = "bt_Disconnect";
        bt_Disconnect.Size = new Size(75, 23);
        bt_Disconnect.TabIndex = 6;
        bt_Disconnect.Text = "Disconnect";
        bt_Disconnect.UseVisualStyleBackColor = true;
        bt_Disconnect.Click += bt_Disconnect_Click;
        // 
        // bt_Connect
        // 
        bt_Connect.Location = new Point(193, 22);
        bt_Connect.Name = "bt_Connect";
        bt_Connect.Size = new Size(75, 23);
        bt_Connect.TabIndex = 5;
        bt_Connect.Text = "Connect";
        bt_Connect.UseVisualStyleBackColor = true;
        bt_Connect.Click += bt_Connect_Click;
        // 
        // label18
        // 
        label18.AutoSize = true;
        label18.Location = new Point(195, 8);
        label18.Name = "label18";
        label18.Size = new Size(108, 15);
        label18.TabIndex = 25;
        label18.Text = "Transponder Typen";
        // 
        // lb_CommTransponders
        // 
        lb_CommTransponders.FormattingEnabled = true;
        lb_CommTransponders.Location = new Point(195, 28);
        lb_CommTransponders.Name = "lb_CommTransponders";
        lb_CommTransponders.Size = new Size(166, 49);
        lb_CommTransponders.TabIndex = 24;
        // 
        // grid_VarData
        // 
        grid_VarData.AllowUserToAddRows = false;
        grid_VarData.AllowUserToDeleteRows = false;
        grid_VarData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        grid_VarData.Location = new Point(6, 83);
        grid_VarData.Name = "grid_VarData";
        grid_VarData.RowHeadersVisible = false;
        grid_VarData.ShowEditingIcon = false;
        grid_VarData.Size = new Size(355, 147);
        grid_VarData.TabIndex = 10;
        // 
        // label11
        // 
        label11.AutoSize = true;
        label11.Location = new Point(8, 36);
        label11.Name = "label11";
        label11.Size = new Size(96, 15);
        label11.TabIndex = 21;
        label11.Text = "Ausweisnummer";
        // 
        // tb_CardId
        // 
        tb_CardId.Enabled = false;
        tb_CardId.Location = new Point(8, 54);
        tb_CardId.Name = "tb_CardId";
        tb_CardId.Size = new Size(181, 23);
        tb_CardId.TabIndex = 20;
        // 
        // bt_Encode
        // 
        bt_Encode.Enabled = false;
        bt_Encode.Location = new Point(286, 236);
        bt_Encode.Name = "bt_Encode";
        bt_Encode.Size = new Size(75, 23);
        bt_Encode.TabIndex = 16;
        bt_Encode.Text = "Encode";
        bt_Encode.UseVisualStyleBackColor = true;
        bt_Encode.Click += bt_Encode_Click;
        // 
        // bt_SetComFilePath
        // 
        bt_SetComFilePath.Image = Properties.Resources.FolderOpened;
        bt_SetComFilePath.Location = new Point(8, 10);
        bt_SetComFilePath.Name = "bt_SetComFilePath";
        bt_SetComFilePath.Size = new Size(62, 23);
        bt_SetComFilePath.TabIndex = 8;
        bt_SetComFilePath.UseVisualStyleBackColor = true;
        bt_SetComFilePath.Click += bt_SetComFilePath_Click;
        // 
        // bt_PrepareCoding
        // 
        bt_PrepareCoding.Enabled = false;
        bt_PrepareCoding.Location = new Point(205, 236);
        bt_PrepareCoding.Name = "bt_PrepareCoding";
        bt_PrepareCoding.Size = new Size(75, 23);
        bt_PrepareCoding.TabIndex = 3;
        bt_PrepareCoding.Text = "Prepare";
        bt_PrepareCoding.UseVisualStyleBackColor = true;
        bt_PrepareCoding.Click += bt_PrepareCoding_Click;
        // 
        // richTextBox1
        // 
        richTextBox1.BackColor = SystemColors.ControlLightLight;
        richTextBox1.BorderStyle = BorderStyle.None;
        richTextBox1.Dock = DockStyle.Fill;
        richTextBox1.Font = new Font("Consolas", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        richTextBox1.Location = new Point(3, 19);
        richTextBox1.Name = "richTextBox1";
        richTextBox1.ReadOnly = true;
        richTextBox1.Size = new Size(365, 103);
        richTextBox1.TabIndex = 21;
        richTextBox1.Text = "";
        // 
        // cb_DeactivateEncode
        // 
        cb_DeactivateEncode.AutoSize = true;
        cb_DeactivateEncode.Location = new Point(78, 6);
        cb_DeactivateEncode.Name = "cb_DeactivateEncode";
        cb_DeactivateEncode.Size = new Size(148, 19);
        cb_DeactivateEncode.TabIndex = 34;
        cb_DeactivateEncode.Text = "Kodierung deaktivieren";
        cb_DeactivateEncode.UseVisualStyleBackColor = true;
        // 
        // cb_ComPort
        // 
        cb_ComPort.FormattingEnabled = true;
        cb_ComPort.Location = new Point(78, 61);
        cb_ComPort.Name = "cb_ComPort";
        cb_ComPort.Size = new Size(117, 23);
        cb_ComPort.TabIndex = 13;
        cb_ComPort.DropDown += cb_ComPort_DropDown;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new Point(16, 93);
        label3.Name = "label3";
        label3.Size = new Size(57, 15);
        label3.TabIndex = 12;
        label3.Text = "Baudrate:";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(198, 93);
        label2.Name = "label2";
        label2.Size = new Size(53, 15);
        label2.TabIndex = 11;
        label2.Text = "StopBits:";
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(211, 64);
        label1.Name = "label1";
        label1.Size = new Size(40, 15);
        label1.TabIndex = 10;
        label1.Text = "Parity:";
        // 
        // tb_BaudRate
        // 
        tb_BaudRate.Location = new Point(78, 90);
        tb_BaudRate.Name = "tb_BaudRate";
        tb_BaudRate.Size = new Size(117, 23);
        tb_BaudRate.TabIndex = 9;
        tb_BaudRate.Text = "0";
        // 
        // cb_StopBits
        // 
        cb_StopBits.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_StopBits.FormattingEnabled = true;
        cb_StopBits.Location = new Point(257, 90);
        cb_StopBits.Name = "cb_StopBits";
        cb_StopBits.Size = new Size(104, 23);
        cb_StopBits.TabIndex = 8;
        // 
        // cb_ParityBits
        // 
        cb_ParityBits.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_ParityBits.FormattingEnabled = true;
        cb_ParityBits.Location = new Point(257, 61);
        cb_ParityBits.Name = "cb_ParityBits";
        cb_ParityBits.Size = new Size(104, 23);
        cb_ParityBits.TabIndex = 7;
        // 
        // lb_ComPort
        // 
        lb_ComPort.AutoSize = true;
        lb_ComPort.Location = new Point(15, 64);
        lb_ComPort.Name = "lb_ComPort";
        lb_ComPort.Size = new Size(58, 15);
        lb_ComPort.TabIndex = 3;
        lb_ComPort.Text = "ComPort:";
        // 
        // lb_ReaderName
        // 
        lb_ReaderName.AutoSize = true;
        lb_ReaderName.Location = new Point(27, 34);
        lb_ReaderName.Name = "lb_ReaderName";
        lb_ReaderName.Size = new Size(46, 15);
        lb_ReaderName.TabIndex = 1;
        lb_ReaderName.Text = "Reader:";
        // 
        // cb_ReaderModels
        // 
        cb_ReaderModels.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_ReaderModels.FormattingEnabled = true;
        cb_ReaderModels.Location = new Point(78, 31);
        cb_ReaderModels.Name = "cb_ReaderModels";
        cb_ReaderModels.Size = new Size(283, 23);
        cb_ReaderModels.TabIndex = 0;
        cb_ReaderModels.SelectedIndexChanged += cb_ReaderModels_SelectedIndexChanged;
        // 
        // groupBox4
        // 
        groupBox4.Controls.Add(lb_PrinterSdkVersion);
        groupBox4.Controls.Add(lb_PrinterConnected);
        groupBox4.Controls.Add(bt_PrinterDisconnect);
        groupBox4.Controls.Add(cb_EjectDest);
        groupBox4.Controls.Add(bt_MoveCard);
        groupBox4.Controls.Add(bt_EjectCard);
        groupBox4.Controls.Add(cb_MoveDest);
        groupBox4.Controls.Add(bt_PrinterConnect);
        groupBox4.Location = new Point(6, 233);
        groupBox4.Name = "groupBox4";
        groupBox4.Size = new Size(355, 115);
        groupBox4.TabIndex = 20;
        groupBox4.TabStop = false;
        groupBox4.Text = "Druckertest";
        // 
        // lb_PrinterSdkVersion
        // 
        lb_PrinterSdkVersion.Location = new Point(94, 22);
        lb_PrinterSdkVersion.Name = "lb_PrinterSdkVersion";
        lb_PrinterSdkVersion.Size = new Size(93, 23);
        lb_PrinterSdkVersion.TabIndex = 35;
        // 
        // lb_PrinterConnected
        // 
        lb_PrinterConnected.Location = new Point(6, 26);
        lb_PrinterConnected.Name = "lb_PrinterConnected";
        lb_PrinterConnected.Size = new Size(74, 80);
        lb_PrinterConnected.TabIndex = 34;
        lb_PrinterConnected.Text = "Not connected";
        // 
        // label13
        // 
        label13.AutoSize = true;
        label13.Location = new Point(18, 64);
        label13.Name = "label13";
        label13.Size = new Size(70, 15);
        label13.TabIndex = 5;
        label13.Text = "Export Pfad:";
        // 
        // label10
        // 
        label10.AutoSize = true;
        label10.Location = new Point(23, 34);
        label10.Name = "label10";
        label10.Size = new Size(65, 15);
        label10.TabIndex = 4;
        label10.Text = "Export Typ:";
        // 
        // tb_ExportPath
        // 
        tb_ExportPath.Location = new Point(94, 60);
        tb_ExportPath.Name = "tb_ExportPath";
        tb_ExportPath.ReadOnly = true;
        tb_ExportPath.Size = new Size(191, 23);
        tb_ExportPath.TabIndex = 3;
        // 
        // btn_ChangeExportPath
        // 
        btn_ChangeExportPath.Image = Properties.Resources.FolderOpened;
        btn_ChangeExportPath.Location = new Point(291, 60);
        btn_ChangeExportPath.Name = "btn_ChangeExportPath";
        btn_ChangeExportPath.Size = new Size(32, 23);
        btn_ChangeExportPath.TabIndex = 2;
        btn_ChangeExportPath.UseVisualStyleBackColor = true;
        btn_ChangeExportPath.Click += btn_ChangeExportPath_Click;
        // 
        // cb_ExportType
        // 
        cb_ExportType.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_ExportType.FormattingEnabled = true;
        cb_ExportType.Items.AddRange(new object[] { "Pdf", "Png", "Jpg" });
        cb_ExportType.Location = new Point(94, 31);
        cb_ExportType.Name = "cb_ExportType";
        cb_ExportType.Size = new Size(121, 23);
        cb_ExportType.TabIndex = 1;
        // 
        // cb_UseExport
        // 
        cb_UseExport.AutoSize = true;
        cb_UseExport.Location = new Point(94, 6);
        cb_UseExport.Name = "cb_UseExport";
        cb_UseExport.Size = new Size(132, 19);
        cb_UseExport.TabIndex = 0;
        cb_UseExport.Text = "Export statt Drucken";
        cb_UseExport.UseVisualStyleBackColor = true;
        // 
        // tabControl2
        // 
        tabControl2.Controls.Add(tabPage3);
        tabControl2.Controls.Add(tabPage4);
        tabControl2.Location = new Point(12, 12);
        tabControl2.Name = "tabControl2";
        tabControl2.SelectedIndex = 0;
        tabControl2.Size = new Size(375, 382);
        tabControl2.TabIndex = 23;
        // 
        // tabPage3
        // 
        tabPage3.Controls.Add(label8);
        tabPage3.Controls.Add(label7);
        tabPage3.Controls.Add(label4);
        tabPage3.Controls.Add(labelSdkTimeout);
        tabPage3.Controls.Add(labelSdkTimeoutUnit);
        tabPage3.Controls.Add(numSdkTimeout);
        tabPage3.Controls.Add(labelAfterCardMoveDelay);
        tabPage3.Controls.Add(labelAfterCardMoveDelayUnit);
        tabPage3.Controls.Add(groupBox4);
        tabPage3.Controls.Add(cb_DisablePrint);
        tabPage3.Controls.Add(labelAfterPrintDelayUnit);
        tabPage3.Controls.Add(cb_PrinterName);
        tabPage3.Controls.Add(labelAfterPrintDelay);
        tabPage3.Controls.Add(bt_PrinterSettings);
        tabPage3.Controls.Add(numAfterCardMoveDelay);
        tabPage3.Controls.Add(numAfterPrintDelay);
        tabPage3.Controls.Add(label14);
        tabPage3.Location = new Point(4, 24);
        tabPage3.Name = "tabPage3";
        tabPage3.Padding = new Padding(3);
        tabPage3.Size = new Size(367, 354);
        tabPage3.TabIndex = 0;
        tabPage3.Text = "Drucker";
        tabPage3.UseVisualStyleBackColor = true;
        // 
        // labelSdkTimeout
        // 
        labelSdkTimeout.Location = new Point(6, 177);
        labelSdkTimeout.Name = "labelSdkTimeout";
        labelSdkTimeout.Size = new Size(184, 23);
        labelSdkTimeout.TabIndex = 36;
        labelSdkTimeout.Text = "Max. Wartezeit bis Drucker bereit:";
        labelSdkTimeout.TextAlign = ContentAlignment.MiddleRight;
        // 
        // labelSdkTimeoutUnit
        // 
        labelSdkTimeoutUnit.Font = new Font("Segoe UI", 7.5F);
        labelSdkTimeoutUnit.Location = new Point(280, 177);
        labelSdkTimeoutUnit.Name = "labelSdkTimeoutUnit";
        labelSdkTimeoutUnit.Size = new Size(81, 23);
        labelSdkTimeoutUnit.TabIndex = 35;
        labelSdkTimeoutUnit.Text = "Sekunden";
        labelSdkTimeoutUnit.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // numSdkTimeout
        // 
        numSdkTimeout.Location = new Point(196, 177);
        numSdkTimeout.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
        numSdkTimeout.Name = "numSdkTimeout";
        numSdkTimeout.Size = new Size(78, 23);
        numSdkTimeout.TabIndex = 34;
        numSdkTimeout.Value = new decimal(new int[] { 30, 0, 0, 0 });
        // 
        // tabPage4
        // 
        tabPage4.Controls.Add(label13);
        tabPage4.Controls.Add(label10);
        tabPage4.Controls.Add(cb_ExportType);
        tabPage4.Controls.Add(tb_ExportPath);
        tabPage4.Controls.Add(cb_UseExport);
        tabPage4.Controls.Add(btn_ChangeExportPath);
        tabPage4.Location = new Point(4, 24);
        tabPage4.Name = "tabPage4";
        tabPage4.Padding = new Padding(3);
        tabPage4.Size = new Size(367, 354);
        tabPage4.TabIndex = 1;
        tabPage4.Text = "Export";
        tabPage4.UseVisualStyleBackColor = true;
        // 
        // tabControl3
        // 
        tabControl3.Controls.Add(tabPage5);
        tabControl3.Controls.Add(tabPage6);
        tabControl3.Location = new Point(393, 12);
        tabControl3.Name = "tabControl3";
        tabControl3.SelectedIndex = 0;
        tabControl3.Size = new Size(375, 382);
        tabControl3.TabIndex = 24;
        // 
        // tabPage5
        // 
        tabPage5.Controls.Add(cb_DeactivateEncode);
        tabPage5.Controls.Add(cb_ComPort);
        tabPage5.Controls.Add(label3);
        tabPage5.Controls.Add(groupBox1);
        tabPage5.Controls.Add(label2);
        tabPage5.Controls.Add(cb_ReaderModels);
        tabPage5.Controls.Add(label1);
        tabPage5.Controls.Add(lb_ReaderName);
        tabPage5.Controls.Add(tb_BaudRate);
        tabPage5.Controls.Add(lb_ComPort);
        tabPage5.Controls.Add(cb_StopBits);
        tabPage5.Controls.Add(cb_ParityBits);
        tabPage5.Location = new Point(4, 24);
        tabPage5.Name = "tabPage5";
        tabPage5.Padding = new Padding(3);
        tabPage5.Size = new Size(367, 354);
        tabPage5.TabIndex = 0;
        tabPage5.Text = "Encoder";
        tabPage5.UseVisualStyleBackColor = true;
        // 
        // tabPage6
        // 
        tabPage6.Controls.Add(label18);
        tabPage6.Controls.Add(groupBox3);
        tabPage6.Controls.Add(grid_VarData);
        tabPage6.Controls.Add(lb_CommTransponders);
        tabPage6.Controls.Add(bt_PrepareCoding);
        tabPage6.Controls.Add(bt_SetComFilePath);
        tabPage6.Controls.Add(bt_Encode);
        tabPage6.Controls.Add(label11);
        tabPage6.Controls.Add(tb_CardId);
        tabPage6.Location = new Point(4, 24);
        tabPage6.Name = "tabPage6";
        tabPage6.Padding = new Padding(3);
        tabPage6.Size = new Size(367, 354);
        tabPage6.TabIndex = 1;
        tabPage6.Text = "Commission";
        tabPage6.UseVisualStyleBackColor = true;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(richTextBox1);
        groupBox2.Location = new Point(12, 396);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new Size(371, 125);
        groupBox2.TabIndex = 25;
        groupBox2.TabStop = false;
        groupBox2.Text = "Log";
        // 
        // label4
        // 
        label4.Font = new Font("Segoe UI", 7F);
        label4.ForeColor = SystemColors.ControlDarkDark;
        label4.Location = new Point(74, 203);
        label4.Name = "label4";
        label4.Size = new Size(281, 30);
        label4.TabIndex = 38;
        label4.Text = "Die maximale Wartezeit in Sekunden, die auf den Drucker gewartet wird, bis dieser bereit ist eine Karte zu Kodieren.";
        // 
        // label7
        // 
        label7.Font = new Font("Segoe UI", 7F);
        label7.ForeColor = SystemColors.ControlDarkDark;
        label7.Location = new Point(74, 144);
        label7.Name = "label7";
        label7.Size = new Size(281, 30);
        label7.TabIndex = 39;
        label7.Text = "Wartezeit in Millisekunden, die immer gewartet wird nachdem der Drucker den Befehl zum Einzug einer Karte erhalten hat.";
        // 
        // label8
        // 
        label8.Font = new Font("Segoe UI", 7F);
        label8.ForeColor = SystemColors.ControlDarkDark;
        label8.Location = new Point(74, 86);
        label8.Name = "label8";
        label8.Size = new Size(281, 30);
        label8.TabIndex = 40;
        label8.Text = "Wartezeit in Millisekunden, die immer gewartet wird nachdem ein Druckauftrag für den Drucker erzeugt wurde.";
        // 
        // lb_Name
        // 
        lb_Name.AutoSize = true;
        lb_Name.Location = new Point(397, 405);
        lb_Name.Name = "lb_Name";
        lb_Name.Text = "Name:";
        // 
        // tb_Name
        // 
        tb_Name.Location = new Point(470, 402);
        tb_Name.Name = "tb_Name";
        tb_Name.Size = new Size(294, 23);
        tb_Name.TabIndex = 26;
        // 
        // lb_Machine
        // 
        lb_Machine.AutoSize = true;
        lb_Machine.Location = new Point(397, 434);
        lb_Machine.Name = "lb_Machine";
        lb_Machine.Text = "Hostname:";
        // 
        // tb_Machine
        // 
        tb_Machine.Location = new Point(470, 431);
        tb_Machine.Name = "tb_Machine";
        tb_Machine.Size = new Size(294, 23);
        tb_Machine.TabIndex = 27;
        // 
        // HardwareForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(776, 529);
        Controls.Add(lb_Name);
        Controls.Add(tb_Name);
        Controls.Add(lb_Machine);
        Controls.Add(tb_Machine);
        Controls.Add(groupBox2);
        Controls.Add(tabControl3);
        Controls.Add(tabControl2);
        Controls.Add(bt_Abort);
        Controls.Add(bt_Save);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "HardwareForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "solreVex - Geräteeinstellungen";
        ((System.ComponentModel.ISupportInitialize)numAfterPrintDelay).EndInit();
        ((System.ComponentModel.ISupportInitialize)numAfterCardMoveDelay).EndInit();
        groupBox3.ResumeLayout(false);
        groupBox3.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)nu_StampNo).EndInit();
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)grid_VarData).EndInit();
        groupBox4.ResumeLayout(false);
        tabControl2.ResumeLayout(false);
        tabPage3.ResumeLayout(false);
        tabPage3.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)numSdkTimeout).EndInit();
        tabPage4.ResumeLayout(false);
        tabPage4.PerformLayout();
        tabControl3.ResumeLayout(false);
        tabPage5.ResumeLayout(false);
        tabPage5.PerformLayout();
        tabPage6.ResumeLayout(false);
        tabPage6.PerformLayout();
        groupBox2.ResumeLayout(false);
        ResumeLayout(false);
    }

    private Button bt_Save;
    private Button bt_Abort;
    private Button bt_PrinterDisconnect;
    private ComboBox cb_EjectDest;
    private ComboBox cb_MoveDest;
    private Button bt_EjectCard;
    private Button bt_MoveCard;
    private Label label14;
    private Button bt_PrinterSettings;
    private Button bt_PrinterConnect;
    private ComboBox cb_PrinterName;
    private GroupBox groupBox3;
    private Label label5;
    private NumericUpDown nu_StampNo;
    private Button bt_ReadStamp;
    private Button bt_CheckMaster;
    private Button bt_ReadMaster;
    private Button bt_ReadMem;
    private GroupBox groupBox1;
    private Label label6;
    private Button bt_SearchTag;
    private ComboBox cb_TransType;
    private Label label18;
    private ListBox lb_CommTransponders;
    private DataGridView grid_VarData;
    private Label label11;
    private TextBox tb_CardId;
    private Button bt_Encode;
    private Button bt_SetComFilePath;
    private Button bt_PrepareCoding;
    private Label lb_EncoderSdkVersion;
    private Label lb_ReaderConnected;
    private Label label12;
    private TextBox tb_ReaderSerial;
    private ComboBox cb_ComPort;
    private Label label3;
    private Label label2;
    private Label label1;
    private TextBox tb_BaudRate;
    private ComboBox cb_StopBits;
    private ComboBox cb_ParityBits;
    private Button bt_Disconnect;
    private Button bt_Connect;
    private Label lb_ComPort;
    private Label lb_ReaderName;
    private ComboBox cb_ReaderModels;
    private GroupBox groupBox4;
    private RichTextBox richTextBox1;
    private CheckBox cb_DisablePrint;
    private CheckBox cb_DeactivateEncode;
    private TextBox tb_ExportPath;
    private Button btn_ChangeExportPath;
    private ComboBox cb_ExportType;
    private CheckBox cb_UseExport;
    private Label labelAfterCardMoveDelayUnit;
    private Label labelAfterPrintDelayUnit;
    private Label labelAfterPrintDelay;
    private Label labelAfterCardMoveDelay;
    private NumericUpDown numAfterPrintDelay;
    private NumericUpDown numAfterCardMoveDelay;
    private Label lb_PrinterConnected;
    private Label label13;
    private Label label10;
    private TabControl tabControl2;
    private TabPage tabPage3;
    private TabPage tabPage4;
    private TabControl tabControl3;
    private TabPage tabPage5;
    private TabPage tabPage6;
    private Label lb_PrinterSdkVersion;
    private GroupBox groupBox2;
    private Label labelSdkTimeout;
    private Label labelSdkTimeoutUnit;
    private NumericUpDown numSdkTimeout;
    private Label label4;
    private Label label8;
    private Label label7;
    private Label lb_Name;
    private TextBox tb_Name;
    private Label lb_Machine;
    private TextBox tb_Machine;
}
