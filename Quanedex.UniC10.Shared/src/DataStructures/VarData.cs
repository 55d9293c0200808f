using System;


namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// This is a class of the <see cref="System.Collections.Generic.IEnumerable{T}"/> member <see cref="CodingData.VarData"/>
/// respectively used for the input parameter <see cref="Commission.VarData"/> of the
/// <see cref="IEncoder.PrepareCoding(string[])"/> MethodInfo.
/// This class is only used as helper class.
/// <para>
/// When using <see cref="IEncoder.AnalyzeCodingMask(string[])"/> each element of a task XML file is
/// listed as <see cref="VarData"/> with its <see cref="Name"/>, <see cref="Type"/> and <see cref="MaxValue"/>.
/// The latter two define the format of <see cref="Value"/> which should be set for all elements before calling
/// <see cref="IEncoder.PrepareCoding(string[])"/> and <see cref="IEncoder.SyncCode(CodingData, bool)"/> respectively.
/// </para>
/// </summary>
public class VarData : IEquatable<VarData>
{
    /// <summary>
    /// The name of the element. This name is equal to a name of an element/attribute/event in the XML task file.
    /// </summary>
    public string Name { get; set; } = "";

    /// <summary>
    /// The supplied value for the given element.
    /// </summary>
    public string Value { get; set; } = "";

    /// <summary>
    /// The type of the value.
    /// </summary>
    public VarDataType Type { get; set; }

    /// <summary>
    /// The maximum size of the data value in its number of bits when <see cref="Type"/> is <see cref="VarDataType.Hex"/>.
    /// It is the maximum length when the <see cref="Type"/> is set to <see cref="VarDataType.Ascii"/>.
    /// <para>
    /// It is the maximum value of the supplied <see cref="Value"/> if <see cref="Type"/> is set to <see cref="VarDataType.Dec"/>.
    /// </para>
    /// <para>
    /// It is the maximum number of digits of the supplied <see cref="Value"/> if <see cref="Type"/> is set to
    /// <see cref="VarDataType.Bcd"/> (e.g. <code>MaxValue = "5"</code> defines the maximum number of decimal digits in
    /// BCD format of the number <c>12345</c> i.e. the max BCD value is <c>99999</c> (decimal)).
    /// </para>
    /// </summary>
    public string MaxValue { get; set; } = "";

    #region bool Equals(VarData other)

    /// <summary>
    /// Compares all four properties ordinally; values that differ only in spacing or case are
    /// unequal.
    /// </summary>
    public bool Equals(VarData other) =>
        other is not null && (ReferenceEquals(this, other) || Name == other.Name && Value == other.Value
            && Type == other.Type && MaxValue == other.MaxValue);

    #endregion




    #region bool Equals(object obj)

    /// <summary>
    /// The exact runtime type must match, so a derived instance never equals a base one.
    /// </summary>
    public override bool Equals(object obj) =>
        obj is not null && (ReferenceEquals(this, obj) || (obj.GetType() == GetType() && Equals((VarData) obj)));

    #endregion




    #region int GetHashCode()

    /// <summary>
    /// Hashes the same four properties Equals compares. Mutating them while the instance sits in a
    /// hashed collection breaks lookups.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Name, Value, (int) Type, MaxValue);

    #endregion




    /// <summary>
    /// Elements with a limit are treated as mask entries and print MaxValue; otherwise Value is
    /// printed.
    /// </summary>
    public override string ToString() => MaxValue != "" ?
        $"Name: '{Name}', Type: {Type}, MaxValue: {MaxValue}" :
        $"Name: '{Name}', Type: {Type}, Value: {Value}";       
}
