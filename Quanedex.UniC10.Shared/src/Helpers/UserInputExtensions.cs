/*
 * Turns a string of control-character-delimited items into UserInput records and checks a single
 * rule on one record. ParseUserInput splits the text on 0x02 into items and each item on 0x03 into
 * type, name, value and source; ValidateUserInput rejects a CardIdNumber entry that carries a
 * name.
 */
using Quanedex.UniC10.Shared.DataStructures;
using System;
using System.Collections.Generic;

namespace Quanedex.UniC10.Shared.Helpers;

public static class UserInputExtensions
{
    public static IEnumerable<UserInput> ParseUserInput(this string userInput)
    {
        const Char startChar = '\x02';
        const Char spltiChar = '\x03';

        var wantedInput = new List<UserInput>();
        // Empty segments are dropped, so "\x02a\x03b\x03c\x03d" yields one item "a\x03b\x03c\x03d"
        // and never an empty first item.
        var inputItems = userInput.Split(startChar, StringSplitOptions.RemoveEmptyEntries);
        foreach (var inputItem in inputItems) 
        {
            var itemParts = inputItem.Split(spltiChar);
            // Any item without exactly four fields throws, so the whole parse fails and no partial
            // list is returned.
            if (itemParts.Length != 4) { throw new ArgumentOutOfRangeException("userInputItem", "UserInput item has unsupported length."); }
            // An unrecognized type or source string leaves that enum's default value in the
            // record.
            var validType = Enum.TryParse<UserInputType>(itemParts[0].ToLower(), true, out var inputType);
            var validSource = Enum.TryParse<UserInputSource>(itemParts[3].ToLower(), true, out var source);
            wantedInput.Add(new UserInput(){Type = inputType, Name = itemParts[1], Value = itemParts[2], Source = source});
        }
        return wantedInput;
    }

    public static ValidationResult ValidateUserInput(UserInput userInput)
    {
        // Validate UserInput
        if (userInput.Type == UserInputType.CardIdNumber && !String.IsNullOrEmpty(userInput.Name))
        {
            return new ValidationResult() { IsSuccess = false, Message = "UserInput Type of CARDIDNUMBER must not have a Name." };
        }
        return new ValidationResult() { IsSuccess = true, Message = "" };
    }
}
