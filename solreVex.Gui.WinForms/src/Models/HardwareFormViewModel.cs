/*
 * Holds printer and encoder connection state and the chosen commission file, COM port and reader
 * settings for data binding, and raises PropertyChanged when a flag changes. Each NotConnected
 * property is its flag inverted, and setting it writes through to that flag, so the change event
 * is raised under the flag's name. The printer, VarDataList and NeededTransponders lists are
 * exposed for the form to fill and bind.
 */
using Quanedex.PrinterSdk.Printer;
using Quanedex.UniC10.Shared.DataStructures;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace solreVex.Gui.WinForms.Models;

internal class HardwareFormViewModel : INotifyPropertyChanged
{
    private bool _printerConnected = false;
    private bool _encoderConnected = false;
    private bool _encoderIsPcsc = false;

    public string CommissionFile { get; set; }
    public bool EncoderConnected
    {
        get => _encoderConnected;
        set
        {
            SetField(ref _encoderConnected, value);
            // EncoderComSettingsActive is derived from this flag, so its change is announced on
            // every set, even when SetField found the value unchanged.
            OnPropertyChanged(nameof(EncoderComSettingsActive));
        }
    }
    public bool EncoderNotConnected
    {
        get => !EncoderConnected;
        set => EncoderConnected = !value;
    }
    public bool EncoderIsPcsc
    {
        get => _encoderIsPcsc;
        set
        {
            SetField(ref _encoderIsPcsc, value);
            OnPropertyChanged(nameof(EncoderComSettingsActive));
        }
    }
    /// <summary>
    /// True only when no encoder is connected and EncoderIsPcsc is false.
    /// </summary>
    public bool EncoderComSettingsActive => EncoderNotConnected && !EncoderIsPcsc;
    public bool PrinterConnected
    {
        get => _printerConnected;
        set => SetField(ref _printerConnected, value);
    }
    public bool PrinterNotConnected
    {
        get => !PrinterConnected;
        set => PrinterConnected = !value;
    }
    public CardPrinter Printer { get; set; }
    public BindingList<VarData> VarDataList { get; } = new();
    public BindingList<string> NeededTransponders { get; } = new();

    public string CommissionFilePath { get; set; } = "";
    public string ComPort { get; set; } = "";
    public string ReaderName { get; set; } = "";

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        // When the value is unchanged, nothing is written or raised and false is returned; the
        // callers here ignore the result.
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;

        field = value;

        OnPropertyChanged(propertyName);

        return true;
    }
}
