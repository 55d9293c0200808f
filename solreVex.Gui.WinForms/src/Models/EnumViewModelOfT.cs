/*
 * Builds display items for an enum type, one per value that Enum.GetValues returns, pairing the
 * value's name as display text with the value itself.
 */
using System;
using System.Collections.Generic;

namespace solreVex.Gui.WinForms.Models
{
    internal class EnumViewModel<T> : ViewModel<T> where T : struct, Enum
    {

        /// <summary>
        /// Private, so instances come only from GetList.
        /// </summary>
        private EnumViewModel(string displayMember, T valueMember) : base(displayMember, valueMember)
        {

        }

        public static List<EnumViewModel<T>> GetList()
        {
            var list = new List<EnumViewModel<T>>();

            var values = Enum.GetValues<T>();
            foreach (var value in values)
            {
                list.Add(new EnumViewModel<T>(value.ToString(), value));
            }

            return list;
        }
    }
}
