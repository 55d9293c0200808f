using solreVex.Shared.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace solreVex.Gui.WinForms.Models;

/// <summary>
/// Pairs an enum value with its display name for list binding.
/// </summary>
internal class EnumViewModel
{
    private EnumViewModel(string displayMember, Enum valueMember)
    {
        DisplayMember = displayMember;
        ValueMember = valueMember;
    }

    public EnumViewModel(Enum value)
    {
        DisplayMember = value.GetDisplayName();
        ValueMember = value;
    }
    public Enum ValueMember { get; }
    public string DisplayMember { get; }

    /// <summary>
    /// gets a list of Enum Values from an Enum type for easy binding
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static List<EnumViewModel> GetEnumViewModels<T>() where T:Enum
    {
        // Items follow Enum.GetValues order, which sorts by underlying value rather than
        // declaration order.
        return Enum.GetValues(typeof(T))
            .Cast<T>()
            .Select(e => new EnumViewModel(e.GetDisplayName(),e))
            .ToList();
    }
}
