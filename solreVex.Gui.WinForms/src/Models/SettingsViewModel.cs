/*
 * Bindable state for a settings screen: printer and encoder connection flags, the encoder's mode,
 * COM port and reader name, and lists of variable data and needed transponders. Setting the flag
 * properties raises PropertyChanged so bound controls update. The file path, COM port and reader
 * name are plain properties and raise nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Quanedex.UniC10.Shared.DataStructures;
using libCardPrinter.Printer;

namespace solreVex.Gui.WinForms.Models;

internal class SettingsViewModel : INotifyPropertyChanged
{
    private bool _printerConnected;
    private bool _encoderConnected;
    private bool _encoderIsPcsc;

    public CommissionFile CommissionFile { get; set; } = null!;
    public BindingList<VarData> VarDataList { get; } = [];
    public BindingList<string> NeededTransponders { get; } = [];

    public bool EncoderConnected
    {
        get => _encoderConnected;
        set
        {
            SetField(ref _encoderConnected, value);
            OnPropertyChanged(nameof(EncoderComSettingsActive));
        }
    }

    /// <summary>
    /// Inverse view for binding. Setting it to true stores EncoderConnected as false.
    /// </summary>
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
    /// True only when the encoder is not connected and EncoderIsPcsc is false. For example,
    /// disconnected and not Pcsc gives true, while connected or Pcsc gives false. Both setters
    /// above raise its change because it has no field of its own.
    /// </summary>
    public bool EncoderComSettingsActive => EncoderNotConnected && !EncoderIsPcsc;

    public string CommissionFilePath { get; set; } = "";
    public string ComPort { get; set; } = "";
    public string ReaderName { get; set; } = "";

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

    public CardPrinter? Printer { get; set; }

    #region property changed plumbing

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null!) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>
    /// Returns false and raises nothing when the value is equal. CallerMemberName supplies the
    /// calling property's name.
    /// </summary>
    private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null!)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    #endregion
}
