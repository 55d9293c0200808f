using Quanedex.UniC10.Shared.DataStructures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;


namespace Quanedex.UniC10.Shared.Helpers;

/// <summary>
/// The helper class to extend the functionality of the <see cref="VarData"/> class.
/// </summary>
public static class VarDataExtensions
{
    /// <summary>
    /// Parses the given <see cref="string"/> to an enumerable <see cref="VarData"/>. The <paramref name="separator"/>
    /// and <paramref name="valueSeparator"/> are used to split the string in the right places.
    /// A member consisting of two parts is read as name and value, a member consisting of three parts
    /// is read as name, type and max value.
    /// </summary>
    /// <param name="varData">The string to parse.</param>
    /// <param name="separator">The char which is used to separate members from each other.</param>
    /// <param name="valueSeparator">The char which is used to separate a members name from its value.</param>
    /// <returns>An enumerable <see cref="VarData"/> which was parsed from the given string.</returns>
    /// <exception cref="ArgumentOutOfRangeException">This exception is thrown if a member of the input was invalid.</exception>
    public static IEnumerable<VarData> ParseVarData(this string varData, char separator = '\x02', char valueSeparator = '\x03')
    {
        // The result is built eagerly, so a malformed member throws before any element reaches the
        // caller.
        var returnList = new List<VarData>();
        // Consecutive or trailing separators yield empty members, which the length check below
        // skips.
        var splittedDataFields = varData.Split(separator);

        foreach (var dataField in splittedDataFields)
        {
            var dataFieldSplit = dataField.Split(valueSeparator);

            // A member with no value separator, including an empty one, is skipped silently rather
            // than rejected.
            if (dataFieldSplit.Length != 1)  // is not set when only separators exist
            {
                // Two parts give a value with type Hex and no limit; three parts give a mask entry
                // with no value. Four or more parts throw.
                returnList.Add(dataFieldSplit.Length switch
                {
                    2 => new VarData
                    {
                        Name = dataFieldSplit[0],
                        Type = VarDataType.Hex,
                        MaxValue = "",
                        Value = dataFieldSplit[1],
                    },
                    3 => new VarData
                    {
                        Name = dataFieldSplit[0],
                        Type = Enum.Parse<VarDataType>(dataFieldSplit[1], true),
                        MaxValue = dataFieldSplit[2],
                    },
                    _ => throw new ArgumentOutOfRangeException("varDataItem", "VarData item has unsupported length.")
                });
            }
        }

        return returnList;
    }


    /// <summary>
    /// Serializes the elements after validating each one. The first failure is returned at once,
    /// leaving the string holding only the members written before it.
    /// </summary>
    public static ValidationResult ParseVarData(this IEnumerable<VarData> varData, out string varDataString)
    {
        varDataString = "";

        foreach (var dataField in varData)
        {
            // Validate dataField
            var hasError = ValidateVarData(dataField);

            if (!hasError.IsSuccess)
            {
                return hasError;
            }

            // Every member ends with the separator, so the string always ends with one; parsing it
            // again yields an empty last member that is skipped.
            varDataString += $"{dataField.Name}\x03{dataField.Value}\x02";
        }

        return new ValidationResult() { IsSuccess = true };
    }


    /// <summary>
    /// Validate a single <see cref="VarData"/> element by checking the <see cref="VarData.Type"/>
    /// and checking each time if the <see cref="VarData.MaxValue"/> is valid for this type.
    /// </summary>
    /// <param name="dataField">The <see cref="VarData"/> element that should be validated.</param>
    /// <returns>
    /// A <see cref="ValidationResult"/> which is successful if the value is valid. Otherwise it is not successful
    /// and its message describes what exactly is invalid on this element.
    /// </returns>
    public static ValidationResult ValidateVarData(VarData dataField)
    {
        // Empty values are rejected before the type switch is reached.
        if (string.IsNullOrEmpty(dataField.Value))
        {
            return new()
            {
                IsSuccess = false,
                Message = $"Value of field '{dataField.Name}' cannot be empty."
            };
        }

        // Spaces are stripped only for the range check, so lengths and digits are counted without
        // them. Value itself keeps its spaces.
        var value = dataField.Value.Replace(" ", "");  // remove spaces

        try
        {
            // Any parse failure or overflow here is caught below and returned as a failed result
            // carrying the exception message.
            var maxValue = dataField.Type switch
            {
                VarDataType.Hex or VarDataType.Dec or VarDataType.Ascii => uint.Parse(dataField.MaxValue),
                VarDataType.Bcd => (uint)Math.Pow(10, int.Parse(dataField.MaxValue)) - 1,
                _ => throw new ArgumentOutOfRangeException(nameof(dataField))
            };

            // Hex is measured in bits: "1F" gives (2-1)*4 + 1 = 5 bits. Leading zeros are skipped
            // before counting, and an all-zero value has no bits.
            var valueToCheck = dataField.Type switch
            {
                VarDataType.Ascii => (uint)value.Length,
                VarDataType.Hex => value.TrimStart('0') is { Length: > 0 } hex ? (uint)((hex.Length - 1) * 4) + GetNoOfBits(int.Parse(hex[0..1], NumberStyles.HexNumber)) : 0,
                VarDataType.Dec => uint.Parse(value),
                VarDataType.Bcd => uint.Parse(value),
                _ => throw new ArgumentOutOfRangeException(nameof(dataField))
            };

            // The comparison is inclusive of the limit, so a value equal to MaxValue passes.
            return valueToCheck > maxValue ?
                new()
                {
                    IsSuccess = false,
                    Message = "The value is greater than the max value in " + dataField.Name + "."
                } :
                new()
                {
                    IsSuccess = true,
                    Message = dataField.Name + " is valid."
                };
        }
        catch (Exception ex)
        {
            return new()
            {
                IsSuccess = false,
                Message = ex.Message,
            };
        }
    }

    /// <summary>
    /// Returns the significant bit width of one hex digit: 1 gives 1, 2 to 3 give 2, 4 to 7 give 3,
    /// 8 to 15 give 4. Zero has no leading bit and throws.
    /// </summary>
    private static uint GetNoOfBits(int number) =>
        number switch
        {
            > 7 => 4,
            > 3 => 3,
            > 1 => 2,
            > 0 => 1,
            _ => throw new InvalidDataException("The supplied number is invalid"),
        };
}
